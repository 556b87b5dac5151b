/*
 * Gives the assigned WeaponSet a way to attach a weapons object to this object's cannon
 * transforms. SetWeaponSet must run before PrefabInit; otherwise PrefabInit returns without
 * storing the parent. InitCannons moves the weapons object under that stored parent. It then
 * replaces each cannon entry with the local transform whose slot matches the entry's GameObject
 * name.
 */
using UnityEngine;


[System.Serializable]
public class WeaponsDef : MonoBehaviour
{
	[SerializeField]
	public Transform cannon_left;
	[SerializeField]
	public Transform cannon_mid;
	[SerializeField]
	public Transform cannon_right;
	[SerializeField]
	public Transform cannon_back_left;
	[SerializeField]
	public Transform cannon_back_mid;
	[SerializeField]
	public Transform cannon_back_right;


	public eWeaponSetType weapon_set_type = eWeaponSetType.WST_DEFAULT;

	private WeaponSet m_weapon_set;
	private Transform m_parent_object;

	public virtual void PrefabInit( Transform _parent_object )
	{
		// Without a weapon set the parent is not stored either, so a later InitCannons would
		// attach the weapons object to no parent.
		if (!m_weapon_set) return;
		
		m_parent_object = _parent_object;
		m_weapon_set.InitWeapons( this );
	}

	public virtual void InitCannons( weapons _weapons )
	{
		if (!_weapons) return;
		
		_weapons.transform.parent = m_parent_object;

		for( int i = 0; i < _weapons.cannon_list.Length; i++ )
		{
			if (!_weapons.cannon_list[i])
				print("!!! MISSING CANON !!! No. " + i + "  " + m_parent_object.gameObject.name);
			else
			{
				string cname = _weapons.cannon_list[i].gameObject.name;
				
				// An entry named "back_left" becomes cannon_back_left. Names other than the six
				// listed leave the entry pointing at its original transform.
				if (cname == "mid")
					_weapons.cannon_list[i] = cannon_mid;
				else if (cname == "left")
					_weapons.cannon_list[i] = cannon_left;
				else if (cname == "right")
					_weapons.cannon_list[i] = cannon_right;
				else if (cname == "back_mid")
					_weapons.cannon_list[i] = cannon_back_mid;
				else if (cname == "back_left")
					_weapons.cannon_list[i] = cannon_back_left;
				else if (cname == "back_right")
					_weapons.cannon_list[i] = cannon_back_right;
			}
		}
	}
	public virtual void SetWeaponSet( WeaponSet _weapon_set ) 
	{ 
		m_weapon_set = _weapon_set; 
	}
}
