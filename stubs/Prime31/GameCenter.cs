// Stand-in for the Prime31 Game Center plugins (the device's Game Center account service): the
// service is there but the player is never signed in (only a test may sign in), and no match is
// ever found. Each call the game makes is recorded in GameCenterBinding.calls.
using System.Collections.Generic;

public enum GameCenterLeaderboardTimeScope { Today, Week, AllTime }

public static class GameCenterBinding
{
	/// <summary>What the game asked of the service, in order.</summary>
	public static readonly List<string> calls = new List<string>();

	public static bool isGameCenterAvailable() { return true; }

	public static void authenticateLocalPlayer() { calls.Add("authenticateLocalPlayer"); }

	/// <summary>Whether the player is signed in: never, unless a test signs in.</summary>
	public static bool playerAuthenticated;

	public static bool isPlayerAuthenticated() { return playerAuthenticated; }

	/// <summary>The signed-in player's id: none, as nobody signs in.</summary>
	public static string playerIdentifier() { return string.Empty; }

	public static void showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope timeScope)
	{
		calls.Add("showLeaderboard " + timeScope);
	}

	public static void showLeaderboardWithTimeScopeAndLeaderboard(GameCenterLeaderboardTimeScope timeScope, string leaderboardId)
	{
		calls.Add("showLeaderboard " + timeScope + " " + leaderboardId);
	}

	public static void showAchievements() { calls.Add("showAchievements"); }

	public static void reportAchievement(string achievementId, float percentComplete)
	{
		calls.Add("reportAchievement " + achievementId + " " + percentComplete.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}
}

public static class GameCenterMultiplayerBinding
{
	public static string[] getAllConnectedPlayerIds() { return new string[0]; }

	public static void findMatchProgrammaticallyWithMinMaxPlayers(int minPlayers, int maxPlayers)
	{
		GameCenterBinding.calls.Add("findMatch " + minPlayers + "-" + maxPlayers);
	}

	public static void showMatchmakerWithMinMaxPlayers(int minPlayers, int maxPlayers)
	{
		GameCenterBinding.calls.Add("showMatchmaker " + minPlayers + "-" + maxPlayers);
	}
}
