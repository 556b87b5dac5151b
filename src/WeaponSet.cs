using System;
using UnityEngine;

/// <summary>
/// The weapons that one kind of plane carries (templates under "1_weapons"): each plane gets its
/// own copies, mounted on its cannons by its WeaponsDef.
/// </summary>
[Serializable]
public class WeaponSet : MonoBehaviour
{
	public weapons[] weapons_list;

	public virtual void InitWeapons(WeaponsDef _weapons_def)
	{
		for (int i = 0; i < weapons_list.Length; i++)
		{
			weapons copy = (weapons)UnityEngine.Object.Instantiate(weapons_list[i]);
			_weapons_def.InitCannons(copy);
			copy.gameObject.active = true;
		}
	}
}
