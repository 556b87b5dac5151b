/// <summary>
/// Weapon credited with a kill: the index into globals.s_stats_killing_weapon (saved as "stw"/"stwa"
/// + index). Slot 2 is the flame of the lightning slot, 5 the sphere, 6 the kills during a timewarp.
/// </summary>
[System.Serializable]
public enum eStatsWeaponType
{
	SWT_NONE = 0,
	SWT_FLAME = 2,
	SWT_SHIELD = 3,
	SWT_SPHERE = 5,
	SWT_TIMEWARP = 6
}
