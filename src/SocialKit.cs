/// <summary>
/// The game's achievements over Game Center. An unlocked achievement is recorded in P31Prefs as
/// "achievmentUnlocked_<id>" = 1, which the menus read; it is reported to Game Center while the
/// player is signed in there.
/// </summary>
public static class SocialKit
{
    public static bool isGameCenterActive
    {
        get { return GameCenterBinding.isGameCenterAvailable() && GameCenterBinding.isPlayerAuthenticated(); }
    }

    public static void UnlockAchievement(string id)
    {
        UpdateAchievement(100f, id);
    }

    /// <summary>Reports progress on an achievement, in percent; 100 unlocks it.</summary>
    public static void UpdateAchievement(float percent, string id)
    {
        if (percent >= 100f) P31Prefs.SetInt("achievmentUnlocked_" + id, 1);
        if (isGameCenterActive) GameCenterBinding.reportAchievement(id, percent);
    }
}
