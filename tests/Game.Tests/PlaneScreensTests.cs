/*
 * Each test starts one scene on a store seeded with the keys it needs, drives it with taps,
 * clicks, keys and frames through the Player, then checks the drawn screen text, the log, the
 * loaded level, PlayerPrefs and the game's statics. Start writes the keys before the host starts
 * the scene, so the scene reads them as it starts. The constructor and Dispose put the shared
 * statics back, because statics keep their values across scene changes and tests. Drawn and
 * ClickAt find controls by where they were drawn in the last frame, for sliders and buttons that
 * have no text to tap.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The plane title's screens: splash, main menu, settings, shop, pause, victory, game over
/// and loading, driven as the start host does.</summary>
[FreshProgram]
public class PlaneScreensTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new instance for every test, so this runs before each one and returns the
	/// menu, globals, score, shop and achievement statics to their start values.
	/// </summary>
	public PlaneScreensTests()
	{
		gui_main_menu.s_initialized = false;
		gui_main_menu.s_game_over = false;
		gui_main_menu.s_mission_selected_ix = 0;
		gui_main_menu.s_notification_try_load_texture = false;
		// The list's scroll position is a private static, reachable only through reflection; the
		// null target is what a static field takes. A scroll left by an earlier test would
		// otherwise carry over into the mission list.
		typeof(gui_main_menu).GetField("m_list_scroll_pos", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Vector2.zero);
		globals.s_load_check_point = false;
		globals.s_debug = false;
		globals.s_game_mode = 0;
		globals.s_difficulty = 0;
		player_controller.s_player_score = 0;
		player_controller.s_player_coins = 0;
		gui_shop.s_shop_data = null;
		Achievements.s_achievements = null;
		Achievements.s_instance = null;
		gui_victory_level.s_show_full_version_info = false;
		gui_victory_finished_game_level.s_from_main_menu = false;
	}

	/// <summary>
	/// Runs after each test and clears the flags that tests set on purpose, such as the
	/// s_initialized that PauseMenu sets before its level starts.
	/// </summary>
	public void Dispose()
	{
		gui_main_menu.s_initialized = false;
		globals.s_load_check_point = false;
		globals.s_debug = false;
	}

	/// <summary>Starts the scene on a store that holds the keys given (key, value, key, value...).</summary>
	static Player Start(string scene, params object[] prefs)
	{
		// The Player is built without a scene, so the keys below are already stored when
		// Host.Start loads the scene.
		Player p = new Player(null);
		for (int i = 0; i < prefs.Length; i += 2)
		{
			// Values come in key, value pairs, and the value's type picks the setter: 100f goes to
			// SetFloat, 900 to SetInt, and anything else is cast to string, so a double or an odd
			// count of arguments throws.
			if (prefs[i + 1] is int) PlayerPrefs.SetInt((string)prefs[i], (int)prefs[i + 1]);
			else if (prefs[i + 1] is float) PlayerPrefs.SetFloat((string)prefs[i], (float)prefs[i + 1]);
			else PlayerPrefs.SetString((string)prefs[i], (string)prefs[i + 1]);
		}
		p.Host.Start(scene);
		return p;
	}

	static string Level { get { return Application.loadedLevelName; } }

	/// <summary>The rect of the n-th thing of that kind (or with that texture) drawn in the last frame.</summary>
	static Rect Drawn(Func<GUIRecord, bool> which, int n = 0) { return GUI.LastFrame.Where(which).ElementAt(n).rect; }

	/// <summary>Taps the control with that text, then lets the frame pass that shows what it did.</summary>
	static void Tap(Player p, string text)
	{
		p.Click(text);
		p.Run("frames 1");
	}

	static void ClickAt(Player p, Rect r, float at = 0.5f)
	{
		// The click lands at the fraction `at` across the rect and at its vertical middle: a
		// slider at x 100, width 200, clicked at 0.75, gets x 250. InvariantCulture keeps the
		// decimal point a '.' whatever the machine's locale.
		p.Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "click {0} {1}", r.x + r.width * at, r.y + r.height / 2), "frames 1");
	}

	/// <summary>
	/// Valid only once a mission scene has started and its player exists.
	/// </summary>
	static player_controller Pilot() { return player_controller.s_instance; }

	// ------------------------------------------------------------------ 1. splash to menu

	[Fact]
	public void SplashToMenu()
	{
		Player p = Start("plane_splash");
		// Fifty-five frames show the first splash on black, ten more the second on white, and by
		// frame 165 the menu's loading scene has passed.
		p.Run("frames 55");
		Assert.Contains("<splash_0>", p.Screen());
		Assert.Equal(Color.black, Camera.main.backgroundColor);
		p.Run("frames 10");
		Assert.Contains("<splash_1>", p.Screen());
		Assert.Equal(Color.white, Camera.main.backgroundColor);
		p.Run("frames 100");
		Assert.Contains("[level] plane_menu_loading", p.Log);
		Assert.Equal("plane_main_menu", Level);
		p.Find("New Game");
	}

	// ------------------------------------------------------------------ 2. new game

	[Fact]
	public void NewGame()
	{
		Player p = Start("plane_main_menu");
		Tap(p, "New Game");
		p.Run("frames 20");
		Tap(p, "Medium");
		Tap(p, "Start");
		// The first game shows the tutorial's pages first.
		p.Run("frames 6");
		Assert.Contains("<help_1>", p.Screen());
		p.Run("click 480 300", "frames 6", "click 480 300", "frames 12");
		// Skip(1) leaves out the first level line of the log, so the list holds only what the
		// tutorial's two page clicks led to: the loading scene, then the mission.
		Assert.Equal(new[] { "[level] plane_loading_1", "[level] plane_mission_1" }, p.Log.Where(l => l.StartsWith("[level] plane_")).Skip(1));
		Assert.Equal("plane_mission_1", Level);
		Assert.Equal(1, PlayerPrefs.GetInt("tutorial_views_cnt2"));
		Assert.Equal(1, PlayerPrefs.GetInt("MissionSelectDifficulty"));
		Assert.Equal(0, PlayerPrefs.GetInt("MissionSelectGameMode"));
		Assert.Equal(1, globals.s_difficulty);
	}

	[Fact]
	public void MissionSelectStartsUnlockedMissionsOnly()
	{
		Player p = Start("plane_main_menu", "MissionUnlockedIx", 1);
		Tap(p, "New Game");
		p.Run("frames 20");
		// Each pulse of the wheel, down and back to rest, moves the selection one mission on: 0 to
		// 1, then 1 to 2. With MissionUnlockedIx 1, mission 2 is past the unlocked ones, so Start
		// is disabled and tapping it keeps the menu.
		p.Run("axis \"Mouse ScrollWheel\" -1", "axis \"Mouse ScrollWheel\" 0", "frames 20");
		Assert.Equal(1, gui_main_menu.s_mission_selected_ix);
		Assert.Contains("Button [493,558 175x63] \"Start\"", p.Screen());
		p.Run("axis \"Mouse ScrollWheel\" -1", "axis \"Mouse ScrollWheel\" 0", "frames 20");
		Assert.Equal(2, gui_main_menu.s_mission_selected_ix);
		Assert.Contains("Button[disabled] [493,558 175x63] \"Start\"", p.Screen());
		Tap(p, "Start");
		Assert.Equal("plane_main_menu", Level);

		// Survival opens once every arcade mission is done.
		p.Run("axis \"Mouse ScrollWheel\" 1", "axis \"Mouse ScrollWheel\" 0", "frames 20");
		Tap(p, " Survival");
		Assert.Contains("Complete all missions in Arcade mode to unlock", p.Screen());
		Assert.Contains("Button[disabled] [493,558 175x63] \"Start\"", p.Screen());
		// Setting the unlocked index one past the last mission counts every arcade mission as
		// done; the next frame draws Start enabled.
		gui_main_menu.s_mission_unlocked_ix = globals.s_last_missions_ix + 1;
		p.Run("frames 1");
		Assert.Contains("Button [493,558 175x63] \"Start\"", p.Screen());
	}

	// ------------------------------------------------------------------ 3. continue

	[Fact]
	public void Continue()
	{
		// last_played_game_mode 1 makes Continue resume the survival save: level_ix_surv 10 opens
		// plane_mission_3 with the saved difficulty and coins. tutorial_views_cnt2 1 skips the
		// help pages that a first game shows.
		Player p = Start("plane_main_menu", "level_ix_surv", 10, "difficulty_surv", 1, "last_played_game_mode", 1,
			"player_health_surv", 100f, "player_coins_surv", 900, "tutorial_views_cnt2", 1);
		Tap(p, "Continue");
		Assert.Contains("White Storm - Oil Field", p.Screen());
		Tap(p, "Continue");
		p.Run("frames 12");
		Assert.Equal("plane_mission_3", Level);
		Assert.Equal(1, globals.s_game_mode);
		Assert.Equal(1, globals.s_difficulty);
		Assert.Equal(900, player_controller.s_player_coins);
	}

	[Fact]
	public void ContinueIsDisabledWithoutCheckpoint()
	{
		Player p = Start("plane_main_menu");
		// Without a saved level_ix the button is disabled and a tap opens no slot dialog; with
		// level_ix 8 the dialog opens and names the saved mission.
		Assert.Contains("Button[disabled] [333,152 295x47] \"Continue\"", p.Screen());
		Tap(p, "Continue");
		Assert.DoesNotContain("Saved Game Slot", p.Screen());

		p = Start("plane_main_menu", "level_ix", 8);
		Tap(p, "Continue");
		Assert.Contains("Saved Game Slot", p.Screen());
		Assert.Contains("Green Fox - Power Plant", p.Screen());
	}

	// ------------------------------------------------------------------ 4. local scores and achievements

	[Fact]
	public void LocalScoresAndAchievements()
	{
		// Keys ending in 0 belong to the Easy table, so the medium survival score 640 shows only
		// after the Medium tab is tapped. achcleaner_1 marks one achievement done, which draws its
		// icon while the others keep the locked icon.
		Player p = Start("plane_main_menu", "mission_score_high0", 1200, "mission_kill_percentage_high0", 87,
			"mission_score_high_surv_medium1", 640, "achcleaner_1", 1);
		Tap(p, "High Scores");
		string easy = p.Screen();
		// The TV build offers no online scores.
		Assert.DoesNotContain(" Online", easy);
		Assert.Contains("\"1200\"", easy);
		Assert.Contains("\"87%\"", easy);
		Assert.DoesNotContain("\"640\"", easy);
		Tap(p, "Medium");
		Assert.Contains("\"640\"", p.Screen());
		Tap(p, "Back");
		Tap(p, "Achievements");
		string list = p.Screen();
		Assert.Contains("Destroyed 95 % of enemies in 'Green Fox - Castle'", list);
		Assert.Contains("Destroy 80 % of enemies in 'Green Fox - Castle' with Flamethrower", list);
		Assert.Contains("<icon_95_percent_enemies>", list);
		Assert.Contains("<achievement_locked_icon>", list);
	}

	// ------------------------------------------------------------------ 6. help, tutorial, about

	[Fact]
	public void HelpAndAbout()
	{
		Player p = Start("plane_main_menu");
		Tap(p, "Help");
		Assert.Contains("<help_0>", p.Screen());
		p.Run("frames 6", "click 480 300", "frames 1");
		Assert.Contains("<help_1>", p.Screen());
		// Three page clicks, each after a few frames, lead from help_0 through the pages and back
		// to the menu.
		p.Run("frames 6", "click 480 300", "frames 6", "click 480 300", "frames 4");
		p.Find("New Game");

		Tap(p, "About");
		p.Run("frames 8");
		Assert.Equal("plane_finished", Level);
		Assert.True(gui_victory_finished_game_level.s_from_main_menu);
		Assert.Contains("<finished_1>", p.Screen());
		Tap(p, "Back");
		p.Run("frames 8");
		Assert.Equal("plane_main_menu", Level);
	}

	// ------------------------------------------------------------------ 7. settings

	[Fact]
	public void Settings()
	{
		Player p = Start("plane_main_menu");
		Tap(p, "Settings");
		// The TV build hides the calibration, performance and buttons layout pages.
		string page = p.Screen();
		Assert.DoesNotContain("Calibrate", page);
		Assert.DoesNotContain("Performance", page);
		Assert.DoesNotContain("Buttons", page);
		Tap(p, "Pointer");
		// Slider 0 is the pointer sensitivity, 1 the music and 2 the effects volume, as the stored
		// values show: music clicked at the middle reads 0.45 to 0.55, effects at a quarter read
		// 0.2 to 0.3.
		ClickAt(p, Drawn(r => r.kind == "Slider", 0), 0.75f);
		ClickAt(p, Drawn(r => r.kind == "Slider", 1), 0.5f);
		ClickAt(p, Drawn(r => r.kind == "Slider", 2), 0.25f);
		Tap(p, "Back");
		p.Find("New Game");
		Assert.Equal(5, PlayerPrefs.GetInt("controlls_type"));
		float sensitivity = PlayerPrefs.GetFloat("relative_sensitivity");
		Assert.True(sensitivity > 1f);
		float music = PlayerPrefs.GetFloat("music_volume");
		Assert.InRange(music, 0.45f, 0.55f);
		float volume = PlayerPrefs.GetFloat("sound_volume");
		Assert.InRange(volume, 0.2f, 0.3f);

		// The next start reads them back.
		player_controller.SetControllsType(0);
		gui_settings.s_relative_sensitivity = 1f;
		new Host(p.Log.Add).Start("plane_main_menu");
		Assert.Equal(5, player_controller.s_controlls_type);
		Assert.Equal(sensitivity, gui_settings.s_relative_sensitivity);
		Assert.Equal(music, gui_settings.GetMusicVolume());
		Assert.Equal(gui_settings.s_volume_ratio * volume, AudioListener.volume, 4);
	}

	[Fact]
	public void EffectsVolumeIsSetBeforeItsSampleSounds()
	{
		Player p = Start("plane_main_menu");
		Tap(p, "Settings");
		// Clicked at its middle, the effects slider sets the listener to about half of
		// s_volume_ratio, and the button's sound is playing at the same moment.
		ClickAt(p, Drawn(r => r.kind == "Slider", 2), 0.5f);
		Assert.InRange(AudioListener.volume, gui_settings.s_volume_ratio * 0.45f, gui_settings.s_volume_ratio * 0.55f);
		Assert.True(GameObject.Find("button_sound").audio.isPlaying);
	}

	// ------------------------------------------------------------------ 8. shop

	/// <summary>A level, paused, with the shop opened from the pause menu and faded in.</summary>
	static Player Shop(int coins, params object[] prefs)
	{
		// Two frames let the level start before the coins are set; Escape and twenty frames open
		// the pause menu, and thirty-two frames let the shop fade in.
		Player p = Start("plane_mission_1", prefs);
		p.Run("frames 2");
		player_controller.s_player_coins = coins;
		p.Run("key Escape", "frames 20");
		Tap(p, "Shop");
		p.Run("frames 32");
		return p;
	}

	[Fact]
	public void ShopBuysUpgradesAndResumesTheLevel()
	{
		// With 1000 coins the first gun upgrade costs 400 (1000 to 600), and a TimeWarp charge
		// then costs 100 (600 to 500). The shop keeps timeScale at 0 until Back closes it.
		Player p = Shop(1000);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0, Pilot().weapon_upgrade);
		Tap(p, "Buy");
		Assert.Equal(600, player_controller.s_player_coins);
		Assert.Equal(1, Pilot().weapon_upgrade);
		int charges = Pilot().special_weapons[0].upgrade;
		Tap(p, "TimeWarp");
		Tap(p, "Buy");
		Assert.Equal(500, player_controller.s_player_coins);
		Assert.Equal(charges + 1, Pilot().special_weapons[0].upgrade);

		Tap(p, "Back");
		p.Run("frames 32");
		Assert.False(GameObject.Find("gui_shop"));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(player_controller.s_paused);
	}

	[Fact]
	public void ShopRefusesTooFewCoinsAndMaxedUpgrades()
	{
		// 300 coins are short of the 400 upgrade, so Buy is drawn disabled and a tap changes
		// nothing. At upgrade 14 the item reads Full and Buy does nothing even with 5000 coins.
		Player p = Shop(300);
		Assert.Contains("Button[disabled] [505,558 150x63] \"Buy\"", p.Screen());
		Tap(p, "Buy");
		Assert.Equal(300, player_controller.s_player_coins);
		Assert.Equal(0, Pilot().weapon_upgrade);

		player_controller.s_player_coins = 5000;
		Pilot().weapon_upgrade = 14;
		p.Run("frames 2");
		Assert.Contains("\"Full\"", p.Screen());
		Tap(p, "Buy");
		Assert.Equal(5000, player_controller.s_player_coins);
		Assert.Equal(14, Pilot().weapon_upgrade);
	}

	[Fact]
	public void ShopUnlocksByKillCounts()
	{
		// sta1 at 25 meets the turret goal, so the Turret item unlocks and Turret_unlocked5 is
		// written; sta12 at 99 of 100 keeps the bomb item locked, and Buy on it spends nothing.
		// The turret costs 500.
		Player p = Shop(5000, "sta1", 25, "sta12", 99);
		string shop = p.Screen();
		Assert.Contains("\"Turret\"", shop);
		Assert.DoesNotContain("Destroy 25\nturrets", shop);
		Assert.Contains("Bomb 100\nbuildings", shop);
		Assert.Equal(1, PlayerPrefs.GetInt("Turret_unlocked5"));
		Assert.False(PlayerPrefs.HasKey("Bomb_unlocked5"));
		Tap(p, "Bomb 100\nbuildings");
		Assert.Contains("99 / 100", p.Screen());
		Tap(p, "Buy");
		Assert.Equal(5000, player_controller.s_player_coins);
		Tap(p, "Turret");
		Tap(p, "Buy");
		Assert.Equal(4500, player_controller.s_player_coins);
		Assert.Equal(0, Pilot().weapon_upgrade_turret);
	}

	// ------------------------------------------------------------------ 9. pause menu

	[Fact]
	public void PauseMenu()
	{
		// With s_initialized set before the start, the level opens with the plane selection that
		// this test reads; the second drawn button and a click at 480,600 select plane 2.
		gui_main_menu.s_initialized = true;
		Player p = Start("plane_mission_1");
		p.Run("frames 12");
		Assert.Contains("Select plane", p.Screen());
		Assert.Contains("Destroy 95 % of enemies", p.Screen());
		ClickAt(p, Drawn(r => r.kind == "Button", 1));
		p.Run("click 480 600", "frames 20");
		Assert.Equal(2, PlayerPrefs.GetInt("last_selected_plane"));
		Assert.Equal(2, PlayerPrefs.GetInt("selected_plane"));
		Assert.Equal(1f, Time.timeScale);

		p.Run("key Escape", "frames 20");
		Assert.True(player_controller.s_paused);
		Tap(p, "Settings");
		Tap(p, "Back");
		Tap(p, "Exit to menu");
		Assert.Contains("Exit to menu?", p.Screen());
		Tap(p, "Yes");
		p.Run("frames 10");
		Assert.Equal("plane_main_menu", Level);
	}

	[Fact]
	public void PauseMenuResumes()
	{
		Player p = Start("plane_mission_1");
		p.Run("frames 2", "key Escape", "frames 20");
		Assert.Equal(0f, Time.timeScale);
		Tap(p, "Resume");
		p.Run("frames 20");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(player_controller.s_paused);
		Assert.DoesNotContain("Resume", p.Screen());
	}

	// ------------------------------------------------------------------ 10. level won

	[Fact]
	public void LevelWon()
	{
		Player p = Start("plane_mission_1");
		p.Run("frames 2");
		// The score is set before the win, so the saved high score, missions total and victory
		// screen all show at least 2500; the win also stores level_ix 8 and unlocks mission 1.
		globals.s_mission_score = 2500;
		p.Run("send player OnLevelWin", "frames 100");
		Assert.Equal("plane_victory", Level);
		// Kills in the 3 s before the win add to the score.
		int score = globals.s_mission_score;
		Assert.True(score >= 2500);
		Assert.Equal(score, PlayerPrefs.GetInt("mission_score_high0"));
		Assert.Equal(score, PlayerPrefs.GetInt("missions_total"));
		Assert.Equal(8, PlayerPrefs.GetInt("level_ix"));
		Assert.Equal(1, PlayerPrefs.GetInt("MissionUnlockedIx"));
		string screen = p.Screen();
		Assert.Contains("Mission Completed", screen);
		Assert.Contains("Green Fox - Castle", screen);
		Assert.Contains("\"" + score + "\"", screen);
		Tap(p, "Continue");
		p.Run("frames 10");
		Assert.Equal("plane_mission_2", Level);
	}

	[Fact]
	public void AfterTheLastLevelTheFinishedGameGoesOnHarder()
	{
		// Mission 9 as the current one makes Continue lead to the finished-game scene; OK records
		// that it was shown, and the harder replay starts mission 1 at the stored difficulty 3.
		globals.s_mission_ix = 9;
		gui_victory_level.s_show_full_version_info = true;
		Player p = Start("plane_victory", "level_ix", 6, "difficulty", 3, "tutorial_views_cnt2", 1);
		Tap(p, "Continue");
		p.Run("frames 10");
		Assert.Equal("plane_finished", Level);
		Assert.Contains("Survival mode\nunlocked", p.Screen());
		Tap(p, "OK");
		Assert.Equal(1, PlayerPrefs.GetInt("finished_game_was_shown"));
		Tap(p, "Continue on higher difficulty");
		p.Run("frames 10");
		Assert.Equal("plane_mission_1", Level);
		Assert.Equal(3, globals.s_difficulty);
	}

	// ------------------------------------------------------------------ 11. game over

	[Fact]
	public void GameOver()
	{
		Player p = Start("plane_mission_1", "level_ix", 7);
		// Retry goes through the loading scene of mission 1 before the mission itself.
		p.Run("frames 2", "send player OnGameOver", "frames 10");
		Assert.Equal("plane_game_over", Level);
		Assert.Contains("Game Over", p.Screen());
		Tap(p, "Retry");
		p.Run("frames 10");
		Assert.Equal("plane_mission_1", Level);
		Assert.Contains("[level] plane_loading_1", p.Log);
	}

	[Fact]
	public void GameOverExitsToMenu()
	{
		// Leaving game over for the menu sets s_initialized, as the last assert checks.
		Player p = Start("plane_game_over");
		Tap(p, "Exit to menu");
		p.Run("frames 10");
		Assert.Equal("plane_main_menu", Level);
		Assert.True(gui_main_menu.s_initialized);
	}
}
