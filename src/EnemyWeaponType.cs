/// <summary>
/// Strength of the weapons of an attack: each step adds one bullet to every shot of its attackers.
/// Survival waves step it up to EWT_7.
/// </summary>
[System.Serializable]
public enum EnemyWeaponType
{
	EWT_0,
	EWT_1,
	EWT_2,
	EWT_3,
	EWT_4,
	EWT_5,
	EWT_6,
	EWT_7
}
