/*
 * Keeps two WeaponSet references and returns one of them through a static lookup keyed by
 * eWeaponSetType. When no instance is registered, GetWeaponSet finds the scene object named
 * "1_weapons", uses its WeaponSetList component and builds the list. A level load clears the
 * registration and rebuilds it from this component.
 */
using UnityEngine;


[System.Serializable]
public class WeaponSetList : MonoBehaviour
{
	[SerializeField]
	public WeaponSet weapon_set_default;
	[SerializeField]
	public WeaponSet weapon_set_big_plane;

	WeaponSet[] m_weapon_set_list;
	[System.NonSerialized] public static WeaponSetList s_instance;

	public virtual void OnLevelWasLoaded (int level)
	{
		s_instance = null;
		InitWeaponSetList();
	}

	public virtual void InitWeaponSetList()
	{
		s_instance = this;
		
		m_weapon_set_list = new WeaponSet[2];
		m_weapon_set_list[0] = weapon_set_default;
		m_weapon_set_list[1] = weapon_set_big_plane;
	}

	public static WeaponSet GetWeaponSet( eWeaponSetType _weapon_set_type )
	{
		if (!s_instance)
		{
			GameObject go = GameObject.Find("1_weapons");
			if (go) 
			{
				s_instance = (WeaponSetList)go.GetComponent( typeof(WeaponSetList) );
				s_instance.InitWeaponSetList();
			}
			else
			{
				print( "FATAL ERROR, missing object 1_weapons" );
				return null;
			}
		}

		// The enum value cast to int indexes a two-element array, so only the values 0 and 1 are
		// in range.
		return s_instance.m_weapon_set_list[ (int)_weapon_set_type ];
	}
}
