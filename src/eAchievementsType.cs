/// <summary>
/// How an achievement is checked (Achievements.CheckAchievement).
/// </summary>
[System.Serializable]
public enum eAchievementsType
{
	AT_NORMAL,
	AT_PERCENTAGE,
	AT_LEVEL_COMPLETED
}
