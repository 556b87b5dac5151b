/// <summary>
/// Pick-up kinds that BonusManager spawns and player_controller.OnBonusPickUp applies.
/// </summary>
[System.Serializable]
public enum eBonusType
{
	BONUS_HEALTH,
	BONUS_COIN,
	BONUS_LIFE,
	BONUS_WEAPON,
	BONUS_BOMB,
	BONUS_RANDOM,
	BONUS_COIN_10,
	BONUS_COIN_50,
	BONUS_COIN_100,
	BONUS_COIN_200,
	BONUS_POINTS,
	BONUS_SW_ROCKETS,
	BONUS_SW_TIMEWARP,
	BONUS_SW_SHIELD,
	BONUS_SW_LIGHTING,
	BONUS_BOSS_5,
	BONUS_BOSS_10
}
