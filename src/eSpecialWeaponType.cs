/// <summary>
/// Special weapon type, also its HUD slot: indexes player_controller.special_weapons(_slots) (7
/// entries) and, for 0..3, the key tables of InputMy.
/// </summary>
[System.Serializable]
public enum eSpecialWeaponType
{
	SW_TIMEWARP = 0,
	SW_ROCKETS = 1,
	SW_LIGHTING = 2,
	SW_SHIELD = 3,
	SW_FLAMETHROWER = 4,
	SW_SPHERE = 5,
	SW_TRAIL = 6
}
