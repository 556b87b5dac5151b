/*
 * Holds game-wide state in static fields that other scripts read and write, and gives the static
 * helpers that act on it. The static constructor sets build flags, level index layout, difficulty
 * defaults and the mission table. Each scene's instance then, in Awake, copies its inspector
 * values into the statics, resets the per-level counters and stats, sets difficulty and mission
 * index, and loads high scores. During play it keeps a fixed pool of active-unit slots with
 * per-type counts, tallies kills and spawns into stat arrays, and persists stats, checkpoints and
 * high scores in PlayerPrefs under keys built from game mode, difficulty and mission. It also
 * draws outlined and embossed GUI text by painting offset copies of the label before the coloured
 * one.
 */
using UnityEngine;
using System;
using System.Collections;
[Serializable]
public class globals : MonoBehaviour
{
	/// <summary>
	/// Inspector-set prefab handed to other scripts through s_explosion_house in Awake.
	/// </summary>
	public explosion explosion_house;
	public explosion explosion_factory;
	/// <summary>
	/// Inspector value; Awake copies it into s_plane_fall_down_freq and also uses it as the
	/// starting value of s_plane_fall_down_cnt.
	/// </summary>
	public int plane_fall_down_freq;
	/// <summary>
	/// Only the Y component of s_plane_fall_down_force_vector; Awake builds the vector as (0,
	/// force, 0).
	/// </summary>
	public float plane_fall_down_force;
	public int house_bonus_freq;
	public string gizmo_dir;
	/// <summary>
	/// Used as s_difficulty only when gui_main_menu.s_initialized is false, so the menu's choice
	/// wins once the menu has run.
	/// </summary>
	public int difficulty;
	[NonSerialized]
	public static bool s_debug;
	[NonSerialized]
	public static bool s_android_part_2;
	[NonSerialized]
	public static bool s_all_missions_unlocked;
	[NonSerialized]
	public static bool s_all_weapons_unlocked;
	[NonSerialized]
	public static bool s_max_weapons_upgrade;
	[NonSerialized]
	public static bool s_sony_xperia_detection_enabled;
	[NonSerialized]
	public static bool s_demo;
	[NonSerialized]
	public static bool s_piracy_check;
	[NonSerialized]
	public static bool s_debug_resolve_triggers_on_start;
	[NonSerialized]
	public static bool s_debug_show_plane_select_always;
	[NonSerialized]
	public static bool s_mip_map_bias_enabled_in_editor;
	[NonSerialized]
	public static bool s_sony_xperia;
	[NonSerialized]
	public static bool s_lepad_android;
	[NonSerialized]
	public static bool s_use_achievements;
	[NonSerialized]
	public static bool s_use_survival;
	[NonSerialized]
	public static bool s_chinese_version;
	[NonSerialized]
	public static bool s_ads_enabled;
	[NonSerialized]
	public static int s_plane_selection_count;
	[NonSerialized]
	public static bool s_credits_in_mainmenu;
	[NonSerialized]
	public static int s_game_mode;
	[NonSerialized]
	public static int s_last_mission_ix_ver_1_0;
	[NonSerialized]
	public static int s_last_missions_ix;
	[NonSerialized]
	public static int s_mainmenu_level_ix;
	[NonSerialized]
	public static int s_gameover_level_ix;
	[NonSerialized]
	public static int s_victory_level_ix;
	[NonSerialized]
	public static int s_first_mission_level_ix;
	[NonSerialized]
	public static int s_last_mission_level_ix;
	[NonSerialized]
	public static GameObject s_shadow_camera;
	[NonSerialized]
	public static explosion s_explosion_house;
	[NonSerialized]
	public static explosion s_explosion_factory;
	[NonSerialized]
	public static int s_plane_fall_down_freq;
	[NonSerialized]
	public static Vector3 s_plane_fall_down_force_vector;
	[NonSerialized]
	public static int s_plane_fall_down_cnt;
	[NonSerialized]
	public static int s_house_bonus_freq;
	[NonSerialized]
	public static int s_house_bonus_cnt;
	[NonSerialized]
	public static GUITexture s_gui_boss_health_bar;
	[NonSerialized]
	public static string s_gizmo_dir;
	[NonSerialized]
	public static int s_difficulty;
	[NonSerialized]
	public static float s_diff_player_damage_ratio;
	[NonSerialized]
	public static float s_diff_enemy_health_ratio;
	[NonSerialized]
	public static float s_diff_score_mp;
	[NonSerialized]
	public static int s_diff_enemy_bullets_cnt_add;
	[NonSerialized]
	public static int s_diff_enemy_cnt_add;
	[NonSerialized]
	public static int[] s_stats_killed;
	[NonSerialized]
	public static int[] s_stats_spawned;
	[NonSerialized]
	public static int[] s_stats_overall_killed;
	[NonSerialized]
	public static int[] s_stats_enemy_type;
	[NonSerialized]
	public static int s_spawned_enemies_count;
	[NonSerialized]
	public static int s_destroyed_enemies_count;
	[NonSerialized]
	public static int s_mission_score;
	[NonSerialized]
	public static int s_total_highest_score;
	[NonSerialized]
	public static int s_mission_ix;
	[NonSerialized]
	public static bool s_load_check_point;
	[NonSerialized]
	public static bool s_endless_score_visible;
	[NonSerialized]
	public static bool s_endless_score_table_visible;
	[NonSerialized]
	public static globals s_instance;
	/// <summary>
	/// Fixed pool of 100 slots; a slot is free when its m_enemy_go is null, and AddEnemy returns
	/// the slot index as a handle for RemoveEnemy.
	/// </summary>
	private ActiveEnemyInfo[] m_enemies;
	[NonSerialized]
	public static string[] s_game_mode_sufix;
	[NonSerialized]
	public static string[] s_difficulty_suffix;
	[NonSerialized]
	public static eStatsWeaponType s_weapon_type;
	/// <summary>
	/// Per-level kills per weapon, 7 slots; slot 6 is also bumped when the time-warp flag is
	/// active.
	/// </summary>
	[NonSerialized]
	public static int[] s_stats_killing_weapon;
	[NonSerialized]
	public static int[] s_stats_overall_killing_weapon;
	[NonSerialized]
	public static GameModeSaveData s_game_mode_save_data;
	/// <summary>
	/// Nine live counts indexed by eActiveEnemyType; AddEnemy also keeps slot 7 as the player-side
	/// total, slot 4 as the other side's total and slot 8 as the grand total.
	/// </summary>
	private int[] m_enemies_count;
	[NonSerialized]
	public static MissionInfo[] s_mission_info_list;
	/// <summary>
	/// Inspector defaults; the nine-slot count array is made here so RemoveEnemy and
	/// GetRandomEnemyTransform find it even before Awake.
	/// </summary>
	public globals()
	{
		this.plane_fall_down_freq = 6;
		this.plane_fall_down_force = 30f;
		this.house_bonus_freq = 5;
		this.gizmo_dir = string.Empty;
		this.m_enemies_count = new int[9];
	}
	/// <summary>
	/// Runs once per process, before any instance exists; values that depend on the scene are set
	/// again in Awake.
	/// </summary>
	static globals()
	{
		// Follows s_android_part_2, which has no assignment of its own before this line, so it
		// holds its default here.
		globals.s_all_weapons_unlocked = globals.s_android_part_2;
		globals.s_sony_xperia_detection_enabled = true;
		globals.s_debug_resolve_triggers_on_start = (globals.s_debug && false);
		globals.s_debug_show_plane_select_always = (globals.s_debug && true);
		globals.s_sony_xperia = (globals.s_debug && false);
		globals.s_use_achievements = true;
		globals.s_use_survival = true;
		// Ads follow the demo flag.
		globals.s_ads_enabled = globals.s_demo;
		globals.s_plane_selection_count = 3;
		globals.s_credits_in_mainmenu = true;
		globals.s_game_mode = 0;
		// 9 for full builds, 3 for the demo.
		globals.s_last_mission_ix_ver_1_0 = ((!globals.s_demo) ? 9 : 3);
		// Demo builds: 3 on Android, 2 elsewhere; full builds: 6 when s_android_part_2 is set,
		// otherwise 9. Used to cap s_mission_ix and the range summed into total score.
		globals.s_last_missions_ix = ((!globals.s_demo) ? ((!globals.s_android_part_2) ? ((!PlatformUtils.IsAndroid()) ? 9 : 9) : 6) : ((!PlatformUtils.IsAndroid()) ? 2 : 3));
		globals.s_mainmenu_level_ix = 3;
		globals.s_gameover_level_ix = 4;
		globals.s_victory_level_ix = 5;
		globals.s_first_mission_level_ix = 6;
		globals.s_last_mission_level_ix = 3;
		globals.s_plane_fall_down_freq = 6;
		globals.s_plane_fall_down_force_vector = new Vector3(0f, 30f, 0f);
		globals.s_house_bonus_freq = 5;
		globals.s_gizmo_dir = string.Empty;
		globals.s_diff_player_damage_ratio = 1f;
		globals.s_diff_enemy_health_ratio = 1f;
		globals.s_diff_score_mp = 1f;
		globals.s_diff_enemy_bullets_cnt_add = 1;
		// Two entries, so game modes outside 0..1 are clamped in GetScoreID and similar key
		// builders but not in GetGMSufix.
		globals.s_game_mode_sufix = new string[]
		{
			string.Empty,
			"_surv"
		};
		globals.s_difficulty_suffix = new string[]
		{
			string.Empty,
			"_medium",
			"_hard"
		};
		globals.s_weapon_type = eStatsWeaponType.SWT_NONE;
		globals.s_game_mode_save_data = new GameModeSaveData();
		globals.s_mission_info_list = new MissionInfo[]
		{
			new MissionInfo("Green Fox", "Castle", "green_1"),
			new MissionInfo("Green Fox", "Power Plant", "green_2"),
			new MissionInfo("White Storm", "Oil Field", "sibir_1"),
			new MissionInfo("White Storm", "Dam", "sibir_2"),
			new MissionInfo("Dark Sand", "UberSoldier", "egypt_1"),
			new MissionInfo("Dark Sand", "Pyramid", "egypt_2"),
			new MissionInfo("Red Sea", "Harbour", "sea_1"),
			new MissionInfo("Red Sea", "Volcano", "sea_2"),
			new MissionInfo("Red Sea", "Islands", "sea_3"),
			new MissionInfo("Red Sea", "Camp", "sea_4")
		};
	}
	/// <summary>
	/// Order matters: s_mission_ix and s_difficulty must be final before LoadHighScores, because
	/// its keys are built from both.
	/// </summary>
	public virtual void Awake()
	{
		globals.s_instance = this;
		// The last three scenes are not missions; LoadLevelMy uses levelCount - 2 as its
		// intermediate scene.
		globals.s_last_mission_level_ix = Application.levelCount - 3;
		globals.s_explosion_house = this.explosion_house;
		globals.s_explosion_factory = this.explosion_factory;
		globals.s_plane_fall_down_freq = this.plane_fall_down_freq;
		// Counters restart at the full frequency each time a scene loads.
		globals.s_plane_fall_down_cnt = this.plane_fall_down_freq;
		globals.s_plane_fall_down_force_vector = new Vector3(0f, this.plane_fall_down_force, 0f);
		globals.s_house_bonus_freq = this.house_bonus_freq;
		globals.s_house_bonus_cnt = this.house_bonus_freq;
		globals.s_gizmo_dir = this.gizmo_dir;
		// A new pool each Awake drops any slots left from a previous scene.
		this.m_enemies = new ActiveEnemyInfo[100];
		for (int i = 0; i < 100; i++)
		{
			this.m_enemies[i] = new ActiveEnemyInfo();
		}
		for (int i = 0; i < 9; i++)
		{
			this.m_enemies_count[i] = 0;
		}
		// Keeps the menu's chosen difficulty once the main menu has initialized; only a scene
		// started directly uses the inspector value.
		if (!gui_main_menu.s_initialized)
		{
			globals.s_difficulty = this.difficulty;
		}
		// The arrays are created once and reused across scenes, then zeroed below.
		if (globals.s_stats_killed == null)
		{
			globals.InitStatsArrays();
		}
		for (int i = 0; i < 30; i++)
		{
			globals.s_stats_killed[i] = 0;
			globals.s_stats_spawned[i] = 0;
			// Overall totals are zeroed too; LoadStatsOverall must run afterwards to restore them
			// from PlayerPrefs.
			globals.s_stats_overall_killed[i] = 0;
			globals.s_stats_enemy_type[i] = 0;
		}
		for (int i = 0; i < 7; i++)
		{
			globals.s_stats_killing_weapon[i] = 0;
			globals.s_stats_overall_killing_weapon[i] = 0;
		}
		// Types not listed keep 0; StatsEnemyKilled and StatsRecalcEnemies sort kills into slot 27
		// for type 1 and slot 28 for type 0.
		globals.s_stats_enemy_type[7] = 1;
		globals.s_stats_enemy_type[8] = 1;
		globals.s_stats_enemy_type[9] = 1;
		globals.s_stats_enemy_type[10] = 1;
		globals.s_stats_enemy_type[11] = 1;
		globals.s_stats_enemy_type[20] = 1;
		globals.s_stats_enemy_type[21] = 1;
		globals.s_stats_enemy_type[22] = 1;
		globals.s_stats_enemy_type[12] = 2;
		globals.s_stats_enemy_type[13] = 2;
		globals.s_stats_enemy_type[14] = 2;
		globals.s_stats_enemy_type[23] = 2;
		globals.s_stats_enemy_type[24] = 2;
		globals.s_stats_enemy_type[25] = 2;
		// A checkpoint restores the difficulty it was saved with, under the current game mode's
		// key, default 0.
		if (globals.s_load_check_point)
		{
			globals.s_difficulty = PlayerPrefs.GetInt("difficulty" + globals.GetGMSufix(), 0);
		}
		// Both ratios rise by 0.25 per difficulty step and get a jump past 2: difficulty 0 gives
		// 1.0, 2 gives 1.5, 3 gives 1.75 + 0.5 = 2.25 for player damage and 1.75 + 1.5 = 3.25 for
		// enemy health.
		globals.s_diff_player_damage_ratio = 0.25f * (float)globals.s_difficulty + 1f + ((globals.s_difficulty <= 2) ? 0 : 0.5f);
		globals.s_diff_enemy_health_ratio = 0.25f * (float)globals.s_difficulty + 1f + ((globals.s_difficulty <= 2) ? 0 : 1.5f);
		MonoBehaviour.print("s_diff_enemy_health_ratio " + globals.s_diff_enemy_health_ratio);
		// Extra enemy bullets equal the difficulty, capped at 4.
		globals.s_diff_enemy_bullets_cnt_add = Mathf.Min(globals.s_difficulty, 4);
		globals.s_destroyed_enemies_count = 0;
		// Cleared first so the values from the previous mission are gone; LoadHighScores below
		// refills them for this mission.
		globals.s_game_mode_save_data.score_high = 0;
		globals.s_game_mode_save_data.kill_percentage_high = 0;
		globals.s_mission_score = 0;
		// Two scenes per mission starting at scene 6: scene 9 gives (9 - 6) / 2 = 1. Capped at
		// s_last_missions_ix so other scenes map to the last mission.
		globals.s_mission_ix = Mathf.Min(globals.s_last_missions_ix, (Application.loadedLevel - 6) / 2);
		globals.LoadHighScores();
		globals.SaveLastPlayedGameMode();
	}
	/// <summary>
	/// Achievements are polled only in arcade mode; other modes only prepare them.
	/// </summary>
	public virtual void Start()
	{
		if (globals.s_use_achievements)
		{
			Achievements.PrepareAchievementsForLevel();
			if (globals.s_game_mode == (int)eGameMode.GM_ARCADE)
			{
				this.StartCoroutine(this.CheckAchievementsInGame());
			}
		}
	}
	/// <summary>
	/// Sizes fix the index ranges used throughout: 30 enemy-type slots and 7 weapon slots.
	/// </summary>
	public static void InitStatsArrays()
	{
		globals.s_stats_killed = new int[30];
		globals.s_stats_spawned = new int[30];
		globals.s_stats_overall_killed = new int[30];
		globals.s_stats_enemy_type = new int[30];
		globals.s_stats_killing_weapon = new int[7];
		globals.s_stats_overall_killing_weapon = new int[7];
	}
	/// <summary>
	/// Checks one achievement every 0.1 seconds, cycling through the level's list forever; ends at
	/// once if the level has none.
	/// </summary>
	public virtual IEnumerator CheckAchievementsInGame()
	{
		if (Achievements.s_level_achs_count == 0)
		{
			yield break;
		}
		AchievementMy ach = null;
		while (true)
		{
			for (int i = 0; i < Achievements.s_level_achs_count; i++)
			{
				ach = Achievements.s_level_achs[i];
				// Skipped while paused or while the info text is showing; an achievement already
				// done is not checked again.
				if (!player_controller.s_paused && !player_controller.s_instance.gui_info_text.gameObject.active && !ach.done && Achievements.CheckAchievement(ach, false))
				{
					Achievements.CompleteAchievement(ach, true);
				}
				yield return new WaitForSeconds(0.1f);
			}
		}
	}
	/// <summary>
	/// Draws a full-screen black box and a Loading text, so it has to be called from a GUI pass to
	/// show anything.
	/// </summary>
	public static void LoadLevelMy(int _level_ix, bool _has_loading_screen)
	{
		// Alpha 0.9 when loading the target directly, opaque when going through the intermediate
		// scene.
		GUIMy.BoxColored(PlatformUtils.GuiRectFull(), new Color(0f, 0f, 0f, (!_has_loading_screen) ? 1f : 0.9f));
		globals.ShadowTextSmall(PlatformUtils.GuiRect(0f, 50f, 320f, 50f), "Loading...", new Color(2f, 2f, 2f, 1f));
		if (_has_loading_screen)
		{
			// Rounds down to the even scene of the pair: 9 becomes 8, 8 stays 8.
			_level_ix -= _level_ix % 2;
			Debug.Log("Loading Level " + _level_ix);
			Application.LoadLevel(_level_ix);
		}
		else
		{
			// Otherwise the target is stored for gui_empty_scene and the scene at levelCount - 2
			// is loaded first.
			gui_empty_scene.s_load_level_ix = _level_ix;
			Debug.Log("Loading Level " + (Application.levelCount - 2));
			Application.LoadLevel(Application.levelCount - 2);
		}
	}
	/// <summary>
	/// With no saved checkpoint (-1) the current scene is reloaded through LoadLevelMy, which
	/// rounds it to the even scene of its pair.
	/// </summary>
	public static void LoadCheckpointAndLevel()
	{
		int level_ix = globals.LoadCheckpointLevelIndex((eGameMode)globals.s_game_mode);
		if (level_ix == -1)
		{
			globals.LoadLevelMy(Application.loadedLevel, true);
		}
		else
		{
			// Set before loading so the next Awake reads the checkpoint difficulty.
			globals.s_load_check_point = true;
			globals.LoadLevelMy(level_ix, true);
		}
	}
	/// <summary>
	/// Removes only the checkpoint key for the given mode; survival also clears its own data
	/// through GameplaySurvival.
	/// </summary>
	public static void ClearCheckpoint(eGameMode _game_mode)
	{
		PlayerPrefs.DeleteKey("level_ix" + globals.s_game_mode_sufix[(int)_game_mode]);
		if (_game_mode == eGameMode.GM_SURVIVE)
		{
			GameplaySurvival.OnClearCheckPoint();
		}
		globals.s_load_check_point = false;
	}
	public static int LoadLastPlayedGameMode()
	{
		return PlayerPrefs.GetInt("last_played_game_mode", 0);
	}
	public static void SaveLastPlayedGameMode()
	{
		PlayerPrefs.SetInt("last_played_game_mode", globals.s_game_mode);
	}
	/// <summary>
	/// Returns -1 when no checkpoint key exists for the mode, otherwise the saved scene clamped
	/// between s_first_mission_level_ix and Application.levelCount - 3.
	/// </summary>
	public static int LoadCheckpointLevelIndex(eGameMode _game_mode)
	{
		return (!PlayerPrefs.HasKey("level_ix" + globals.s_game_mode_sufix[(int)_game_mode])) ? -1 : Mathf.Clamp(PlayerPrefs.GetInt("level_ix" + globals.s_game_mode_sufix[(int)_game_mode]), globals.s_first_mission_level_ix, Application.levelCount - 3);
	}
	/// <summary>
	/// Adding 3 keeps difficulty % 3 and the score keys unchanged while raising the ratios computed
	/// in the next Awake.
	/// </summary>
	public static void IncreaseDifficulty()
	{
		globals.s_difficulty += 3;
	}
	/// <summary>
	/// Takes the first free slot and updates the type count, the side total (7 or 4) and the grand
	/// total (8). Returns -1 when all 100 slots are in use; RemoveEnemy ignores -1.
	/// </summary>
	public virtual int AddEnemy(GameObject enemy, eActiveEnemyType _enemy_type)
	{
		int i = 0;
		while (i < 100)
		{
			if (this.m_enemies[i].m_enemy_go == null)
			{
				this.m_enemies[i].m_enemy_go = enemy;
				this.m_enemies[i].m_enemy_type = _enemy_type;
				this.m_enemies_count[(int)_enemy_type]++;
				if (this.m_enemies[i].IsPlayerSide())
				{
					this.m_enemies_count[7]++;
				}
				else
				{
					this.m_enemies_count[4]++;
				}
				this.m_enemies_count[8]++;
				return i;
			}
			i++;
		}
		return -1;
	}
	/// <summary>
	/// Frees the slot and reverses the counts AddEnemy made, using the type still stored in the
	/// slot. Called with a freed slot again, it would decrement the counts a second time.
	/// </summary>
	public virtual void RemoveEnemy(int index)
	{
		if (this.m_enemies_count != null && index != -1)
		{
			this.m_enemies[index].m_enemy_go = null;
			this.m_enemies_count[(int)this.m_enemies[index].m_enemy_type]--;
			if (this.m_enemies[index].IsPlayerSide())
			{
				this.m_enemies_count[7]--;
			}
			else
			{
				this.m_enemies_count[4]--;
			}
			this.m_enemies_count[8]--;
		}
	}
	/// <summary>
	/// The player type returns the player transform directly. Other types pick the live entry at a
	/// random position among those matching, counted in slot order; when the type's count is 0,
	/// Range(0, 0) yields 0, no entry matches, and null is returned.
	/// </summary>
	public virtual Transform GetRandomEnemyTransform(eActiveEnemyType _enemy_type, Transform _sender_trans)
	{
		if (_enemy_type == eActiveEnemyType.AET_PLAYER)
		{
			return player_controller.s_player_transform;
		}
		if (this.m_enemies_count != null)
		{
			// The pick is valid only while the count kept for this enum value equals the number of
			// live matching slots the loops below will visit.
			int random_ix = UnityEngine.Random.Range(0, this.m_enemies_count[(int)_enemy_type]);
			int counter = 0;
			if (_enemy_type == eActiveEnemyType.AET_ENEMY_ALL)
			{
				for (int i = 0; i < 100; i++)
				{
					if (this.m_enemies[i].m_enemy_go != null && !this.m_enemies[i].IsPlayerSide())
					{
						if (counter == random_ix)
						{
							return this.m_enemies[i].m_enemy_go.transform;
						}
						counter++;
					}
				}
			}
			else if (_enemy_type == eActiveEnemyType.AET_PLAYER_ALL)
			{
				for (int i = 0; i < 100; i++)
				{
					if (this.m_enemies[i].m_enemy_go != null && this.m_enemies[i].IsPlayerSide())
					{
						if (counter == random_ix)
						{
							return this.m_enemies[i].m_enemy_go.transform;
						}
						counter++;
					}
				}
			}
			else
			{
				// Ground types with a sender get the nearest match instead of a random one,
				// compared by squared distance.
				if (_sender_trans && (_enemy_type == eActiveEnemyType.AET_ENEMY_GROUND || _enemy_type == eActiveEnemyType.AET_PLAYER_GROUND))
				{
					Transform nearest = null;
					float min_sqr_dist = 1000000f;
					for (int i = 0; i < 100; i++)
					{
						if (this.m_enemies[i].m_enemy_go != null && this.m_enemies[i].m_enemy_type == _enemy_type)
						{
							float sqr_dist = (this.m_enemies[i].m_enemy_go.transform.position - _sender_trans.position).sqrMagnitude;
							if (!nearest || sqr_dist < min_sqr_dist)
							{
								min_sqr_dist = sqr_dist;
								nearest = this.m_enemies[i].m_enemy_go.transform;
							}
							counter++;
							// Stops once all live entries of this type have been seen, instead of
							// scanning all 100 slots.
							if (counter == this.m_enemies_count[(int)_enemy_type])
							{
								break;
							}
						}
					}
					return nearest;
				}
				for (int i = 0; i < 100; i++)
				{
					if (this.m_enemies[i].m_enemy_go != null && this.m_enemies[i].m_enemy_type == _enemy_type)
					{
						if (counter == random_ix)
						{
							return this.m_enemies[i].m_enemy_go.transform;
						}
						counter++;
					}
				}
			}
		}
		return null;
	}
	public static void ShadowTextSmall(Rect _rect, string _text, Color _color)
	{
		globals.ShadowTextSmall(_rect, _text, _color, eTextAlign.TA_CENTER, true);
	}
	public static void ShadowTextSmall(Rect _rect, string _text, Color _color, eTextAlign _align)
	{
		globals.ShadowTextSmall(_rect, _text, _color, _align, true);
	}
	/// <summary>
	/// Localization is on by default in the shorter overloads; pass false for text that must not go
	/// through TextsLibrary.
	/// </summary>
	public static void ShadowTextSmall(Rect _rect, string _text, Color _color, eTextAlign _align, bool _localized)
	{
		globals.ShadowTextSmall(_rect, _text, _color, _align, _localized, 1f);
	}
	public static void ShadowTextSmall(Rect _rect, string _text, Color _color, eTextAlign _align, bool _localized, float _scale)
	{
		// Localized text is nudged down 4 in landscape, and centred text of odd length is shifted
		// left by 12 in landscape or 16 otherwise.
		if (globals.s_chinese_version && _localized)
		{
			_text = TextsLibrary.LocalizeText(_text);
			if (PlatformUtils.IsLandscape())
			{
				_rect.y += 4f;
			}
			if (_align == eTextAlign.TA_CENTER && _text.Length % 2 != 0)
			{
				if (PlatformUtils.IsLandscape())
				{
					_rect.x -= 12f;
				}
				else
				{
					_rect.x -= 16f;
				}
			}
		}
		Matrix4x4 matrix = default(Matrix4x4);
		if (_scale != 1f)
		{
			matrix = GUI.matrix;
			// Translation so scaling keeps the rect's centre fixed: x = 100, width = 200, scale
			// 0.5 gives offset 50 + 50 = 100, and the centre 200 maps to 100 + 0.5 * 200 = 200.
			Vector3 offset = new Vector3(_rect.x * (1f - _scale) + _rect.width * (1f - _scale) * 0.5f, _rect.y * (1f - _scale) + _rect.height * (1f - _scale) * 0.5f, 0f);
			GUI.matrix = Matrix4x4.TRS(offset, Quaternion.identity, new Vector3(_scale, _scale, _scale));
		}
		// Picks the left, right or centre style; the "_666" variant is used unless the text is
		// localized in the Chinese build.
		GUIStyle style = new GUIStyle(((_align != eTextAlign.TA_LEFT) ? ((_align != eTextAlign.TA_RIGHT) ? "text_small" : "text_small_right") : "text_small_left") + ((!globals.s_chinese_version || !_localized) ? "_666" : string.Empty));
		Color contentColor = GUI.contentColor;
		GUI.contentColor = new Color(0f, 0f, 0f, 0.5f);
		// Soft shadow at +2 in half-transparent black, then a black outline from four diagonal
		// copies at ±1, then the text in the caller's colour on top.
		GUI.Label(new Rect(_rect.xMin + 2, _rect.yMin + 2, _rect.width, _rect.height), _text, style);
		GUI.contentColor = new Color(0f, 0f, 0f, 1f);
		GUI.Label(new Rect(_rect.xMin + 1, _rect.yMin + 1, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin - 1, _rect.yMin - 1, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin + 1, _rect.yMin - 1, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin - 1, _rect.yMin + 1, _rect.width, _rect.height), _text, style);
		GUI.contentColor = _color;
		GUI.Label(_rect, _text, style);
		// Restores the caller's colour and matrix so later GUI calls are unaffected.
		GUI.contentColor = contentColor;
		if (_scale != 1f)
		{
			GUI.matrix = matrix;
		}
	}
	public static void ShadowTextSmall2(Rect _rect, string _text, Color _color)
	{
		globals.ShadowTextSmall2(_rect, _text, _color, eTextAlign.TA_LEFT);
	}
	/// <summary>
	/// Always localizes in the Chinese build, with no flag and no position shift. Default alignment
	/// is left; only right alignment uses the "_666" style.
	/// </summary>
	public static void ShadowTextSmall2(Rect _rect, string _text, Color _color, eTextAlign _align)
	{
		if (globals.s_chinese_version)
		{
			_text = TextsLibrary.LocalizeText(_text);
		}
		GUIStyle style = new GUIStyle((_align != eTextAlign.TA_LEFT) ? ((_align != eTextAlign.TA_CENTER) ? "text_small_2_right_666" : "text_small_2") : "text_small_2_left");
		Color contentColor = GUI.contentColor;
		GUI.contentColor = new Color(0f, 0f, 0f, 0.9f);
		GUI.Label(new Rect(_rect.xMin + 1, _rect.yMin + 1, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin - 1, _rect.yMin - 1, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin + 1, _rect.yMin - 1, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin - 1, _rect.yMin + 1, _rect.width, _rect.height), _text, style);
		GUI.contentColor = _color;
		GUI.Label(_rect, _text, style);
		GUI.contentColor = contentColor;
	}
	public static void ShadowText2(Rect _rect, string _text, Color _color)
	{
		globals.ShadowText2(_rect, _text, _color, eTextAlign.TA_LEFT);
	}
	public static void ShadowText2(Rect _rect, string _text, Color _color, eTextAlign _align)
	{
		if (globals.s_chinese_version)
		{
			_text = TextsLibrary.LocalizeText(_text);
		}
		// Same outline drawing as ShadowTextSmall2 with the larger "text_2" styles.
		GUIStyle style = new GUIStyle((_align != eTextAlign.TA_LEFT) ? ((_align != eTextAlign.TA_CENTER) ? "text_2_right_666" : "text_2") : "text_2_left");
		Color contentColor = GUI.contentColor;
		GUI.contentColor = new Color(0f, 0f, 0f, 0.9f);
		GUI.Label(new Rect(_rect.xMin + 1, _rect.yMin + 1, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin - 1, _rect.yMin - 1, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin + 1, _rect.yMin - 1, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin - 1, _rect.yMin + 1, _rect.width, _rect.height), _text, style);
		GUI.contentColor = _color;
		GUI.Label(_rect, _text, style);
		GUI.contentColor = contentColor;
	}
	public static void ShadowText(Rect _rect, string _text, Color _color)
	{
		globals.ShadowText(_rect, _text, _color, true);
	}
	/// <summary>
	/// Unlike ShadowTextSmall, the outline here is dark grey, and unlocalized text uses the
	/// "text_666" style.
	/// </summary>
	public static void ShadowText(Rect _rect, string _text, Color _color, bool _localized)
	{
		if (globals.s_chinese_version && _localized)
		{
			_text = TextsLibrary.LocalizeText(_text);
			if (_text.Length % 2 != 0)
			{
				_rect.x -= 16f;
			}
		}
		GUIStyle style = new GUIStyle((!_localized) ? "text_666" : "Label");
		Color contentColor = GUI.contentColor;
		GUI.contentColor = new Color(0.3f, 0.3f, 0.3f, 1f);
		GUI.Label(new Rect(_rect.xMin + 2, _rect.yMin + 2, _rect.width, _rect.height), _text, style);
		GUI.contentColor = new Color(0.3f, 0.3f, 0.3f, 1f);
		GUI.Label(new Rect(_rect.xMin + 1, _rect.yMin + 1, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin - 1, _rect.yMin - 1, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin + 1, _rect.yMin - 1, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin - 1, _rect.yMin + 1, _rect.width, _rect.height), _text, style);
		GUI.contentColor = _color;
		GUI.Label(_rect, _text, style);
		GUI.contentColor = contentColor;
	}
	/// <summary>
	/// Draws a faint warm glow ring at ±2 and a stronger one at ±1 before the text. Multiplying a
	/// Color by a float scales alpha as well, so alpha is 0.3·a³ and 0.6·a³: with a = 1 the rings
	/// are 0.3 and 0.6, and a fading text fades its glow faster.
	/// </summary>
	public static void EmbosedTextSmall(Rect _rect, string _text, Color _color, bool _localized)
	{
		if (globals.s_chinese_version && _localized)
		{
			_text = TextsLibrary.LocalizeText(_text);
			if (_text.Length % 2 != 0)
			{
				_rect.x -= 16f;
			}
		}
		GUIStyle style = new GUIStyle("text_small");
		Color contentColor = GUI.contentColor;
		GUI.contentColor = new Color(1f, 0.8f, 0.6f, 0.3f * _color.a * _color.a) * _color.a;
		GUI.Label(new Rect(_rect.xMin + 2, _rect.yMin + 2, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin - 2, _rect.yMin - 2, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin + 2, _rect.yMin - 2, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin - 2, _rect.yMin + 2, _rect.width, _rect.height), _text, style);
		GUI.contentColor = new Color(1f, 0.8f, 0.6f, 0.6f * _color.a * _color.a) * _color.a;
		GUI.Label(new Rect(_rect.xMin + 1, _rect.yMin + 1, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin - 1, _rect.yMin - 1, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin + 1, _rect.yMin - 1, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin - 1, _rect.yMin + 1, _rect.width, _rect.height), _text, style);
		GUI.contentColor = _color;
		GUI.Label(_rect, _text, style);
		GUI.contentColor = contentColor;
	}
	/// <summary>
	/// Same as EmbosedTextSmall but with the default "Label" style.
	/// </summary>
	public static void EmbosedText(Rect _rect, string _text, Color _color, bool _localized)
	{
		if (globals.s_chinese_version && _localized)
		{
			_text = TextsLibrary.LocalizeText(_text);
			if (_text.Length % 2 != 0)
			{
				_rect.x -= 16f;
			}
		}
		GUIStyle style = new GUIStyle("Label");
		Color contentColor = GUI.contentColor;
		GUI.contentColor = new Color(1f, 0.8f, 0.6f, 0.3f * _color.a * _color.a) * _color.a;
		GUI.Label(new Rect(_rect.xMin + 2, _rect.yMin + 2, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin - 2, _rect.yMin - 2, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin + 2, _rect.yMin - 2, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin - 2, _rect.yMin + 2, _rect.width, _rect.height), _text, style);
		GUI.contentColor = new Color(1f, 0.8f, 0.6f, 0.6f * _color.a * _color.a) * _color.a;
		GUI.Label(new Rect(_rect.xMin + 1, _rect.yMin + 1, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin - 1, _rect.yMin - 1, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin + 1, _rect.yMin - 1, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin - 1, _rect.yMin + 1, _rect.width, _rect.height), _text, style);
		GUI.contentColor = _color;
		GUI.Label(_rect, _text, style);
		GUI.contentColor = contentColor;
	}
	/// <summary>
	/// Always adds to the type's own slots. Types classed 0 or 1 also add to slot 28 or 27 and to
	/// total 29, plus the active weapon slot and, under time warp, weapon slot 6. Type 2 kills
	/// count only in their own slot.
	/// </summary>
	public static void StatsEnemyKilled(eEnemyType _enemy_type)
	{
		globals.s_stats_killed[(int)_enemy_type]++;
		globals.s_stats_overall_killed[(int)_enemy_type]++;
		if (globals.s_stats_enemy_type[(int)_enemy_type] == 1 || globals.s_stats_enemy_type[(int)_enemy_type] == 0)
		{
			if (globals.s_stats_enemy_type[(int)_enemy_type] == 1)
			{
				globals.s_stats_killed[27]++;
				globals.s_stats_overall_killed[27]++;
			}
			else
			{
				globals.s_stats_killed[28]++;
				globals.s_stats_overall_killed[28]++;
			}
			if ((PlayerSpecialWeapon.s_special_weapons_flags & PlayerSpecialWeapon.SW_FLAG_TIMEWARP) != 0)
			{
				globals.s_stats_killing_weapon[6]++;
				globals.s_stats_overall_killing_weapon[6]++;
			}
			globals.s_stats_killed[29]++;
			globals.s_stats_overall_killed[29]++;
			if (globals.s_weapon_type != eStatsWeaponType.SWT_NONE)
			{
				globals.s_stats_killing_weapon[(int)globals.s_weapon_type]++;
				globals.s_stats_overall_killing_weapon[(int)globals.s_weapon_type]++;
			}
		}
	}
	/// <summary>
	/// Integer percent of spawned enemies destroyed, clamped to 0..100: 7 of 9 gives 700 / 9 = 77.
	/// Returns 0 when nothing has spawned.
	/// </summary>
	public static int GetKillPercentage()
	{
		return (globals.s_spawned_enemies_count != 0) ? Mathf.Clamp(100 * globals.s_destroyed_enemies_count / globals.s_spawned_enemies_count, 0, 100) : 0;
	}
	public static void StatsEnemySpawned(eEnemyType _enemy_type)
	{
		globals.s_stats_spawned[(int)_enemy_type]++;
		if (globals.s_game_mode == (int)eGameMode.GM_SURVIVE)
		{
			globals.s_spawned_enemies_count++;
		}
	}
	/// <summary>
	/// Only slots 1..25 are persisted; the aggregate slots 27..29 are rebuilt by StatsRecalcEnemies
	/// after loading.
	/// </summary>
	public static void SaveStatsOverall()
	{
		for (int i = 1; i < 26; i++)
		{
			PlayerPrefs.SetInt("sta" + i, globals.s_stats_overall_killed[i]);
		}
		for (int i = 0; i < 7; i++)
		{
			PlayerPrefs.SetInt("stwa" + i, globals.s_stats_overall_killing_weapon[i]);
		}
	}
	public static void LoadStatsOverall()
	{
		for (int i = 1; i < 26; i++)
		{
			globals.s_stats_overall_killed[i] = PlayerPrefs.GetInt("sta" + i, 0);
		}
		for (int i = 0; i < 7; i++)
		{
			globals.s_stats_overall_killing_weapon[i] = PlayerPrefs.GetInt("stwa" + i, 0);
		}
		globals.StatsRecalcEnemies();
	}
	/// <summary>
	/// Keys carry the game-mode suffix so arcade and survival keep separate saves; the spawn count
	/// is saved only in survival, the only mode that counts it.
	/// </summary>
	public static void SaveStats()
	{
		for (int i = 1; i < 26; i++)
		{
			PlayerPrefs.SetInt("stk" + i + globals.GetGMSufix(), globals.s_stats_killed[i]);
			PlayerPrefs.SetInt("sts" + i + globals.GetGMSufix(), globals.s_stats_spawned[i]);
		}
		for (int i = 0; i < 7; i++)
		{
			PlayerPrefs.SetInt("stw" + i + globals.GetGMSufix(), globals.s_stats_killing_weapon[i]);
		}
		PlayerPrefs.SetInt("stdestr" + globals.GetGMSufix(), globals.s_destroyed_enemies_count);
		if (globals.s_game_mode == (int)eGameMode.GM_SURVIVE)
		{
			PlayerPrefs.SetInt("stspawn" + globals.GetGMSufix(), globals.s_spawned_enemies_count);
		}
		PlayerPrefs.SetInt("mission_score" + globals.GetGMSufix(), globals.s_mission_score);
	}
	/// <summary>
	/// Copies the stored bests into gui_victory_level before any are overwritten, so the victory
	/// screen can compare against the old values.
	/// </summary>
	public static void SaveHighScores()
	{
		gui_victory_level.s_last_highest_total_score = PlayerPrefs.GetInt(globals.GetTotalScoreID(), 0);
		gui_victory_level.s_last_highest_mission_score = globals.s_game_mode_save_data.score_high;
		gui_victory_level.s_last_highest_kill_percentage = globals.s_game_mode_save_data.kill_percentage_high;
		if (globals.s_mission_score > globals.s_game_mode_save_data.score_high)
		{
			globals.s_game_mode_save_data.score_high = globals.s_mission_score;
			PlayerPrefs.SetInt(globals.GetScoreID(globals.s_mission_ix), globals.s_mission_score);
			// A new mission best rebuilds the total by summing the saved best of every mission
			// 0..s_last_missions_ix for the current mode and difficulty, then reports it.
			int total_score = 0;
			for (int i = 0; i <= globals.s_last_missions_ix; i++)
			{
				total_score += PlayerPrefs.GetInt(globals.GetScoreID(i), 0);
			}
			PlayerPrefs.SetInt(globals.GetTotalScoreID(), total_score);
			Achievements.ReportScore(total_score);
		}
		// Separate all-time best of the player's running score under one key shared by all modes
		// and difficulties.
		if (player_controller.s_player_score > globals.s_total_highest_score)
		{
			globals.s_total_highest_score = player_controller.s_player_score;
			gui_main_menu.s_show_high_score_msg = true;
			PlayerPrefs.SetInt("total_highest_score", globals.s_total_highest_score);
		}
		int killPercentage = globals.GetKillPercentage();
		if (killPercentage > globals.s_game_mode_save_data.kill_percentage_high)
		{
			globals.s_game_mode_save_data.kill_percentage_high = killPercentage;
			PlayerPrefs.SetInt(globals.GetKillPercentageID(globals.s_mission_ix), killPercentage);
		}
	}
	public static string GetScoreID(int _mission_ix)
	{
		return globals.GetScoreID(_mission_ix, globals.s_game_mode, globals.s_difficulty);
	}
	/// <summary>
	/// Key is prefix + mode suffix + difficulty tier suffix + mission: mode 1, difficulty 4,
	/// mission 2 gives "mission_score_high_surv_medium2". The mode is clamped to 0..1; difficulty
	/// only goes through % 3.
	/// </summary>
	public static string GetScoreID(int _mission_ix, int _game_mode, int _difficulty)
	{
		return "mission_score_high" + globals.s_game_mode_sufix[Mathf.Clamp(_game_mode, 0, 1)] + globals.s_difficulty_suffix[_difficulty % 3] + _mission_ix;
	}
	public static string GetKillPercentageID(int _mission_ix)
	{
		return globals.GetKillPercentageID(_mission_ix, globals.s_game_mode, globals.s_difficulty);
	}
	public static string GetKillPercentageID(int _mission_ix, int _game_mode, int _difficulty)
	{
		return "mission_kill_percentage_high" + globals.s_game_mode_sufix[Mathf.Clamp(_game_mode, 0, 1)] + globals.s_difficulty_suffix[_difficulty % 3] + _mission_ix;
	}
	public static string GetTotalScoreID()
	{
		return globals.GetTotalScoreID(globals.s_game_mode, globals.s_difficulty);
	}
	/// <summary>
	/// Out-of-range modes are logged and then clamped. On iPhone the key gets the extra suffix from
	/// GetGameCenterSufix.
	/// </summary>
	public static string GetTotalScoreID(int _game_mode, int _difficulty)
	{
		if (_game_mode < 0 || _game_mode > 1)
		{
			MonoBehaviour.print("GetTotalScoreID - wrong _game_mode = " + _game_mode);
		}
		return "missions_total" + globals.s_game_mode_sufix[Mathf.Clamp(_game_mode, 0, 1)] + globals.s_difficulty_suffix[_difficulty % 3] + globals.GetGameCenterSufix();
	}
	public static int GetOnlineTotalScoreID()
	{
		return globals.GetOnlineTotalScoreID(globals.s_game_mode, globals.s_difficulty);
	}
	/// <summary>
	/// Packs mode and tier into 0..5 as mode * 3 + tier: mode 1, difficulty 5 gives 3 + 2 = 5.
	/// </summary>
	public static int GetOnlineTotalScoreID(int _game_mode, int _difficulty)
	{
		if (_game_mode < 0 || _game_mode > 1)
		{
			MonoBehaviour.print("GetOnlineTotalScoreID - wrong _game_mode = " + _game_mode);
		}
		return Mathf.Clamp(_game_mode, 0, 1) * 3 + _difficulty % 3;
	}
	public static string GetOnlineScoreLink()
	{
		return "http://www.scores.example/online_score/other/";
	}
	/// <summary>
	/// Empty except when PlatformUtils.IsIPhone is true, where demo and full builds get different
	/// suffixes.
	/// </summary>
	public static string GetGameCenterSufix()
	{
		if (!PlatformUtils.IsIPhone())
		{
			return string.Empty;
		}
		return (!globals.s_demo) ? "_aa" : "_aalite";
	}
	/// <summary>
	/// Counterpart of SaveStats for the current game mode; missing keys read as 0, and the
	/// aggregate slots are then rebuilt.
	/// </summary>
	public static void LoadStats()
	{
		for (int i = 1; i < 26; i++)
		{
			globals.s_stats_killed[i] = PlayerPrefs.GetInt("stk" + i + globals.GetGMSufix(), 0);
			globals.s_stats_spawned[i] = PlayerPrefs.GetInt("sts" + i + globals.GetGMSufix(), 0);
		}
		for (int i = 0; i < 7; i++)
		{
			globals.s_stats_killing_weapon[i] = PlayerPrefs.GetInt("stw" + i + globals.GetGMSufix(), 0);
		}
		globals.s_destroyed_enemies_count = PlayerPrefs.GetInt("stdestr" + globals.GetGMSufix(), 0);
		if (globals.s_game_mode == (int)eGameMode.GM_SURVIVE)
		{
			globals.s_spawned_enemies_count = PlayerPrefs.GetInt("stspawn" + globals.GetGMSufix(), 0);
		}
		globals.s_mission_score = PlayerPrefs.GetInt("mission_score" + globals.GetGMSufix(), 0);
		globals.StatsRecalcEnemies();
	}
	/// <summary>
	/// Reads the bests for the current mission, mode and difficulty, so those must be set before
	/// calling.
	/// </summary>
	public static void LoadHighScores()
	{
		globals.s_game_mode_save_data.score_high = PlayerPrefs.GetInt(globals.GetScoreID(globals.s_mission_ix), 0);
		globals.s_game_mode_save_data.kill_percentage_high = PlayerPrefs.GetInt(globals.GetKillPercentageID(globals.s_mission_ix), 0);
		globals.s_total_highest_score = PlayerPrefs.GetInt("total_highest_score", 0);
	}
	/// <summary>
	/// Rebuilds slots 27, 28 and 29 from per-type slots 0..25 by classification; types classed 2
	/// are left out, as in StatsEnemyKilled.
	/// </summary>
	public static void StatsRecalcEnemies()
	{
		globals.s_stats_overall_killed[27] = 0;
		globals.s_stats_overall_killed[28] = 0;
		globals.s_stats_killed[27] = 0;
		globals.s_stats_killed[28] = 0;
		for (int i = 0; i < 26; i++)
		{
			if (globals.s_stats_enemy_type[i] == 0)
			{
				globals.s_stats_killed[28] += globals.s_stats_killed[i];
				globals.s_stats_overall_killed[28] += globals.s_stats_overall_killed[i];
			}
			else if (globals.s_stats_enemy_type[i] == 1)
			{
				globals.s_stats_killed[27] += globals.s_stats_killed[i];
				globals.s_stats_overall_killed[27] += globals.s_stats_overall_killed[i];
			}
		}
		globals.s_stats_killed[29] = globals.s_stats_killed[27] + globals.s_stats_killed[28];
		globals.s_stats_overall_killed[29] = globals.s_stats_overall_killed[27] + globals.s_stats_overall_killed[28];
	}
	/// <summary>
	/// Deletes only the overall "sta"/"stwa" keys; per-mode stats and high scores are kept.
	/// </summary>
	public static void ClearStatistics()
	{
		for (int i = 1; i < 26; i++)
		{
			PlayerPrefs.DeleteKey("sta" + i);
		}
		for (int i = 0; i < 7; i++)
		{
			PlayerPrefs.DeleteKey("stwa" + i);
		}
	}
	/// <summary>
	/// No clamp here, unlike the key builders that take the mode as a parameter.
	/// </summary>
	public static string GetGMSufix()
	{
		return globals.s_game_mode_sufix[globals.s_game_mode];
	}
	public static bool IsArcade()
	{
		return globals.s_game_mode == (int)eGameMode.GM_ARCADE;
	}
	public static bool IsSurvival()
	{
		return globals.s_game_mode == (int)eGameMode.GM_SURVIVE;
	}
	/// <summary>
	/// Tier name plus "+N" for every 3 steps above it: difficulty 4 gives tier 1's text followed by
	/// "+1"; 0..2 get no suffix.
	/// </summary>
	public static string GetDifficultyText()
	{
		return gui_main_menu.s_difficulty_texts[globals.s_difficulty % 3] + ((globals.s_difficulty / 3 != 0) ? ("+" + (globals.s_difficulty / 3)) : string.Empty);
	}
	public static string GetMissionName()
	{
		return globals.GetMissionName(globals.s_mission_ix);
	}
	/// <summary>
	/// Throws if _mission_ix is outside 0..9, the range of s_mission_info_list.
	/// </summary>
	public static string GetMissionName(int _mission_ix)
	{
		return globals.s_mission_info_list[_mission_ix].mission_name + " - " + globals.s_mission_info_list[_mission_ix].mission_name_2;
	}
	public static void CheckSonyXperiaPlay()
	{
		globals.s_sony_xperia = false;
	}
	public static bool IsSonyXperiaPlay()
	{
		return false;
	}
}
