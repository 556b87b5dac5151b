/*
 * Connects this game to Game Center through GameCenterBinding. On the first Start where Game
 * Center is available it authenticates the local player once per run. The show methods first try
 * to log in when the player is not authenticated, then open the leaderboard or achievements UI
 * only if SocialKit.isGameCenterActive is set.
 */
using UnityEngine;

[System.Serializable]
public class GameCenterHandlers : MonoBehaviour
{

    /// <summary>
    /// Because the field is static, the flag is shared by every instance and survives level loads.
    /// It is set only when Game Center was available, so later Starts retry until then.
    /// </summary>
    [System.NonSerialized]
    public static bool isStartupCheckCompleted = false;
    public virtual void Start()
    {
        if (!isStartupCheckCompleted)
        {
            if (GameCenterBinding.isGameCenterAvailable())
            {
                GameCenterBinding.authenticateLocalPlayer();
                isStartupCheckCompleted = true;
            }
        }
    }

    public virtual void LoginToGameCenterIfNecessary()
    {
        if (GameCenterBinding.isGameCenterAvailable())
        {
            if (!GameCenterBinding.isPlayerAuthenticated())
            {
                Debug.Log("authenticateLocalPlayer");
                GameCenterBinding.authenticateLocalPlayer();
            }
        }
    }

    public virtual void ShowGameCenterLeaderboards()
    {
        LoginToGameCenterIfNecessary();

        Debug.Log("ShowGameCenterLeaderboards");

        var gameCenterAvailable = GameCenterBinding.isGameCenterAvailable();
        var gameCenterPlayerAuthenticated = GameCenterBinding.isPlayerAuthenticated();
        var isSocialCheckPassed = SocialKit.isGameCenterActive;

        Debug.Log("isGameCenterAvailable = " + gameCenterAvailable);
        Debug.Log("isGameCenterPlayerAuthenticated = " + gameCenterPlayerAuthenticated);
        Debug.Log("isSocialCheckPassed = " + isSocialCheckPassed);

        // Only SocialKit.isGameCenterActive gates the display; the values read just above are
        // logged only.
        if (SocialKit.isGameCenterActive)
        {
            Debug.Log("showLeaderboardWithTimeScope");
            var levelName = string.Empty + Application.loadedLevelName;
            Debug.Log(("Attempt to display a leaderboard <" + levelName) + ">");
            // The main menu shows the default leaderboard. Other levels use the level name as the
            // leaderboard id, with "_pad" added in HD, so level "Track_A" becomes "Track_A_pad".
            if (levelName == "MainMenu_EZGui")
            {
                GameCenterBinding.showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope.AllTime);
            }
            else
            {
                if (GameManager.isHD)
                {
                    levelName = levelName + "_pad";
                }
                GameCenterBinding.showLeaderboardWithTimeScopeAndLeaderboard(GameCenterLeaderboardTimeScope.AllTime, levelName);
            }
        }
    }

    public virtual void ShowGameCenterAchievements()
    {
        // Calls within the first second after a level load are ignored.
        if (Time.timeSinceLevelLoad < 1)
        {
            return;
        }

        LoginToGameCenterIfNecessary();

        Debug.Log("ShowGameCenterAchievements");
        if (SocialKit.isGameCenterActive)
        {
            Debug.Log("showAchievements");
            GameCenterBinding.showAchievements();
        }
    }
    public virtual void Main()
    {
    }
}
