/// <summary>
/// Side and kind of a unit in the registry of globals (AddEnemy, GetRandomEnemyTransform), the index
/// of its counters: 4 counts the enemy side, 7 the player side and 8 all units.
/// </summary>
[System.Serializable]
public enum eActiveEnemyType
{
	AET_ENEMY_AIR = 0,
	AET_ENEMY_GROUND = 1,
	AET_PLAYER = 2,
	AET_ENEMY_ALL = 4,
	AET_PLAYER_AIR = 5,
	AET_PLAYER_GROUND = 6,
	AET_PLAYER_ALL = 7
}
