/// <summary>
/// Kind of enemy or target, the index into the kill statistics of globals (saved as "sta"/"stk"
/// + index, so the values must not change). globals.Awake tags 7..11 and 20..22 as air units
/// (total at 27), 12..14 and 23..25 as structures (not totalled) and the rest as ground units
/// (total at 28); 29 is the total of all units.
/// </summary>
[System.Serializable]
public enum eEnemyType
{
	ET_NONE = 0,
	ET_TURRET = 1,
	ET_FORMATION = 7,
	ET_BUILDING = 12,
	ET_TENT = 13,
	ET_CONTAINER = 14,
	ET_AIR_ENEMY = 27,
	ET_GROUND_ENEMY = 28,
	ET_ENEMY = 29
}
