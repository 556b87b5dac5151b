/// <summary>
/// Slot of an ExplosionSet in ExplosionSetList (slot 0 holds none).
/// </summary>
[System.Serializable]
public enum eExplosionSetType
{
	EXPLOSION_SET_NONE = 0,
	EXPLOSION_SET_PLANE = 1,
	EXPLOSION_SET_TANK = 2,
	EXPLOSION_SET_FACTORY = 3
}
