/// <summary>
/// Slot of a WeaponSet in WeaponSetList.
/// </summary>
[System.Serializable]
public enum eWeaponSetType
{
	WST_DEFAULT = 0,
	WST_BIG_PLANE = 1
}
