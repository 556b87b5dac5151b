/*
 * Runs the game's main menu as a Unity component drawn with immediate-mode OnGUI. Awake restores
 * saved progress, the local high-score table and per-mission scores from PlayerPrefs and builds
 * the mission list, then Start files every achievement under its mission. Each OnGUI call either
 * carries out a pending level load or draws the one screen chosen by m_menu_type, and screens
 * change only by assigning that field. Update runs the drag and coast scrolling for the list
 * screens, handles the cancel key, fades the background and starts the notification download.
 * Online scores are posted and fetched in WWW coroutines that fill m_online_score_data, and the
 * list screens share one set of m_list_* drag fields that each Init*View method resets.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class gui_main_menu : MonoBehaviour {
	public GUISkin				mySkin;
	public Texture				hole_texture;
	public GUITexture			debug_texture;
	/// <summary>
	/// Awake reads indexes 0 and 1 here only when s_android_part_2 is off; siberia_textures needs
	/// indexes 0 and 1, egypt_textures 0 and 1, and sea_textures 0 to 3.
	/// </summary>
	public Texture[]			green_textures;
	public Texture[]			siberia_textures;
	public Texture[]			egypt_textures;
	public Texture[]			sea_textures;
	/// <summary>
	/// Index 0 is the help title page and the first-run tutorial starts at index 1; in landscape
	/// the entries are swapped at runtime for variants loaded by name, and m_orig_help_textures
	/// keeps the assigned ones so portrait can restore them.
	/// </summary>
	public Texture[]			help_screen_textures;
	public AudioSource			button_sound;
	public Texture 				background_texture;
	public Texture 				star_texture;
	public Texture				achievement_locked_icon;
	public Texture 				mission_gradient_texture;
	public Texture 				game_center_icon;
	public Texture 				open_feint_icon;
	public Texture				online_score_icon;
	public Texture				portrait_texture;
	public Texture				landscape_texture;
	/// <summary>
	/// Tint for the striped odd rows in the score tables; the next field tints the background band
	/// behind the Survival column.
	/// </summary>
	public Color				color_score_row = new Color(1,1,1,1);
	public Color				color_score_column = new Color(1,1,1,1);
	public Texture 				notification_badge_icon;
	private gui_settings 		m_gui_settings;
	private FontSet				m_font_set;
	/// <summary>
	/// Only this field decides which screen OnGUI draws and which list Update scrolls; a cancel key
	/// press in Update always resets it to the main menu.
	/// </summary>
	private eMenuType			m_menu_type				= eMenuType.MENU_MAINMENU;
	/// <summary>
	/// -1 means no level is pending; any other value makes the next OnGUI call load that level, or
	/// show the tutorial first when m_menu_type is MENU_TUTORIAL.
	/// </summary>
	private int					m_load_level_ix 		= -1;
	/// <summary>
	/// Checkpoint level indexes read when Continue is pressed; -1 means that game mode has no saved
	/// checkpoint, and GUIContinue maps them back to mission indexes.
	/// </summary>
	private int					m_arcade_level_ix 		= -1;
	private int					m_survival_level_ix 	= -1;
	/// <summary>
	/// Built in Awake in a fixed order; the position in this array is the mission index used for
	/// score keys, achievements and s_mission_selected_ix.
	/// </summary>
	private MissionData[]		m_missions;
	private GUIMy				m_gui_keys_main;				
	private int					m_score_difficulty;
	private int					m_score_game_mode		= 0;
	/// <summary>
	/// Game mode loaded when Continue was pressed, used only to place the "Recently Played" label
	/// over the matching button.
	/// </summary>
	private int					m_last_played_game_mode	= 0;
	public static string[]		s_difficulty_texts = new string[] {
		"Easy",
		"Medium",
		"Hard",
	};
	/// <summary>
	/// Starts as a copy of the English texts and is overwritten in place in Awake when
	/// s_chinese_version is set; indexed by difficulty 0 to 2 like s_difficulty_texts.
	/// </summary>
	public static string[]		s_difficulty_texts_translated = new string[] {
		"Easy",
		"Medium",
		"Hard",
	};		
	public static string[]		s_game_mode_texts = new string[] {
		"Arcade",
		"Survival",
	};			
	/// <summary>
	/// Same in-place localization as the difficulty texts; index 0 is Arcade and 1 is Survival,
	/// matching how eGameMode is cast to int elsewhere.
	/// </summary>
	public static string[]		s_game_mode_texts_translated = new string[] {
		"Arcade",
		"Survival",
	};		
	public static string[]		s_score_mode_texts = new string[] {
		"Arcade",
		"Survival",
		"Arcade\nEndless",
	};
	public static string		s_player_name = "Player";
	public static string		s_player_name_online = string.Empty;
	/// <summary>
	/// Scroll offsets are static, so a list reopens at the same offset after a scene reload; they
	/// are measured in screen pixels and compared with GuiRect heights.
	/// </summary>
	private static Vector2		m_list_scroll_pos = Vector2.zero;
	private static Vector2		m_ach_list_scroll_pos = Vector2.zero;
	private static Vector2		m_score_list_scroll_pos = Vector2.zero;
	/// <summary>
	/// Fixed size of the local score table; GUIEnterScore adds one entry and removes one so the
	/// count stays at this value.
	/// </summary>
	private static int			s_max_score_cnt	= 10;
	/// <summary>
	/// The fourth tab, index 3, selects the local name and score table in GUIScore2; the
	/// three-entry array below hides it until a player name has been saved.
	/// </summary>
	public static string[]		s_score_types_texts_4 = new string[] {
		"Easy",
		"Medium",
		"Hard",
		"=Old=",
	};		
	public static string[]		s_score_types_texts_3 = new string[] {
		"Easy",
		"Medium",
		"Hard",
	};		
	public static string[]		s_score_endless_visibility_texts = new string[] {
		"Yes",
		"No",
	};	
	/// <summary>
	/// Current brightness of the menu background; Update moves it toward m_dest_fade_alpha, which
	/// is 1 on the main menu and 0.25 on every other screen.
	/// </summary>
	private float				m_fade_alpha = 1;
	private float				m_dest_fade_alpha = 1;
	private Texture				m_background_texture_blur;
	private Texture[]			m_orig_help_textures;
	private Texture				m_orig_background_texture;
	/// <summary>
	/// Local name and score table, created once per process by the null check in Awake and
	/// rewritten to PlayerPrefs after each new entry.
	/// </summary>
	[NonSerialized] private static ArrayList	s_score_data;
	/// <summary>
	/// Set outside this class; Awake reads it once to decide whether to open the score entry screen
	/// and then clears it.
	/// </summary>
	[NonSerialized] public static bool		s_game_over = false;
	[NonSerialized] public static int 		s_mission_selected_ix;
	/// <summary>
	/// Highest mission index the player may start; a value of s_last_missions_ix + 1 means Arcade
	/// is finished, which is what unlocks Survival on the mission select screen.
	/// </summary>
	[NonSerialized] public static int 		s_mission_unlocked_ix;
	[NonSerialized] public static bool		s_continue_enabled;
	[NonSerialized] public static bool		s_initialized = false;
	[NonSerialized] public static bool		s_show_high_score_msg = false;
	/// <summary>
	/// While true, OnGUI returns at once so nothing is drawn during an orientation change;
	/// OnOrientationChangedCR sets and clears it.
	/// </summary>
	[NonSerialized] public static bool		s_wait_for_orientation_change = false;
	[NonSerialized] private static bool		s_piracy_check_done = false;
	/// <summary>
	/// Raw text of the last read_score response, or the empty marker pair when the request failed.
	/// </summary>
	private string				online_score					= string.Empty;
	/// <summary>
	/// Link opened when the notification banner is clicked; it stays empty unless the link file
	/// passed the checks in NotificationLoadTextureCR.
	/// </summary>
	private string				m_notification_link				= string.Empty;
	private Texture				m_notification_texture;
	/// <summary>
	/// Drag state shared by the mission, achievement and online score lists; InitMissionSelect,
	/// InitAchievementsView and InitOnlineScoreView reset it so one list's drag cannot leak into
	/// the next.
	/// </summary>
	private int					m_list_prev_mouse_pos_y;
	private int					m_list_start_mouse_pos_y;
	private bool 				m_list_mouse_down				= false;
	private bool 				m_list_scrolling				= false;
	private bool 				m_list_wait_button_up			= false;
	/// <summary>
	/// Coasting speed in pixels per second; positive values move the list toward its top, because
	/// each update subtracts speed times delta time from the scroll offset.
	/// </summary>
	private float 				m_list_scroll_speed				= 0;
	private float				m_prev_shift_delta				= 0;
	private bool				m_list_was_axis_input			= false;
	/// <summary>
	/// Height of one mission card in the 320 by 480 GUI space; a mission's scroll offset is its
	/// index times this height converted with GuiRect.
	/// </summary>
	private int					s_mission_select_height			= 175;
	private float				m_start_mouse_pos_y				= -666;
	/// <summary>
	/// True while an AlignSelectedMission coroutine animates the list; drag input and the Start
	/// button are ignored until it finishes.
	/// </summary>
	private bool				m_moving						= false;
	/// <summary>
	/// Pointer position and selected mission at the moment a drag began, used on release to tell a
	/// short flick from a long drag.
	/// </summary>
	private float				m_mission_select_start_scroll_pos_y;
	private int					m_mission_ix_start_scroll;
	/// <summary>
	/// Selected tab in GUIScore2: 0 to 2 index the difficulty column of each mission's score array,
	/// and 3 shows the local table.
	/// </summary>
	private int					score_type						= 0;
	private ArrayList			m_online_score_data				= new ArrayList();
	/// <summary>
	/// Re-entrancy guard for LoadOnlineScore; while set, paging and tab changes do not start
	/// another load.
	/// </summary>
	private bool 				m_inside_loading_score			= false;
	/// <summary>
	/// Player's rank from the server or from a matching row in the list, zero-based; -1 means
	/// unknown.
	/// </summary>
	private int					m_online_score_my_pos			= -1;
	private int					m_online_score_my_score			= -1;
	private int					m_online_score_total_count		= -1;
	/// <summary>
	/// Row height in GUI units for the online list; rows requested per page are set by
	/// m_online_score_row_count.
	/// </summary>
	private float				m_online_score_row_height		= 14.5f;
	private int					m_online_score_row_count		= 20;
	/// <summary>
	/// Set after the first LoadOnlineScore has posted all totals, so later pages skip posting; a
	/// name change clears it so the new name is sent.
	/// </summary>
	private bool				m_score_posted					= false;
	private	int					m_help_screen_ix				= 0;
	/// <summary>
	/// Number of help-screen calls to ignore input for, so the click that opened the screen does
	/// not also advance it.
	/// </summary>
	private	int					m_help_screen_delay_frames_cnt	= 0;
	[NonSerialized] public static int 		s_online_score_diff = 0; // easy, medium, hard
	[NonSerialized] public static int 		s_online_score_game_mode = 0; // arcade, survival
	[NonSerialized] private static bool		s_inside_loading_notification_texture = false;
	/// <summary>
	/// Update starts the notification download once while this is true, then clears it.
	/// </summary>
	public static bool		s_notification_try_load_texture = true;
	public static string	s_push_notification_msg = string.Empty;
	
	public virtual void Awake() {
		// Marks that the menu has run its Awake at least once in this process.
		s_initialized = true;
		// Turning off GUI layout skips the Layout event pass; OnGUI sets it again on every call.
		useGUILayout = false;
		
		// A GUIMy component is added at runtime, and the menu's accept, cancel and key-handled
		// buttons go through it.
		m_gui_keys_main 	= (GUIMy) gameObject.AddComponent(typeof(GUIMy));
		m_menu_type 		= eMenuType.MENU_MAINMENU;
		m_load_level_ix		= -1;
		
		m_gui_settings = (gui_settings) GetComponent(typeof(gui_settings));
		
		PlatformUtils.SetWideGui(false);
		
		// FontSet and gui_settings must sit on the same GameObject; GetComponent returns null
		// otherwise and the calls that follow would fail.
		m_font_set = (FontSet) GetComponent(typeof(FontSet));
		m_font_set.SetGuiFonts(mySkin);
		if(PlatformUtils.IsStandalone()) 			Application.targetFrameRate = 60;
		DTV.SetPointerAsMouse(0);
		DTV.SetPointerTexture("pointing_finger", Vector2.zero);
		Time.timeScale = 1;
		// Continue is offered when either game mode has a checkpoint; LoadCheckpointLevelIndex is
		// compared with -1 as its no-checkpoint value.
		s_continue_enabled = globals.LoadCheckpointLevelIndex(eGameMode.GM_ARCADE) != -1 || globals.LoadCheckpointLevelIndex(eGameMode.GM_SURVIVE) != -1;
		// Restores the difficulty and game mode last chosen on the mission select screen, falling
		// back to difficulty 0 and Arcade on a first run.
		globals.s_difficulty = !PlayerPrefs.HasKey("MissionSelectDifficulty") ? 0 : PlayerPrefs.GetInt("MissionSelectDifficulty", 0);
		m_score_difficulty = globals.s_difficulty;
		globals.s_game_mode = !PlayerPrefs.HasKey("MissionSelectGameMode") ? (int) eGameMode.GM_ARCADE : PlayerPrefs.GetInt("MissionSelectGameMode", 0);
		m_score_game_mode = globals.s_game_mode;
		s_mission_unlocked_ix	= !PlayerPrefs.HasKey("MissionUnlockedIx") ? 0 : PlayerPrefs.GetInt("MissionUnlockedIx", 0);
		// With the all-missions flag set, the unlocked index is put one past the last mission,
		// which also counts as Arcade finished for Survival.
		if(globals.s_all_missions_unlocked) s_mission_unlocked_ix = globals.s_last_missions_ix + 1;
		// One-time migration for installs that have no VersionCode key yet; writing 2 makes it run
		// once. A player whose unlocked index equals s_last_mission_ix_ver_1_0 gets the next
		// mission unlocked as well.
		if(!globals.s_demo && !PlayerPrefs.HasKey("VersionCode")) {
			PlayerPrefs.SetInt("VersionCode", 2);
			if(s_mission_unlocked_ix == globals.s_last_mission_ix_ver_1_0) {
				++s_mission_unlocked_ix;
				PlayerPrefs.SetInt("MissionUnlockedIx", s_mission_unlocked_ix);
			}
			// Old arcade checkpoints are detected by a level index below 6, a saved difficulty of
			// 3 to 5 and no camera_pos_z key; level_ix is rewritten and the difficulty folded into
			// 0 to 2 by % 3, so 4 becomes 1.
			int save_diff = PlayerPrefs.GetInt("difficulty");
			if(globals.LoadCheckpointLevelIndex(eGameMode.GM_ARCADE) < 6 && save_diff >= 3 && save_diff <= 5 
				&& !PlayerPrefs.HasKey("camera_pos_z")) { // check old checkpoints
				PlayerPrefs.SetInt("level_ix", 16 + globals.s_first_mission_level_ix);
				PlayerPrefs.SetInt("difficulty", save_diff % 3);
			}	
		}
		// Fills the translated text arrays in place, so every screen that uses them needs no
		// further checks.
		if(globals.s_chinese_version) {
			for(int i = 0; i < s_difficulty_texts.Length; ++i)			s_difficulty_texts_translated[i] = TextsLibrary.LocalizeText(s_difficulty_texts[i]);
			for(int i = 0; i < s_game_mode_texts.Length; ++i)			s_game_mode_texts_translated[i] = TextsLibrary.LocalizeText(s_game_mode_texts[i]);
		}
		// Only the first Awake in the process reads the table; later visits keep the in-memory
		// table, which already holds scores entered since then.
		if(s_score_data == null) {
			s_score_data = new ArrayList();
			// Each of the ten slots is read from the ScoreName{i} and ScoreValue{i} keys; an empty
			// slot gets a placeholder name with a falling score, so slot 0 gets 10000 and slot 9
			// gets 1000.
			for(int i = 0; i < s_max_score_cnt; ++i) { 
				PlayerScoreData data = new PlayerScoreData();
				if(PlayerPrefs.HasKey("ScoreName" + i.ToString()) && PlayerPrefs.HasKey("ScoreValue" + i.ToString())) {
					data.player_name = PlayerPrefs.GetString("ScoreName" + i.ToString());
					data.score = PlayerPrefs.GetInt("ScoreValue" + i.ToString());
				} else {
					data.player_name = "AirAttack";
					data.score = (s_max_score_cnt - i) * 1000;
				}		
				s_score_data.Add(data);
			}
			// A saved player name means a score was entered before, which also shows the fourth,
			// local, score tab in GUIScore2.
			if(PlayerPrefs.HasKey("PlayerName")) {
				s_player_name = PlayerPrefs.GetString("PlayerName");
				globals.s_endless_score_table_visible = true;
			}
			if(PlayerPrefs.HasKey("PlayerNameOnline"))	s_player_name_online = PlayerPrefs.GetString("PlayerNameOnline");
		}
		// Each mission uses two consecutive level indexes, so missions get levels 6, 8, 10 and so
		// on; the first mission card always gets 6.
		int ix = 6;
		ArrayList arr = new ArrayList();
		MissionData data_arcade;
		// With s_android_part_2 set, the first three missions are left out, so m_missions holds
		// seven entries and m_missions[0] is the mission named by GetMissionName(3) on level 6.
		if(!globals.s_android_part_2) {
			data_arcade = new MissionData();
			data_arcade.mission_name	 	= globals.GetMissionName(0);
			data_arcade.mission_texture		= green_textures[0];
			data_arcade.object_name	 		= string.Empty;
			data_arcade.level_ix	 		= ix;
			arr.Add(data_arcade);		
			ix += 2;
			data_arcade = new MissionData();
			data_arcade.mission_name	 	= globals.GetMissionName(1);
			data_arcade.mission_texture		= green_textures[1];
			data_arcade.object_name	 		= string.Empty;
			data_arcade.level_ix	 		= ix;
			arr.Add(data_arcade);	
			ix += 2;											
			data_arcade = new MissionData();
			data_arcade.mission_name	 	= globals.GetMissionName(2);
			data_arcade.mission_texture		= siberia_textures[0];
			data_arcade.object_name	 		= string.Empty;
			data_arcade.level_ix	 		= ix;
			arr.Add(data_arcade);		
			ix += 2;
		}		
		data_arcade = new MissionData();
		data_arcade.mission_name	 		= globals.GetMissionName(3);
		data_arcade.mission_texture			= siberia_textures[1];
		data_arcade.object_name	 			= string.Empty;
		data_arcade.level_ix	 			= ix;
		arr.Add(data_arcade);		
		ix += 2;	
		data_arcade = new MissionData();
		data_arcade.mission_name	 		= globals.GetMissionName(4);
		data_arcade.mission_texture			= egypt_textures[0];
		data_arcade.object_name	 			= string.Empty;
		data_arcade.level_ix	 			= ix;
		arr.Add(data_arcade);		
		ix += 2;	
		data_arcade = new MissionData();
		data_arcade.mission_name	 		= globals.GetMissionName(5);
		data_arcade.mission_texture			= egypt_textures[1];
		data_arcade.object_name	 			= string.Empty;
		data_arcade.level_ix	 			= ix;
		arr.Add(data_arcade);		
		ix += 2;	
		data_arcade = new MissionData();
		data_arcade.mission_name	 		= globals.GetMissionName(6);
		data_arcade.mission_texture			= sea_textures[0];
		data_arcade.object_name	 			= string.Empty;
		data_arcade.level_ix	 			= ix;
		arr.Add(data_arcade);		
		ix += 2;
		data_arcade = new MissionData();
		data_arcade.mission_name	 		= globals.GetMissionName(7);
		data_arcade.mission_texture			= sea_textures[1];
		data_arcade.object_name	 			= string.Empty;
		data_arcade.level_ix	 			= ix;
		arr.Add(data_arcade);		
		ix += 2;
		data_arcade = new MissionData();
		data_arcade.mission_name	 		= globals.GetMissionName(8);
		data_arcade.mission_texture			= sea_textures[2];
		data_arcade.object_name	 			= string.Empty;
		data_arcade.level_ix	 			= ix;
		arr.Add(data_arcade);		
		ix += 2;
		data_arcade = new MissionData();
		data_arcade.mission_name	 		= globals.GetMissionName(9);
		data_arcade.mission_texture			= sea_textures[3];
		data_arcade.object_name	 			= string.Empty;
		data_arcade.level_ix	 			= ix;
		arr.Add(data_arcade);		
		ix += 2;
		// ToArray with the element type gives a typed MissionData array instead of object[].
		m_missions = (MissionData[]) arr.ToArray(typeof(MissionData));
		arr = null;				
		
		// Loads score and kill percentage for every mission, game mode (0 to 1) and difficulty (0
		// to 2), with 0 for missing keys; MissionData must provide arrays of at least [2,3].
		for(int i = 0; i < m_missions.Length; ++i) {
			for(int j = 0; j < 2; ++j) {
				for(int k = 0; k < 3; ++k) {
					// Scores are keyed by array position i, so with s_android_part_2 the keys
					// follow the shortened list rather than the mission names.
					m_missions[i].score[j,k] = PlayerPrefs.GetInt(globals.GetScoreID(i,j,k) , 0);
					m_missions[i].kill_percentage[j,k] = PlayerPrefs.GetInt(globals.GetKillPercentageID(i,j,k) , 0);
				}	
			}	
		}		
		// On first run, the best total is seeded from the first table entry not bearing the
		// placeholder name and then saved; if every entry is a placeholder nothing is saved, so
		// the check runs again next time.
		if(!PlayerPrefs.HasKey("total_highest_score"))	{
			for(int i = 0; i < s_score_data.Count; ++i) 	
				if((s_score_data[i] as PlayerScoreData).player_name != "AirAttack") {
					globals.s_total_highest_score = (s_score_data[i] as PlayerScoreData).score;
					PlayerPrefs.SetInt("total_highest_score", globals.s_total_highest_score);
					break;
				}
		} else 
			globals.s_total_highest_score = PlayerPrefs.GetInt("total_highest_score", 0);

		// Chooses whether to open score entry: in the s_chinese_version build a pending
		// s_show_high_score_msg decides it; otherwise, after game over with
		// s_endless_score_visible set, a score above any table entry does, so 1500 beats a lowest
		// entry of 1000. Both flags are cleared so this happens once.
		if(globals.s_chinese_version) {
			if(s_show_high_score_msg) {
				s_show_high_score_msg = false;
				m_menu_type = eMenuType.MENU_ENTER_SCORE;
			}
		} else {
			if(s_game_over && globals.s_endless_score_visible) {
				s_game_over = false;
				for(int i = 0; i < s_score_data.Count; ++i) 
					if(player_controller.s_player_score > (s_score_data[i] as PlayerScoreData).score) {
						m_menu_type			= eMenuType.MENU_ENTER_SCORE;
						break;
					}
			}
		}
		// Keeps the textures assigned in the Inspector so OnOrientationChangedCR can go back to
		// them after switching to portrait.
		m_orig_background_texture = background_texture;
		m_orig_help_textures = new Texture[help_screen_textures.Length];
		for(int i = 0; i < help_screen_textures.Length; ++i) m_orig_help_textures[i] = help_screen_textures[i];
		// In landscape or the s_chinese_version build, textures are replaced by ones loaded under
		// the same names; a failed load returns a null texture, which tests false, so the original
		// stays. Unused assets are unloaded afterwards.
		if(globals.s_chinese_version || PlatformUtils.IsLandscape()) {
			for(int i = 0; i < help_screen_textures.Length; ++i) {
				Texture tex = GUIMy.LoadGUITexture(help_screen_textures[i].name);
				if(tex) help_screen_textures[i] = tex;
			}	
			Texture tex2 = GUIMy.LoadGUITexture(background_texture.name);
			if(tex2) background_texture = tex2;
			if(PlatformUtils.IsStandalone()) m_background_texture_blur = GUIMy.LoadGUITexture("menu_clr_blur");
			Resources.UnloadUnusedAssets();
		}
		
		// Ad setup, achievement sign-in, cursor state and a cleared input state are all done last,
		// after the menu data is ready.
		AdsUtils.InitAds();
		Achievements.AuthenticateLocalPlayer();
		GUIMy.ShowCursor();
		GUIMy.HideSystemCursor();
		InputMy.ClearState();
	}
	
	public virtual void Start() {
		// Start runs after every Awake, so m_missions already exists. Each achievement goes into
		// its mission's row for its game mode at the next free column given by achievements_cnt;
		// achievements whose mission index is past the list, as in the shortened list, are
		// skipped.
		AchievementMy ach;
		for(int i = 0; i < Achievements.s_achievements.Length; ++i) {
			ach = Achievements.s_achievements[i];
			if(ach.mission_ix < m_missions.Length) {
				m_missions[ach.mission_ix].achievements[(int)(ach.game_mode),m_missions[ach.mission_ix].achievements_cnt[(int)(ach.game_mode)]] = ach;
				m_missions[ach.mission_ix].achievements_cnt[(int)(ach.game_mode)]++;
			}	
		}	
		// Sends any scores and achievements that were cached while a report could not be made.
		Achievements.ReportScoresCached();
		Achievements.ReportAchievementsCached();
	}		
	
	public virtual void OnGUI() {
		useGUILayout = false;
		GUI.skin = mySkin;

		// While an orientation change is pending, not even the cursor is drawn.
		if(s_wait_for_orientation_change) return;
		
		// A pending load is handled before any screen is drawn. In tutorial mode the help pages
		// are drawn over the background, and once GUIHelp switches to the main menu the next call
		// reaches the else branch and loads the level.
		if(m_load_level_ix != -1) {
			if(m_menu_type == eMenuType.MENU_TUTORIAL) {
				GUI.DrawTexture(PlatformUtils.GuiRectFull(), background_texture, ScaleMode.StretchToFill, false, 0);		
				// OnGUI runs once per GUI event, and each call starts a new GUIHelp coroutine,
				// which draws and checks input before its first yield; this is how the help page
				// gets drawn on every event.
				StartCoroutine(GUIHelp());		
				GUIMy.RenderCursor();
			} else {
				GameObject music = GameObject.Find("Music");
				if(music && music.audio) music.audio.Stop();
				// The pending level is loaded and the music object stopped; the second argument is
				// true for every level except the last two in the build.
				globals.LoadLevelMy(m_load_level_ix, m_load_level_ix < (Application.levelCount - 2));
			}
			return;
		}
		// The background is drawn on every screen except iPhone mission select. In landscape its
		// alpha is (fade - 0.25) / 0.75, so a fade of 1 is opaque and 0.25 is fully hidden; in
		// portrait the fade only darkens it.
		if(background_texture && !(PlatformUtils.IsIPhone() && m_menu_type == eMenuType.MENU_MISSION_SELECT)) {
			Color clr_bkg = GUI.color;
			if(PlatformUtils.IsLandscape()) {
				// On desktop in landscape, a blurred full-screen copy is drawn first at alpha 0.45
				// to fill the area outside the 854 by 480 picture.
				if(PlatformUtils.IsStandalone() && m_background_texture_blur) {
					GUI.color = new Color(m_fade_alpha, m_fade_alpha, m_fade_alpha, 0.45f);
					GUI.DrawTexture(PlatformUtils.GuiRectFull(), m_background_texture_blur, ScaleMode.StretchToFill, false);
				}
				GUI.color = new Color(m_fade_alpha, m_fade_alpha, m_fade_alpha, (m_fade_alpha - 0.25f) / (1 - .25f));
				GUI.DrawTexture(PlatformUtils.GuiRectWide(0, 0, 854, 480), background_texture, ScaleMode.StretchToFill, false);		
			} else {
				GUI.color = new Color(m_fade_alpha, m_fade_alpha, m_fade_alpha, 1);
				GUI.DrawTexture(PlatformUtils.GuiRectFull(), background_texture, ScaleMode.StretchToFill, false);		
			}
			// Restores the GUI color so the fade does not tint the screen drawn next.
			GUI.color = clr_bkg; 
		}
		// Exactly one screen method runs per call; the tutorial state has no case here because the
		// pending-load branch above handles it.
		switch(m_menu_type) {
			case eMenuType.MENU_CONTINUE:				GUIContinue();				break;
			case eMenuType.MENU_MAINMENU:				GUIMainMenu();				break;
			case eMenuType.MENU_MISSION_SELECT:			GUIMissionSelect2();		break;
			case eMenuType.MENU_SCORE:					GUIScore2();				break;
			case eMenuType.MENU_ACHIEVEMENTS:			GUIAchievements();			break;
			case eMenuType.MENU_SETTINGS:				m_gui_settings.GUIPlayerSettings();	break;
			case eMenuType.MENU_ENTER_SCORE:			GUIEnterScore();			break;
			case eMenuType.MENU_HELP:					StartCoroutine(GUIHelp());	break;
			case eMenuType.MENU_FULL_VERSION_INFO:		GUIFullVersionInfo();		break;
			case eMenuType.MENU_ONLINE_SCORE:			GUIOnlineScore();			break;
			case eMenuType.MENU_CHANGE_NAME_ONLINE:		GUIChangeNameOnline();		break;
			case eMenuType.MENU_DEBUG:					GUIDebug();					break;
			default:																	break;	
		}
		GUIMy.RenderCursor();	
	}
	
	public virtual void GUIMainMenu() {
		// Number of rows used to split the height: six base rows plus one each for the About or
		// Full Version button, the Exit button and the orientation toggle.
		int menu_items_cnt = 6;
		if(globals.s_demo || globals.s_credits_in_mainmenu) ++menu_items_cnt;
		if(!PlatformUtils.IsIPhoneOrIPad()) ++menu_items_cnt;
		if(PlatformUtils.IsPortraitLandscapeChangeEnabled()) ++menu_items_cnt;
		
		// Start height in portrait; in landscape it is fixed at 70 and wide GUI mapping is
		// switched on, which the end of this method switches off again so other screens are not
		// affected.
		float		y_pos = PlatformUtils.GetGuiInvYPos(!PlatformUtils.IsIPhone() ? 78 : 68);
		
		if(PlatformUtils.IsLandscape()) {
			y_pos = 70;
			PlatformUtils.SetWideGui(true);
		}
		
		float		gui_offset = y_pos;
		// Space per row: with y_pos 70 and 8 rows, (480 - 70 - 10) / 8 = 50, split into a 5-unit
		// margin and a 45-unit button.
		float		item_y_space = (480 - gui_offset - 10) / menu_items_cnt;
		float		item_y_margin = item_y_space * 0.1f;
		item_y_space *= 0.9f;
		int			item_width = 280;
		int			item_x_offset = 20;
		
		Rect r;
		
		// The debug build gets a button showing screen and GUI sizes that opens the debug screen.
		if(globals.s_debug) {
			r = PlatformUtils.GuiRect(0, 0, 320, 40);
			r.x = 0;
			r.y = 0;
			if(GUI.Button(r, "W:" + Screen.width + "  H:" + Screen.height + " GX:" + PlatformUtils.GetGuiMaxSizeX()))  {
				m_menu_type = eMenuType.MENU_DEBUG;
			}						
		}	

		if(!PlatformUtils.IsLandscape()) {
			GUI.DrawTexture(PlatformUtils.GuiRect(item_x_offset + 50, gui_offset, 15, 64), m_gui_settings.chain_texture);
			GUI.DrawTexture(PlatformUtils.GuiRect(item_x_offset + item_width - 50, gui_offset, 15, 64), m_gui_settings.chain_texture);
		}
		gui_offset += globals.s_demo ? 5 : 10;

		// Only the Continue button is greyed out when there is no checkpoint; GUI.enabled is
		// switched back on right after it.
		if(!s_continue_enabled) GUI.enabled = false;
		m_gui_keys_main.BeginKeys();
			GUI.DrawTexture(PlatformUtils.GuiRect(item_x_offset + 50, gui_offset + 32, 15, 64), m_gui_settings.chain_texture);
			GUI.DrawTexture(PlatformUtils.GuiRect(item_x_offset + item_width - 50, gui_offset + 32, 15, 64), m_gui_settings.chain_texture);
			// Continue restores the last played game mode and both checkpoint levels for
			// GUIContinue, and shows ads when they are enabled.
			if(m_gui_keys_main.Button(PlatformUtils.GuiRect(item_x_offset, gui_offset, item_width, item_y_space), "Continue")) {
				globals.s_game_mode = globals.LoadLastPlayedGameMode();
				m_last_played_game_mode	= globals.s_game_mode;
				m_arcade_level_ix = globals.LoadCheckpointLevelIndex(eGameMode.GM_ARCADE);
				m_survival_level_ix = globals.LoadCheckpointLevelIndex(eGameMode.GM_SURVIVE);
				m_menu_type = eMenuType.MENU_CONTINUE;
				if(globals.s_ads_enabled) {
					AdsUtils.ShowAds();
					AdsUtils.RequestFreshAd();
				}
			}
		if(!s_continue_enabled)	GUI.enabled = true;
		GUI.DrawTexture(PlatformUtils.GuiRect(item_x_offset + 20, gui_offset+ 0.25f * item_y_space, 16, 16), hole_texture);	
		gui_offset += item_y_space + item_y_margin;
			
		GUI.DrawTexture(PlatformUtils.GuiRect(item_x_offset + 50, gui_offset + 32, 15, 64), m_gui_settings.chain_texture);
		GUI.DrawTexture(PlatformUtils.GuiRect(item_x_offset + item_width - 50, gui_offset + 32, 15, 64), m_gui_settings.chain_texture);
			// New Game only changes the screen here; the check at the end of this method then
			// calls InitMissionSelect, which resets the list state and snaps to the selected
			// mission.
			if(m_gui_keys_main.Button(PlatformUtils.GuiRect(item_x_offset, gui_offset, item_width, item_y_space), "New Game")) {
				m_menu_type = eMenuType.MENU_MISSION_SELECT;
				if(globals.s_ads_enabled && PlatformUtils.GuiAdsOffset()) {
					AdsUtils.ShowAds();
					AdsUtils.RequestFreshAd();
				}
			}	
		GUI.DrawTexture(PlatformUtils.GuiRect(item_x_offset + item_width - 60, gui_offset + 0.4f * item_y_space, 16, 16), hole_texture);	
		gui_offset += item_y_space + item_y_margin;

			
		GUI.DrawTexture(PlatformUtils.GuiRect(item_x_offset + 50, gui_offset + 32, 15, 64), m_gui_settings.chain_texture);
		GUI.DrawTexture(PlatformUtils.GuiRect(item_x_offset + item_width - 50, gui_offset + 32, 15, 64), m_gui_settings.chain_texture);
			if(m_gui_keys_main.Button(PlatformUtils.GuiRect(item_x_offset, gui_offset, item_width, item_y_space), "High Scores")) {
				// Clearing the raw online text means the next online view starts without the
				// previous response.
				online_score = string.Empty;
				m_menu_type = eMenuType.MENU_SCORE;			
				if(globals.s_ads_enabled && PlatformUtils.GuiAdsOffset()) {
					AdsUtils.ShowAds();
					AdsUtils.RequestFreshAd();
				}
			}	
		GUI.DrawTexture(PlatformUtils.GuiRect(item_x_offset + item_width - 30, gui_offset + 0.6f * item_y_space, 16, 16), hole_texture);	
		gui_offset += item_y_space + item_y_margin;

		if(globals.s_use_achievements) {	
			GUI.DrawTexture(PlatformUtils.GuiRect(item_x_offset + 50, gui_offset + 32, 15, 64), m_gui_settings.chain_texture);
			GUI.DrawTexture(PlatformUtils.GuiRect(item_x_offset + item_width - 50, gui_offset + 32, 15, 64), m_gui_settings.chain_texture);
				// Resets the shared drag state before the achievement list takes input.
				if(m_gui_keys_main.Button(PlatformUtils.GuiRect(item_x_offset, gui_offset, item_width, item_y_space), "Achievements")) {
					InitAchievementsView();
					m_menu_type = eMenuType.MENU_ACHIEVEMENTS;
					if(globals.s_ads_enabled && PlatformUtils.GuiAdsOffset()) {
						AdsUtils.ShowAds();
						AdsUtils.RequestFreshAd();
					}
				}
			GUI.DrawTexture(PlatformUtils.GuiRect(item_x_offset + 30, gui_offset + 0.4f * item_y_space, 16, 16), hole_texture);	
			gui_offset += item_y_space + item_y_margin;
		}

		GUI.DrawTexture(PlatformUtils.GuiRect(item_x_offset + 50, gui_offset + 32, 15, 64), m_gui_settings.chain_texture);
		GUI.DrawTexture(PlatformUtils.GuiRect(item_x_offset + item_width - 50, gui_offset + 32, 15, 64), m_gui_settings.chain_texture);
			if(m_gui_keys_main.Button(PlatformUtils.GuiRect(item_x_offset, gui_offset, item_width, item_y_space), "Settings"))
				m_menu_type = eMenuType.MENU_SETTINGS;
		GUI.DrawTexture(PlatformUtils.GuiRect(item_x_offset + item_width - 40, gui_offset + 0.6f * item_y_space, 16, 16), hole_texture);	
		gui_offset += item_y_space + item_y_margin;

		// The orientation button is drawn only when switching is enabled and both icons are
		// assigned. It sets Screen.orientation, stores the choice in PlayerPrefs and starts
		// OnOrientationChangedCR, which blanks the GUI until the new layout is in place.
		if(PlatformUtils.IsPortraitLandscapeChangeEnabled() && portrait_texture && landscape_texture) {
			GUI.DrawTexture(PlatformUtils.GuiRect(item_x_offset + 50, gui_offset + 32, 15, 64), m_gui_settings.chain_texture);
			GUI.DrawTexture(PlatformUtils.GuiRect(item_x_offset + item_width - 50, gui_offset + 32, 15, 64), m_gui_settings.chain_texture);
				if(PlatformUtils.IsLandscape()) {
					if(m_gui_keys_main.Button(PlatformUtils.GuiRect(item_x_offset, gui_offset, item_width, item_y_space), new GUIContent("  Portrait", portrait_texture))) {
						Screen.orientation = ScreenOrientation.Portrait;
						PlayerPrefs.SetInt("xperia_screen_orientation", (int) ScreenOrientation.Portrait);
						StartCoroutine(OnOrientationChangedCR());
					}	
				} else {
					if(m_gui_keys_main.Button(PlatformUtils.GuiRect(item_x_offset, gui_offset, item_width, item_y_space), new GUIContent("  Landscape", landscape_texture))) {
						Screen.orientation = ScreenOrientation.Landscape;
						PlayerPrefs.SetInt("xperia_screen_orientation", 0);
						StartCoroutine(OnOrientationChangedCR());
					}	
				}
			gui_offset += item_y_space + item_y_margin;		
		}
		
		if(globals.s_demo || globals.s_credits_in_mainmenu || !PlatformUtils.IsIPhoneOrIPad()) {
			GUI.DrawTexture(PlatformUtils.GuiRect(item_x_offset + 50, gui_offset, 15, 64), m_gui_settings.chain_texture);
			GUI.DrawTexture(PlatformUtils.GuiRect(item_x_offset + item_width - 50, gui_offset, 15, 64), m_gui_settings.chain_texture);
		}
			// Help starts the help pages at index 0 with the input delay set.
			if(m_gui_keys_main.Button(PlatformUtils.GuiRect(item_x_offset, gui_offset, item_width, item_y_space), "Help")) {
				InitGUIHelp();
				m_menu_type = eMenuType.MENU_HELP;
			}
		GUI.DrawTexture(PlatformUtils.GuiRect(item_x_offset + item_width - 70, gui_offset + 0.25f * item_y_space, 16, 16), hole_texture);	
		GUI.DrawTexture(PlatformUtils.GuiRect(item_x_offset + 40, gui_offset + 0.6f * item_y_space, 16, 16), hole_texture);	
		gui_offset += item_y_space + item_y_margin;

		if(globals.s_demo || globals.s_credits_in_mainmenu) {
			if(!PlatformUtils.IsIPhoneOrIPad()) {
				GUI.DrawTexture(PlatformUtils.GuiRect(item_x_offset + 50, gui_offset, 15, 64), m_gui_settings.chain_texture);
				GUI.DrawTexture(PlatformUtils.GuiRect(item_x_offset + item_width - 50, gui_offset, 15, 64), m_gui_settings.chain_texture);
			}
				// Sets the last level in the build as the pending load and flags that it was
				// opened from the main menu.
				if(m_gui_keys_main.Button(PlatformUtils.GuiRect(item_x_offset, gui_offset, item_width, item_y_space), globals.s_credits_in_mainmenu ? "About" : "Full Version Info")) {
					m_load_level_ix = Application.levelCount - 1;
					gui_victory_finished_game_level.s_from_main_menu = true;
				}	
			GUI.DrawTexture(PlatformUtils.GuiRect(item_x_offset + item_width - 70, gui_offset + 0.6f * item_y_space, 16, 16), hole_texture);	
			gui_offset += item_y_space + item_y_margin;
		}
		
		// The Exit button is left out on iPhone and iPad.
		if(!PlatformUtils.IsIPhoneOrIPad()) {
				if(m_gui_keys_main.Button(PlatformUtils.GuiRect(item_x_offset, gui_offset, item_width, item_y_space), "Exit game")) Application.Quit();
			GUI.DrawTexture(PlatformUtils.GuiRect(item_x_offset + 60, gui_offset + 0.25f * item_y_space, 16, 16), hole_texture);	
			gui_offset += item_y_space + item_y_margin;
		}
		
		gui_offset += item_y_space + item_y_margin;
		m_gui_keys_main.EndKeys();
		
		// The banner is drawn only when the texture is more than 10 pixels on each side. Its width
		// is the screen width times the texture width over 768, capped at 1, so a 384-pixel
		// texture covers half the screen, and the height keeps the aspect ratio.
		if(m_notification_texture && m_notification_texture.height > 10 && m_notification_texture.width > 10) {
			float width = PlatformUtils.GetScreenWidth() * Mathf.Min(m_notification_texture.width / 768.0f, 1);
			float height = width * m_notification_texture.height / m_notification_texture.width;
			Rect r_notif = new Rect((PlatformUtils.GetScreenWidth() - width) * 0.5f, PlatformUtils.GetScreenHeight() - height, width, height);
			// Outside iPhone and iPad: in landscape the banner is 76 units high and centred across
			// 854 units; in portrait it stretches from the top of the screen down to the menu's
			// start height.
			if(!PlatformUtils.IsIPhoneOrIPad()) {
				if(PlatformUtils.IsLandscape()) {
					float ratio = 1.0f * m_notification_texture.width / m_notification_texture.height;
					r_notif = PlatformUtils.GuiRectWide((854 - ratio * 76) * 0.5f, 0, ratio * 76, 76);
				} else {
					r_notif = PlatformUtils.GuiRectFull();
					r_notif.height = PlatformUtils.GuiRect(0.0f, y_pos, 1, 1).y;
				}
			}
			GUI.DrawTexture(r_notif, m_notification_texture);
			// An invisible button over the banner; a click hides the banner, opens its link if one
			// was loaded and reports the click.
			if(GUI.Button(r_notif, " ", new GUIStyle("button_hidden_icon"))) {
				m_notification_texture = null;
				s_push_notification_msg = string.Empty;
				if(m_notification_link != string.Empty) 
					Application.OpenURL(m_notification_link);
				StartCoroutine(NotificationClickedCR());
			}
		}

		if(PlatformUtils.IsLandscape()) PlatformUtils.SetWideGui(false);
		
		// Runs after the buttons so the mission list is reset in the same call in which New Game
		// was pressed.
		if(m_menu_type == eMenuType.MENU_MISSION_SELECT)						InitMissionSelect();
	}
	
	/// <summary>
	/// Resets the shared drag state and snaps the list to the selected mission; the coroutine is
	/// started by name so that StopCoroutine with the same string can stop it.
	/// </summary>
	public virtual void InitMissionSelect() {
		m_list_mouse_down = false;
		m_list_scrolling = false;
		m_list_wait_button_up = false;
		m_list_scroll_speed = 0;
		m_prev_shift_delta = 0;
		m_list_was_axis_input = false;
		StartCoroutine("AlignSelectedMission3");
	}
	
	/// <summary>
	/// Same reset as InitMissionSelect without the snap, since the achievement list has no selected
	/// row.
	/// </summary>
	public virtual void InitAchievementsView() {
		m_list_mouse_down = false;
		m_list_scrolling = false;
		m_list_wait_button_up = false;
		m_list_scroll_speed = 0;
		m_prev_shift_delta = 0;
		m_list_was_axis_input = false;
	}

	/// <summary>
	/// Also called at the end of a clearing LoadOnlineScore, so a new list starts without leftover
	/// coasting.
	/// </summary>
	public virtual void InitOnlineScoreView() {
		m_list_mouse_down = false;
		m_list_scrolling = false;
		m_list_wait_button_up = false;
		m_list_scroll_speed = 0;
		m_prev_shift_delta = 0;
		m_list_was_axis_input = false;
	}

	
	/// <summary>
	/// Per-frame input for the mission list; OnGUI only draws from m_list_scroll_pos and
	/// s_mission_selected_ix.
	/// </summary>
	public virtual void UpdateMissionSelect3() {
		// While an align animation runs, all input is ignored until it finishes.
		if(m_moving) return;
		// Converts Unity's bottom-up mouse y into the top-down y used by GUI rectangles.
		int mouse_pos_y = (int) (PlatformUtils.GetScreenHeight() - Input.mousePosition.y);
		// Highest scroll offset: the last mission's row offset plus 50 units, converted to screen
		// pixels.
		int max_mouse_pos_y = (int) (PlatformUtils.GuiRect(0, 0, 0, globals.s_last_missions_ix * s_mission_select_height + 50).height);
		Rect r = PlatformUtils.GuiRect(0, 165, 325, 260);
		// Down arrow or wheel down selects the next mission and up selects the previous one, each
		// step animated by SetNextMission.
		if (!m_moving && (InputMy.GetDownKey() || Input.GetAxis("Mouse ScrollWheel") < 0)) SetNextMission (true);
		else if( !m_moving && (InputMy.GetUpKey() || Input.GetAxis("Mouse ScrollWheel") > 0)) SetNextMission (false);
		// A press counts only inside the list viewport r; if the list was still coasting, the
		// press just stops it and waits for release.
		if(Input.GetMouseButtonDown(0) && mouse_pos_y > r.y && mouse_pos_y < r.y + r.height) {
			if(m_moving) {
				m_moving = false;			
				StopCoroutine("AlignSelectedMission3");
				StopCoroutine("AlignSelectedMission");
			}
			if(m_list_scroll_speed != 0) m_list_wait_button_up = true;
			m_list_scroll_speed = 0;
			m_list_scrolling = false;
			m_list_mouse_down = true;
			m_list_prev_mouse_pos_y = mouse_pos_y;
			m_list_start_mouse_pos_y = mouse_pos_y;
			m_mission_select_start_scroll_pos_y = mouse_pos_y;
			m_mission_ix_start_scroll = s_mission_selected_ix;
		}
		if(m_moving) return;
		
		float timeDelta = Time.smoothDeltaTime;
		// Dragging is followed only off desktop, where the list is moved by finger; a move of more
		// than 5 pixels turns a press into a drag, and the speed is smoothed 20 % per frame toward
		// the pixels-per-second of the last move.
		if(m_list_mouse_down && !PlatformUtils.IsStandalone()) {
			if(!m_list_scrolling && Mathf.Abs(m_list_start_mouse_pos_y - mouse_pos_y) > 5) m_list_scrolling = true;
			if(m_list_scrolling) {
				int delta_pos_shift = mouse_pos_y - m_list_prev_mouse_pos_y;
				m_list_scroll_pos.y -= delta_pos_shift;
				m_list_prev_mouse_pos_y = mouse_pos_y;
				if(timeDelta != 0) m_list_scroll_speed = Mathf.Lerp(m_list_scroll_speed, (1.0f* delta_pos_shift / timeDelta), 0.2f);
			}
		}
		// After release the list coasts, losing timeDelta of its speed each frame, so 1000 px/s at
		// 0.02 s drops to 980; below 300 px/s it stops and snaps to the nearest mission.
		if(!m_list_mouse_down && m_list_scroll_speed != 0) {
			float shift_delta = m_list_scroll_speed * timeDelta;
			m_list_scroll_pos.y -= shift_delta;
			m_list_scroll_speed -= 1.0f * m_list_scroll_speed * timeDelta;
			if(Mathf.Abs(m_list_scroll_speed) < 300.0f && !m_moving) {
				StartCoroutine("AlignSelectedMission3");
				m_list_scroll_speed = 0;
			}	
		}
		// While dragging or coasting the selection follows the nearest row; a 260-pixel offset
		// with 175-pixel rows gives round(1.49) = 1.
		if(m_list_mouse_down || m_list_scroll_speed != 0) {
			float height = PlatformUtils.GuiRect(0, 0, 0, s_mission_select_height).height;
			s_mission_selected_ix = (int) Mathf.Clamp(Mathf.Round(1.0f * m_list_scroll_pos.y / height), 0, globals.s_last_missions_ix);
		}
		// Clamping to 0 and the maximum offset also stops any coasting at the ends.
		if(m_list_scroll_pos.y < 0) {
			m_list_scroll_pos.y = 0;
			m_list_scroll_speed = 0;
		}
		if(m_list_scroll_pos.y > max_mouse_pos_y) {
			m_list_scroll_pos.y = max_mouse_pos_y;
			m_list_scroll_speed = 0;
		}
		// On release, a drag of at least half the viewport height, or any release on desktop,
		// snaps unless the list is still coasting. A shorter fast flick over 300 px/s steps one
		// mission from where the drag began, moving forward when the finger moved up; a slow short
		// drag snaps back.
		if(Input.GetMouseButtonUp(0) && m_list_mouse_down) {
			float dist = Mathf.Abs(m_mission_select_start_scroll_pos_y - mouse_pos_y);
			if(dist >= r.height * 0.5f || PlatformUtils.IsStandalone()) {
				if(m_list_scroll_speed == 0)
					StartCoroutine("AlignSelectedMission3");
			} else {
				if(!m_moving) {
					if(Mathf.Abs(m_list_scroll_speed) > 300.0f) {
						s_mission_selected_ix = m_mission_ix_start_scroll;
						SetNextMission(mouse_pos_y < m_mission_select_start_scroll_pos_y);
					} else StartCoroutine("AlignSelectedMission3");
				}	
				m_list_scroll_speed = 0;
			}
			m_list_mouse_down = false;
			m_list_wait_button_up = false;
		}	
	}
	
	/// <summary>
	/// Steps the selection by one and clamps it to 0 to s_last_missions_ix, so a step past either
	/// end leaves it unchanged, then animates there.
	/// </summary>
	public virtual void SetNextMission(bool _next) {
		int mission_ix = s_mission_selected_ix;
		if(_next) {
			mission_ix++;
			if(mission_ix > globals.s_last_missions_ix) mission_ix = globals.s_last_missions_ix;
		} else {
			mission_ix--;
			if(mission_ix < 0) mission_ix = 0;
		}
		s_mission_selected_ix = mission_ix;
		StartCoroutine("AlignSelectedMission");
	}
	
	/// <summary>
	/// Picks the row nearest the current offset and animates to it for 0.5 s. SmoothStep runs from
	/// the target to a start point that keeps drifting with the decaying speed, and its parameter
	/// goes from 1 down to 0, so the list moves from near the current spot to the target. Within 1
	/// pixel no animation runs.
	/// </summary>
	public virtual IEnumerator AlignSelectedMission3() {
		m_moving = true;
		float start_local_pos_y = m_list_scroll_pos.y;
		float start_speed = m_list_scroll_speed;
		float move_timer = 0.5f;
		float inv_timer = 1.0f / move_timer;
		float real_height = PlatformUtils.GuiRect(0, 0, 0, s_mission_select_height).height; 
		s_mission_selected_ix = (int) Mathf.Clamp(Mathf.Round(1.0f * m_list_scroll_pos.y / real_height), 0, globals.s_last_missions_ix);
		float dest_pos_y = s_mission_selected_ix * real_height;
		if(Mathf.Abs(dest_pos_y -m_list_scroll_pos.y) > 1) while(move_timer > 0) {
			move_timer -= Time.deltaTime;
			start_local_pos_y -= start_speed * Time.deltaTime;
			start_speed -= start_speed * Time.deltaTime;	
			m_list_scroll_pos.y = Mathf.SmoothStep(dest_pos_y, start_local_pos_y, 
			inv_timer * move_timer);
			yield return null;
		}
		// The final position is set exactly, since the timed loop can stop short of the target.
		m_list_scroll_pos.y = dest_pos_y;
		m_moving = false;
	}	
	
	/// <summary>
	/// Same animation as AlignSelectedMission3, but the target is the s_mission_selected_ix already
	/// set by SetNextMission, and it always animates for the full 0.5 s.
	/// </summary>
	public virtual IEnumerator AlignSelectedMission() {
		m_moving = true;
		float start_local_pos_y = m_list_scroll_pos.y;
		float start_speed = m_list_scroll_speed;
		float move_timer = 0.5f;
		float inv_timer = 1.0f / move_timer;
		float real_height = PlatformUtils.GuiRect(0, 0, 0, s_mission_select_height).height; 
		float dest_pos_y = s_mission_selected_ix * real_height;
		while(move_timer > 0) {
			move_timer -= Time.deltaTime;
			start_local_pos_y -= start_speed * Time.deltaTime;
			start_speed -= start_speed * Time.deltaTime;	
			m_list_scroll_pos.y = Mathf.SmoothStep(dest_pos_y, start_local_pos_y, 
			inv_timer * move_timer);
			yield return null;
		}
		m_list_scroll_pos.y = dest_pos_y;
		m_start_mouse_pos_y = Input.mousePosition.y;
		m_moving = false;
	}
	/// <summary>
	/// Scrolling for the achievement list: the vertical axis sets a speed of one viewport height
	/// per second, and each wheel tick 40 times that; once axis input stops the list halts at once.
	/// </summary>
	public virtual void UpdateAchievementSelect() {
		int mouse_pos_y = (int) (PlatformUtils.GetScreenHeight() - Input.mousePosition.y);
		// Content height of (count + 1) rows of 60 units, matching the height GUIAchievements
		// gives its scroll view.
		int max_mouse_pos_y = (int) (PlatformUtils.GuiRect(0, 0, 0, (Achievements.s_achievements.Length + 1) * 60).height);
		Rect r = PlatformUtils.GuiRect(0, 30, 320, 400);
		float vertical = InputMy.GetVerticalAxisRaw();
		if(vertical != 0) {
			m_list_scrolling = true;
			m_list_scroll_speed = vertical * r.height;
			m_list_was_axis_input = true;
		} else if(Input.GetAxis("Mouse ScrollWheel") != 0) {
			int pixel_per_tick = 40;
			m_list_scrolling = true;
			m_list_scroll_speed = Input.GetAxis("Mouse ScrollWheel") * pixel_per_tick * r.height;
			m_list_was_axis_input = true;
		} else if(m_list_was_axis_input) {
			m_list_was_axis_input = false;
			m_list_scroll_speed = 0;
			m_list_scrolling = false;
		}
		// Any press stops coasting, but a drag starts only inside the viewport between y 30 and
		// 430.
		if(Input.GetMouseButtonDown(0)) {
			if(m_list_scroll_speed != 0) m_list_wait_button_up = true;
			m_list_scroll_speed = 0;
			m_list_scrolling = false;
			if(mouse_pos_y > r.y && mouse_pos_y < r.y + r.height) {
				m_list_mouse_down = true;
				m_list_prev_mouse_pos_y = mouse_pos_y;
				m_list_start_mouse_pos_y = mouse_pos_y;				
			}
		}		
		float timeDelta = Time.deltaTime;
		if(m_list_mouse_down && !PlatformUtils.IsStandalone()) {
			if(!m_list_scrolling && Mathf.Abs(m_list_start_mouse_pos_y - mouse_pos_y) > 5) m_list_scrolling = true;
			if(m_list_scrolling) {
				int delta_pos_shift = mouse_pos_y - m_list_prev_mouse_pos_y;
				m_ach_list_scroll_pos.y -= delta_pos_shift;
				m_list_prev_mouse_pos_y = mouse_pos_y;
				if(timeDelta != 0) m_list_scroll_speed = Mathf.Lerp(m_list_scroll_speed, (1.0f* delta_pos_shift / timeDelta), 0.2f);
			}
		}
		// Coasting loses timeDelta of its speed each frame and stops below 10 px/s; there is no
		// snap, unlike the mission list.
		if(!m_list_mouse_down && m_list_scroll_speed != 0) {
			float shift_delta = m_list_scroll_speed * timeDelta;
			m_ach_list_scroll_pos.y -= shift_delta;
			m_list_scroll_speed -= 1.0f * m_list_scroll_speed * timeDelta;
			if(Mathf.Abs(m_list_scroll_speed) < 10.0f) m_list_scroll_speed = 0;
		}
		if(m_ach_list_scroll_pos.y < 0) {
			m_ach_list_scroll_pos.y = 0;
			m_list_scroll_speed = 0;
		}
		// The offset is clamped to the content height minus the viewport, so the last row ends at
		// the bottom edge.
		if(m_ach_list_scroll_pos.y > max_mouse_pos_y - r.height) {
			m_ach_list_scroll_pos.y = max_mouse_pos_y - r.height;
			m_list_scroll_speed = 0;
		}
		if(Input.GetMouseButtonUp(0) && m_list_mouse_down) {
			m_list_mouse_down = false;
			m_list_wait_button_up = false;
		}		
	}
	
	/// <summary>
	/// Draws the mission select screen: mission cards in a scroll view, difficulty and game mode
	/// pickers above, and Start and Back below.
	/// </summary>
	public virtual void GUIMissionSelect2() {
		Color back_color = GUI.color;
		int help_box_size = 50 * (globals.s_last_missions_ix + 1) + 50;
		if(PlatformUtils.IsIPhone()) 	
			GUIMy.Rectangle(PlatformUtils.GuiRect(0, 160, 320, 270));
		else
			GUI.Box(PlatformUtils.GuiRect(0, 160, 320, 270), string.Empty, new GUIStyle("box_2"));
	
		MissionData md = null;
		Color col_cont_orig = GUI.contentColor;

		int help_font_size = 12;
		// Only the selected card and its two neighbours are drawn, which covers the visible part
		// of the 260-unit viewport.
		int mission_ix_min = Mathf.Clamp(s_mission_selected_ix - 1, 0, globals.s_last_missions_ix);
		int mission_ix_max = Mathf.Clamp(s_mission_selected_ix + 1, 0, globals.s_last_missions_ix);
		GUIStyle style_selected = new GUIStyle("button_selected");
		Vector2 temp_pos;
		bool temp_ev;
		// On desktop a real scroll view with a scrollbar is used. For a wheel event the position
		// is restored after the scroll view, so the view's own wheel handling does not move the
		// list; UpdateMissionSelect3 steps missions for the wheel instead.
		if(PlatformUtils.IsStandalone()) {
			temp_pos = m_list_scroll_pos;
			temp_ev = Event.current.type == EventType.ScrollWheel;
			if(temp_ev) m_list_scroll_pos.y -= 20 * Event.current.delta.y;
			m_list_scroll_pos = GUI.BeginScrollView(
				PlatformUtils.GuiRect(0, 165, 317, 260), 
				new Vector2(0, m_list_scroll_pos.y), 
				PlatformUtils.GuiRect(0, 0, 320, (globals.s_last_missions_ix + 1) * s_mission_select_height + 80)
			);
			if(temp_ev) m_list_scroll_pos = temp_pos;
		} else {
			// Off desktop the scrollbars are hidden and the returned position is ignored, because
			// UpdateMissionSelect3 drives m_list_scroll_pos.
			GUI.BeginScrollView(
				PlatformUtils.GuiRect(0, 165, 325, 260), 
				new Vector2(0, m_list_scroll_pos.y), 
				PlatformUtils.GuiRect(0, 0, 320, (globals.s_last_missions_ix + 1) * s_mission_select_height + 80),
				new GUIStyle("vertical_scrolbar_hidden"),
				new GUIStyle("vertical_scrolbar_hidden")
			);
		}	
		if(globals.s_chinese_version && PlatformUtils.IsLandscape()) {
			style_selected.contentOffset = new Vector2(style_selected.contentOffset.x, 4);
		}
		// Survival is chosen while Arcade is not finished, meaning the unlocked index has not gone
		// past the last mission; every card is then dimmed, its details hidden and Start disabled.
		bool need_unlock_normal_first = globals.s_game_mode == (int) eGameMode.GM_SURVIVE && s_mission_unlocked_ix <= globals.s_last_missions_ix; 
		for(int i = mission_ix_min; i <= mission_ix_max; ++i) {
			md = m_missions[i];
			if(md.mission_texture) {
				// A mission is locked when its index is above s_mission_unlocked_ix; it is drawn
				// at a quarter brightness.
				bool mission_locked = (i > s_mission_unlocked_ix);
				float alpha_channel = 1.0f;
				GUI.color = new Color(alpha_channel, alpha_channel, alpha_channel, 1);
				// The title bar sits under the picture at i * 175 + 177, so each card's position
				// comes only from its index.
				GUIMy.Box(PlatformUtils.GuiRect(1, i * s_mission_select_height + 40 + 140 - 3, 318, 36), md.mission_name, style_selected);	
				if(mission_locked || need_unlock_normal_first) GUI.color = new Color(0.25f, 0.25f, 0.25f, 1.00f);
				GUI.DrawTexture(PlatformUtils.GuiRect(4, i * s_mission_select_height + 40, 312, 145), md.mission_texture, ScaleMode.StretchToFill, false);	
				if(mission_locked || need_unlock_normal_first) GUI.color = new Color(alpha_channel, alpha_channel, alpha_channel, 1);
				GUIMy.Rectangle(PlatformUtils.GuiRect(4, i * s_mission_select_height + 40, 312, 145));
				// Best score and kill percentage for the selected game mode and difficulty, shown
				// only for unlocked missions.
				if(!need_unlock_normal_first && !mission_locked && !globals.s_chinese_version) globals.ShadowTextSmall2(PlatformUtils.GuiRect(10 + help_font_size + 5, i * s_mission_select_height + 44, 320 - help_font_size - 5, help_font_size), "Score: " + md.score[globals.s_game_mode,globals.s_difficulty] + "       Kill Percentage: " + md.kill_percentage[globals.s_game_mode,globals.s_difficulty] + "%", new Color(2, 2, 2, 2) * alpha_channel);
				if(globals.s_use_achievements) {
					if(!need_unlock_normal_first && !mission_locked) {	
						AchievementMy ach = null;
						int cnt = 1;
						int ach_ofs = -1;
						// Achievements of this mission and game mode, one per 12-unit line under
						// the score line; done ones get a lit star and text_2, open ones a dark
						// star and text_1.
						for(int j = 0; j < md.achievements_cnt[globals.s_game_mode]; ++j) {	
							ach = md.achievements[globals.s_game_mode,j];
							int y_pos_groud = i * s_mission_select_height + 44 + cnt * help_font_size;
							if(ach.done) {
								GUI.color = new Color(0, 0, 0, 1) * alpha_channel;
								GUI.DrawTexture(PlatformUtils.GuiRect(8, y_pos_groud - 2, help_font_size + 4, help_font_size + 4), star_texture);
								GUI.color = new Color(1, 1, 1, 1) * alpha_channel;
								GUI.DrawTexture(PlatformUtils.GuiRect(10, y_pos_groud, help_font_size, help_font_size), star_texture);
								globals.ShadowTextSmall2(PlatformUtils.GuiRect(10 + help_font_size + 5, y_pos_groud, 320 - help_font_size - 5, help_font_size), ach.text_2, new Color(1.5f, 0.9f, 0, 2) * alpha_channel);
								++ach_ofs;
							} else {
								GUI.color = new Color(0.3f, 0.3f, 0.3f, 0.75f) * alpha_channel;
								GUI.DrawTexture(PlatformUtils.GuiRect(8, y_pos_groud - 2, help_font_size + 4, help_font_size + 4), star_texture);
								GUI.color = new Color(alpha_channel, alpha_channel, alpha_channel, 1);
								globals.ShadowTextSmall2(PlatformUtils.GuiRect(10 + help_font_size + 5, y_pos_groud, 320 - help_font_size - 5, help_font_size), ach.text_1, new Color(2, 2, 2, 2) * alpha_channel);
							}	
							++cnt;
						}
					} else {
						// For locked cards, the lock icon replaces the list, with a hint when
						// Survival is waiting for Arcade to be finished.
						int y_pos_groud = i * s_mission_select_height + 44;
						if(need_unlock_normal_first)
							globals.ShadowTextSmall2(PlatformUtils.GuiRect(10, y_pos_groud, 300, help_font_size), "Complete all missions in Arcade mode to unlock", new Color(2, 2, 2, 2) * alpha_channel, eTextAlign.TA_CENTER);
						GUI.DrawTexture(PlatformUtils.GuiRect(96, i * s_mission_select_height + 40 + 6 + 8, 128, 128), achievement_locked_icon);
					}							
				}
				GUI.color = back_color;
			}
		}
		GUI.EndScrollView();
		if(globals.s_chinese_version && PlatformUtils.IsLandscape()) {
			style_selected.contentOffset = new Vector2(style_selected.contentOffset.x, 0);
		}
		// Start uses the selected mission, not whichever card happens to be visible.
		md = m_missions[s_mission_selected_ix];
		// Gradients fade the top and bottom edges of the list; the negative height draws the
		// gradient upside down at the bottom. On desktop they are 25 units narrower so the
		// scrollbar stays uncovered.
		if(PlatformUtils.IsStandalone()) {
			Rect r_temp = PlatformUtils.GuiRect(3, 163, 314, 43);
			r_temp.width -= 25;
			GUI.DrawTexture(r_temp, mission_gradient_texture);
			r_temp = PlatformUtils.GuiRect(3, 426, 314, -54);
			r_temp.width -= 25;
			GUI.DrawTexture(r_temp, mission_gradient_texture);
		} else {
			GUI.DrawTexture(PlatformUtils.GuiRect(3, 163, 314, 43), mission_gradient_texture);
			GUI.DrawTexture(PlatformUtils.GuiRect(3, 426, 314, -54), mission_gradient_texture);
		}

		// With Survival enabled, difficulty and game mode are two stacked rows; without it only
		// the difficulty row is shown, and it can also be changed with the arrow keys.
		if(globals.s_use_survival) {	
			GUI.Box(PlatformUtils.GuiRect(0, 0, 320, 80), string.Empty, new GUIStyle("box_2"));
			globals.ShadowTextSmall(PlatformUtils.GuiRect(0, 0, 320, 40), "Difficulty", new Color(2, 2, 2, 2), eTextAlign.TA_CENTER);
			globals.s_difficulty = GUI.SelectionGrid(PlatformUtils.GuiRect(0, 30, 320, 50), globals.s_difficulty, s_difficulty_texts_translated, 3, new GUIStyle("button_small"));		

			GUI.DrawTexture(PlatformUtils.GuiRect(117, 42, 16, 16), hole_texture);		
			GUI.DrawTexture(PlatformUtils.GuiRect(227, 50 + 8, 16, 16), hole_texture);		
			GUI.DrawTexture(PlatformUtils.GuiRect(295, 37 + 8, 16, 16), hole_texture);		

			GUI.Box(PlatformUtils.GuiRect(0, 80, 320, 80), string.Empty, new GUIStyle("box_2"));
			globals.ShadowTextSmall(PlatformUtils.GuiRect(0, 82, 320, 40), "Game Mode", new Color(2, 2, 2, 2), eTextAlign.TA_CENTER);
			if(GUI.Button(PlatformUtils.GuiRect(1, 110, 158, 50), (s_game_mode_texts_translated[0]), new GUIStyle(globals.s_game_mode != (int) eGameMode.GM_ARCADE ? "button_small" : "button_small_focused"))) globals.s_game_mode = (int) eGameMode.GM_ARCADE;
			// Until Arcade is finished the Survival button carries the lock icon but can still be
			// selected, which shows the dimmed cards and disables Start.
			if(s_mission_unlocked_ix <= globals.s_last_missions_ix) {
				if(GUI.Button(PlatformUtils.GuiRect(161, 110, 158, 50), new GUIContent(" " + s_game_mode_texts_translated[1], achievement_locked_icon), new GUIStyle(globals.s_game_mode != (int) eGameMode.GM_SURVIVE ? "button_small" : "button_small_focused"))) globals.s_game_mode = (int) eGameMode.GM_SURVIVE;
			} else 
				if(GUI.Button(PlatformUtils.GuiRect(161, 110, 158, 50), (s_game_mode_texts_translated[1]), new GUIStyle(globals.s_game_mode != (int) eGameMode.GM_SURVIVE ? "button_small" : "button_small_focused"))) globals.s_game_mode = (int) eGameMode.GM_SURVIVE;
		} else {
			GUI.Box(PlatformUtils.GuiRect(0, 80, 320, 80), string.Empty, new GUIStyle("box_2"));
			globals.ShadowTextSmall(PlatformUtils.GuiRect(0, 80, 320, 40), "Difficulty", new Color(2, 2, 2, 2), eTextAlign.TA_CENTER);
			GUIStyle style_select_grid_98_center = new GUIStyle("button_small");
			if(globals.s_chinese_version && PlatformUtils.IsLandscape()) {
				style_select_grid_98_center.contentOffset = new Vector2(style_select_grid_98_center.contentOffset.x, 4);
			}
			globals.s_difficulty = GUI.SelectionGrid(PlatformUtils.GuiRect(0, 110, 320, 50), globals.s_difficulty, s_difficulty_texts_translated, 3, style_select_grid_98_center);		
			if(globals.s_chinese_version && PlatformUtils.IsLandscape()) {
				style_select_grid_98_center.contentOffset = new Vector2(style_select_grid_98_center.contentOffset.x, 0);
			}
			// Arrow keys move the difficulty within 0 to 2.
			if(m_gui_keys_main.GetKeyDown(KeyCode.LeftArrow) && globals.s_difficulty > 0) 									globals.s_difficulty--;
			else if(m_gui_keys_main.GetKeyDown(KeyCode.RightArrow) && globals.s_difficulty < 2) 	globals.s_difficulty++;

			GUI.DrawTexture(PlatformUtils.GuiRect(117, 110+8+4, 16, 16), hole_texture);		
			GUI.DrawTexture(PlatformUtils.GuiRect(227, 128+8+2, 16, 16), hole_texture);		
			GUI.DrawTexture(PlatformUtils.GuiRect(295, 115+8+2, 16, 16), hole_texture);		
		}
		GUI.Box(PlatformUtils.GuiRect(0, 430, 320, 50), string.Empty, new GUIStyle("box_2"));
		// Start is disabled while the list moves, while the finger is down, while Survival is
		// locked or when the selected mission is locked.
		if(m_list_scroll_speed != 0 || m_moving || m_list_mouse_down || need_unlock_normal_first || s_mission_selected_ix > s_mission_unlocked_ix) GUI.enabled = false;
		// Start hides ads, sets the level to load, saves the chosen difficulty and mode for the
		// next Awake and clears that mode's checkpoint; InitTutorial may then place the first-run
		// tutorial before the load.
		if(m_gui_keys_main.ButtonAccept(PlatformUtils.GuiRect(170, 430, 140, 50), "Start")) {
			PlatformUtils.GuiAdsOffsetReset();
			AdsUtils.HideAds();
			m_load_level_ix = md.level_ix;
			PlayerPrefs.SetInt("MissionSelectDifficulty", globals.s_difficulty);
			PlayerPrefs.SetInt("MissionSelectGameMode", globals.s_game_mode);
			globals.ClearCheckpoint((eGameMode) globals.s_game_mode);
			InitTutorial();
		}	
		GUI.enabled = true;
		if(m_gui_keys_main.ButtonCancel(PlatformUtils.GuiRect(10, 430, 140, 50), "Back")) {
			PlatformUtils.GuiAdsOffsetReset();
			AdsUtils.HideAds();
			m_menu_type = eMenuType.MENU_MAINMENU;
		}	
	}
		
	/// <summary>
	/// Draws the Continue screen: a card for the mission of the selected mode's checkpoint, a game
	/// mode choice and Continue and Back buttons.
	/// </summary>
	public virtual void GUIContinue() {
		Color back_color = GUI.color;
		GUI.Box(PlatformUtils.GuiRect(0, 160, 320, 270), string.Empty, new GUIStyle("box_2"));
		GUI.Box(PlatformUtils.GuiRect(3, 162, 314, 265), " ");
		GUI.Box(PlatformUtils.GuiRect(3, 162, 314, 265), " ");
		Color col_cont_orig = GUI.contentColor;

		int help_font_size = 12;
		GUIStyle style_selected = new GUIStyle("button_selected");
		GUI.BeginScrollView(
			PlatformUtils.GuiRect(0, 165, 325, 260), 
			new Vector2(0, 0), 
			PlatformUtils.GuiRect(0, 0, 320, s_mission_select_height + 80)
		);
		if(globals.s_chinese_version && PlatformUtils.IsLandscape()) {
			style_selected.contentOffset = new Vector2(style_selected.contentOffset.x, 4);
		}
		int show_mission_ix = -1;
		// Turns a checkpoint level into a mission index with (level - first level) / 2; with a
		// first level of 6, checkpoint level 11 gives mission 2, so both levels of a mission map
		// to it.
		if(globals.s_game_mode == (int) eGameMode.GM_ARCADE && m_arcade_level_ix != -1)	show_mission_ix = (m_arcade_level_ix - globals.s_first_mission_level_ix) / 2;
		if(globals.s_game_mode == (int) eGameMode.GM_SURVIVE && m_survival_level_ix != -1)	show_mission_ix = (m_survival_level_ix - globals.s_first_mission_level_ix) / 2;
		// Null when the selected mode has no checkpoint; then no card is drawn and Continue does
		// nothing.
		MissionData mission_data_local = show_mission_ix != -1 ? m_missions[show_mission_ix] : null;
		int zero_index = 0;
		if(mission_data_local != null && mission_data_local.mission_texture) {
			float alpha_channel = 1.0f;
			GUI.color = new Color(alpha_channel, alpha_channel, alpha_channel, 1);
			GUI.contentColor = GUI.color;
			GUIMy.Box(PlatformUtils.GuiRect(1, zero_index * s_mission_select_height + 40 + 140 - 3, 318, 36), mission_data_local.mission_name, style_selected);	
			GUI.contentColor = col_cont_orig;
			GUI.DrawTexture(PlatformUtils.GuiRect(4, zero_index * s_mission_select_height + 40, 312, 145), mission_data_local.mission_texture, ScaleMode.StretchToFill, false);	
			GUI.Box(PlatformUtils.GuiRect(4, zero_index * s_mission_select_height + 40, 312, 145), string.Empty, new GUIStyle("box_2_empty"));
			if(!globals.s_chinese_version) globals.ShadowTextSmall2(PlatformUtils.GuiRect(10 + help_font_size + 5, zero_index * s_mission_select_height + 44, 320 - help_font_size - 5, help_font_size), 
				"Score: " + mission_data_local.score[globals.s_game_mode,globals.s_difficulty] + "       Kill Percentage: " + mission_data_local.kill_percentage[globals.s_game_mode,globals.s_difficulty] + "%", 
				new Color(2, 2, 2, 2) * alpha_channel
			);

			if(globals.s_use_achievements) {

					AchievementMy ach = null;
					int cnt = 1;
					int high_cnt = -1;
					// Scans every achievement and keeps those for this mission and mode, rather
					// than reading the mission's achievement table.
					for(int j = 0; j < Achievements.s_achievements.Length; ++j) {	
						ach = Achievements.s_achievements[j];
						if(ach.mission_ix == show_mission_ix && (int) ach.game_mode == globals.s_game_mode) {
							int y_pos_groud = zero_index * s_mission_select_height + 44 + cnt * help_font_size;
							if(ach.done) {
								GUI.color = new Color(0, 0, 0, 1) * alpha_channel;
								GUI.DrawTexture(PlatformUtils.GuiRect(8, y_pos_groud - 2, help_font_size + 4, help_font_size + 4), star_texture);
								GUI.color = new Color(1, 1, 1, 1) * alpha_channel;
								GUI.DrawTexture(PlatformUtils.GuiRect(10, y_pos_groud, help_font_size, help_font_size), star_texture);
								globals.ShadowTextSmall2(PlatformUtils.GuiRect(10 + help_font_size + 5, y_pos_groud, 320 - help_font_size - 5, help_font_size), ach.text_2, new Color(1.5f, 0.9f, 0, 2) * alpha_channel);
								++high_cnt;
							} else {
								GUI.color = new Color(0.3f, 0.3f, 0.3f, 0.75f) * alpha_channel;
								GUI.DrawTexture(PlatformUtils.GuiRect(8, y_pos_groud - 2, help_font_size + 4, help_font_size + 4), star_texture);
								GUI.color = new Color(alpha_channel, alpha_channel, alpha_channel, 1);
								globals.ShadowTextSmall2(PlatformUtils.GuiRect(10 + help_font_size + 5, y_pos_groud, 320 - help_font_size - 5, help_font_size), ach.text_1, new Color(2, 2, 2, 2) * alpha_channel);
							}	
							++cnt;
						}	
					}
			} else {
				int y_pos_groud = zero_index * s_mission_select_height + 44 + 1 * help_font_size;
				globals.ShadowTextSmall2(PlatformUtils.GuiRect(10 + help_font_size + 5, y_pos_groud, 320 - help_font_size - 5, help_font_size), "Complete mission in Arcade mode to unlock", new Color(2, 2, 2, 2) * alpha_channel);
				GUI.DrawTexture(PlatformUtils.GuiRectNS(96, zero_index * s_mission_select_height + 40 + 8, 128, 128), achievement_locked_icon);
			}							
			GUI.color = back_color;
		}
		GUI.EndScrollView();
		if(globals.s_chinese_version && PlatformUtils.IsLandscape()) {
			style_selected.contentOffset = new Vector2(style_selected.contentOffset.x, 0);
		}
		GUI.DrawTexture(PlatformUtils.GuiRect(3, 163, 314, 43), mission_gradient_texture);
		GUI.DrawTexture(PlatformUtils.GuiRect(3, 426, 314, -54), mission_gradient_texture);
	
		if(globals.s_use_survival) {	
			GUI.Box(PlatformUtils.GuiRect(0, 50, 320, 110), string.Empty, new GUIStyle("box_2"));
			globals.ShadowTextSmall(PlatformUtils.GuiRect(0, 57, 320, 30), "Saved Game Slot", new Color(2, 2, 2, 2), eTextAlign.TA_CENTER);
			// "Recently Played" is placed under the button of the mode loaded when Continue was
			// pressed.
			globals.ShadowTextSmall(PlatformUtils.GuiRect(m_last_played_game_mode != (int) eGameMode.GM_ARCADE ? 161 : 1, 132, 158, 30), "Recently Played", new Color(0.84f, 0.616f, 0.226f, 1), eTextAlign.TA_CENTER);
			if(GUIMy.Button(PlatformUtils.GuiRect(1, 90, 158, 50), s_game_mode_texts[0], "button_small", globals.s_game_mode == (int) eGameMode.GM_ARCADE)) globals.s_game_mode = (int) eGameMode.GM_ARCADE;
			// Survival is disabled without a Survival checkpoint; Arcade stays selectable even
			// without one, in which case the card is empty.
			if(m_survival_level_ix == -1) GUI.enabled = false;
			if(GUIMy.Button(PlatformUtils.GuiRect(161, 90, 158, 50), s_game_mode_texts[1], "button_small", globals.s_game_mode == (int) eGameMode.GM_SURVIVE)) globals.s_game_mode = (int) eGameMode.GM_SURVIVE;
			GUI.enabled = true;
		}		
		GUI.Box(PlatformUtils.GuiRect(0, 430, 320, 50), string.Empty, new GUIStyle("box_2"));
		// When that global device flag is set, the Continue button is 20 units wider and Back 20
		// units narrower.
		float xperia_x_shift = globals.s_sony_xperia ? 20 : 0;
		// The button is always drawn, but a press acts only with a mission to show. It marks the
		// checkpoint for loading and restores the difficulty saved under the mode-specific key
		// suffix.
		if(m_gui_keys_main.ButtonAccept(PlatformUtils.GuiRect(163 - xperia_x_shift, 430, 152 + xperia_x_shift, 50), "Continue") && mission_data_local != null) {
			m_load_level_ix = mission_data_local.level_ix;
			globals.s_load_check_point 	= true;
			globals.s_difficulty = PlayerPrefs.GetInt("difficulty" + globals.GetGMSufix(), 0);
			InitTutorial();
		}	
		if(m_gui_keys_main.ButtonCancel(PlatformUtils.GuiRect(5, 430, 152 - xperia_x_shift, 50), "Back")) {
			AdsUtils.HideAds();
			m_menu_type = eMenuType.MENU_MAINMENU;
		}	
	}
	
	/// <summary>
	/// Local high-score screen: a per-mission best-score table for each difficulty, or the local
	/// name and score table on the fourth tab.
	/// </summary>
	public virtual void GUIScore2() {
		GUI.Box(PlatformUtils.GuiRect(0, 0, 320, 480), string.Empty, new GUIStyle("box_2_dark"));
		GUI.Box(PlatformUtils.GuiRect(2, 2, 316, 67), string.Empty, new GUIStyle("box_2"));
		globals.ShadowTextSmall(PlatformUtils.GuiRect(50, 7, 220, 20), "High Scores", new Color(2, 2, 2, 1));
		int i;
		Color temp_col;
		temp_col = GUI.color;
		// The fourth tab, the local table, is offered only once a player name has been saved.
		if(globals.s_endless_score_table_visible) 
			score_type = GUI.SelectionGrid(PlatformUtils.GuiRect(0, 25, 320, 40), score_type, s_score_types_texts_4, 4, new GUIStyle("button_small"));
		else
			score_type = GUI.SelectionGrid(PlatformUtils.GuiRect(0, 25, 320, 40), score_type, s_score_types_texts_3, 3, new GUIStyle("button_small"));
		MissionData md = null;
		GUI.color = new Color(2, 2, 2, 1);
		if(score_type == 3) {
			// The local table lists s_score_data in its stored order, one row per 27 units.
			for(i = 0; i < s_score_data.Count; ++i) {
				GUI.Label(PlatformUtils.GuiRect(10, 90 + i * 27, 30, 25), (i+1) + ".", new GUIStyle("text_small_right_666"));
				GUI.Label(PlatformUtils.GuiRect(50, 90 + i * 27, 200, 25), (s_score_data[i] as PlayerScoreData).player_name, new GUIStyle("text_small_left"));
				GUI.Label(PlatformUtils.GuiRect(230, 90 + i * 27, 80, 25), (s_score_data[i] as PlayerScoreData).score.ToString(), new GUIStyle("text_small_right_666"));
			}
		} else {
			GUI.color = color_score_column;
			GUI.DrawTexture(PlatformUtils.GuiRect(250, 88, 65, 340), m_gui_settings.white_texture);
			int score_sum = 0, kp_sum = 0;
			GUI.color = new Color(1.2f, 0.8f, 0.4f, 1);
			GUI.Label(PlatformUtils.GuiRect(180, 85, 60, 20), "Arcade", new GUIStyle("text_2_right_666"));
			GUI.Label(PlatformUtils.GuiRect(250, 85, 65, 20), "Survival", new GUIStyle("text_2"));
			GUI.color = new Color(2, 2, 2, 1);
			GUI.Label(PlatformUtils.GuiRect(195, 65, 120, 20), "Score", new GUIStyle("text_2"));
			GUI.color = new Color(1, 0.3f, 0.0f, 1);
			GUI.Label(PlatformUtils.GuiRect(195, 75, 120, 20), "Kill Percentage", new GUIStyle("text_small_2"));
			GUI.color = new Color(2, 2, 2, 1);
			// One row per mission, 30 units apart from y 100, with odd rows striped; the first
			// total adds the Arcade score column and the second adds the Survival score column.
			for(i = 0; i < m_missions.Length; ++i) {
				md = m_missions[i];
				Debug.Log("s_last_missions_ix: " + globals.s_last_missions_ix + " i: " + i);
				if(i % 2 != 0) {
					GUI.color = color_score_row;
					GUI.DrawTexture(PlatformUtils.GuiRect(5, 100 + i * 30, 310, 30), m_gui_settings.white_texture);
					GUI.color = new Color(2, 2, 2, 1);
				}	
				GUI.Label(PlatformUtils.GuiRect(10, 100 + i * 30, 200, 30), md.mission_name, new GUIStyle("text_2_left"));
				GUI.Label(PlatformUtils.GuiRect(190, 100 + i * 30, 50, 20), md.score[(int)eGameMode.GM_ARCADE,score_type].ToString(), new GUIStyle("text_2_right_666"));
				GUI.Label(PlatformUtils.GuiRect(260, 100 + i * 30, 50, 20), md.score[(int)eGameMode.GM_SURVIVE,score_type].ToString(), new GUIStyle("text_2_right_666"));
				GUI.color = new Color(1, 0.3f, 0.0f, 1);
				GUI.Label(PlatformUtils.GuiRect(190, 110 + i * 30, 50, 20), md.kill_percentage[0,score_type].ToString() + "%", new GUIStyle("text_small_2_right_666"));
				GUI.Label(PlatformUtils.GuiRect(260, 110 + i * 30, 50, 20), md.kill_percentage[1,score_type].ToString() + "%", new GUIStyle("text_small_2_right_666"));
				GUI.color = new Color(2, 2, 2, 1);
				score_sum += md.score[(int)eGameMode.GM_ARCADE,score_type];
				kp_sum += md.score[(int)eGameMode.GM_SURVIVE,score_type];
			}	
			GUI.Box(PlatformUtils.GuiRect(5, 400, 310, 30), string.Empty, new GUIStyle("box_2_empty"));
			GUI.color = new Color(1.2f, 0.8f, 0.4f, 1);
			GUI.Label(PlatformUtils.GuiRect(10, 405, 200, 20), "Total", new GUIStyle("text_2_left"));
			GUI.Label(PlatformUtils.GuiRect(170, 405, 70, 20), score_sum.ToString(), new GUIStyle("text_2_right_666"));
			GUI.Label(PlatformUtils.GuiRect(240, 405, 70, 20), kp_sum.ToString(), new GUIStyle("text_2_right_666"));
		}
		GUI.color = temp_col;
		if(m_gui_keys_main.ButtonCancel(PlatformUtils.GuiRect(5, 435, 140, 40), "Back", "button_small")) {
			m_menu_type = eMenuType.MENU_MAINMENU;
			PlatformUtils.GuiAdsOffsetReset();
			AdsUtils.HideAds();
		}	

		// Online opens the name screen first when there is no online name yet, seeding it with the
		// local name; otherwise it starts a fresh load and shows the online list. The accept key
		// acts as this button too.
		if(PlatformUtils.IsOnlineScoreEnabled()) {
			GUI.enabled = true;
			if(GUI.Button(PlatformUtils.GuiRect(155, 435, 160, 40), new GUIContent(" Online", online_score_icon), new GUIStyle("button_small")) || m_gui_keys_main.GetAcceptKeyDown()) {
				if(s_player_name_online == string.Empty) {
					s_player_name_online = s_player_name;
					m_menu_type = eMenuType.MENU_CHANGE_NAME_ONLINE;
				} else {
					StartCoroutine(LoadOnlineScore(true));
					m_menu_type = eMenuType.MENU_ONLINE_SCORE;
				}	
			}
			GUI.enabled = true;
		}	
	}
	
	/// <summary>
	/// Scrolling for the online list works like the achievement list, with axis speed doubled and
	/// no wheel handling.
	/// </summary>
	public virtual void UpdateOnlineScoreSelect() {
		int mouse_pos_y = (int) (PlatformUtils.GetScreenHeight() - Input.mousePosition.y);
		int max_mouse_pos_y = (int) (PlatformUtils.GuiRect(0, 0, 0, (m_online_score_data.Count + 1) * m_online_score_row_height).height);
		Rect r = PlatformUtils.GuiRect(0, 102, 320, 300);
		float vertical = InputMy.GetVerticalAxisRaw();
		if(vertical != 0) {
			m_list_scrolling = true;
			m_list_scroll_speed = vertical * r.height * 2;
			m_list_was_axis_input = true;
		} else if(m_list_was_axis_input) {
			m_list_was_axis_input = false;
			m_list_scroll_speed = 0;
			m_list_scrolling = false;
		}
		
		if(Input.GetMouseButtonDown(0)) {
			if(m_list_scroll_speed != 0) m_list_wait_button_up = true;
			m_list_scroll_speed = 0;
			m_list_scrolling = false;
			if(mouse_pos_y > r.y && mouse_pos_y < r.y + r.height) {
				m_list_mouse_down = true;
				m_list_prev_mouse_pos_y = mouse_pos_y;
				m_list_start_mouse_pos_y = mouse_pos_y;				
			}
		}	

		float timeDelta = Time.deltaTime;
		if(m_list_mouse_down && !PlatformUtils.IsStandalone()) {
			if(!m_list_scrolling && Mathf.Abs(m_list_start_mouse_pos_y - mouse_pos_y) > 5) m_list_scrolling = true;
			if(m_list_scrolling) {
				int delta_pos_shift = mouse_pos_y - m_list_prev_mouse_pos_y;
				m_score_list_scroll_pos.y -= delta_pos_shift;
				m_list_prev_mouse_pos_y = mouse_pos_y;
				if(timeDelta != 0) m_list_scroll_speed = Mathf.Lerp(m_list_scroll_speed, (1.0f* delta_pos_shift / timeDelta), 0.2f);
			}
		}
		if(!m_list_mouse_down && m_list_scroll_speed != 0) {
			float shift_delta = m_list_scroll_speed * timeDelta;
			m_score_list_scroll_pos.y -= shift_delta;
			m_list_scroll_speed -= 1.0f * m_list_scroll_speed * timeDelta;
			if(Mathf.Abs(m_list_scroll_speed) < 10.0f) m_list_scroll_speed = 0;
		}
		if(m_score_list_scroll_pos.y < 0) {
			m_score_list_scroll_pos.y = 0;
			m_list_scroll_speed = 0;
		}
		// Reaching the bottom asks for the next page, unless a load is already running;
		// LoadOnlineScore decides whether more rows exist.
		if(m_score_list_scroll_pos.y > max_mouse_pos_y - r.height) {
			if(!m_inside_loading_score) StartCoroutine(LoadOnlineScore(false));
			m_score_list_scroll_pos.y = max_mouse_pos_y - r.height;
			m_list_scroll_speed = 0;
		}
		if(Input.GetMouseButtonUp(0) && m_list_mouse_down) {
			m_list_mouse_down = false;
			m_list_wait_button_up = false;
		}		
	}
	
	/// <summary>
	/// Loads one page of online totals; with _clear the list and the rank data are reset first and
	/// the player's rank and the total player count are also fetched.
	/// </summary>
	public virtual IEnumerator LoadOnlineScore(bool _clear) {
		// Only one load runs at a time; a second call ends at once.
		if(m_inside_loading_score) yield break;
		// Paging stops at 200 rows or when every row on the server is held.
		if(!_clear) if(m_online_score_data.Count >= 200 || m_online_score_data.Count == m_online_score_total_count) yield break;
		if(_clear) {
			m_online_score_my_pos = -1;
			m_online_score_my_score = -1;
			m_online_score_total_count = -1;
			m_online_score_data.Clear();
		}
		m_inside_loading_score = true;
		// The first load of this menu instance posts all local totals first, so the lists include
		// the player's current scores.
		if(!m_score_posted) {
			yield return StartCoroutine(PostOnlineAllPlayerScores());
			m_score_posted = true;
		}			
		// Requests m_online_score_row_count rows starting at the number already held, so each page
		// appends after the last.
		string www_request = globals.GetOnlineScoreLink() + "read_score.php?score_id=" + 
			globals.GetOnlineTotalScoreID(s_online_score_game_mode, s_online_score_diff) + "&" +
			"from=" + (m_online_score_data.Count)	+ "&" +
			"count=" + m_online_score_row_count;
		WWW www_score = new WWW(www_request);
		yield return www_score;
		if(www_score.error == null) {
			online_score = www_score.text;
		} else {
			// On failure the text becomes an empty marker pair, so parsing finds markers but no
			// rows and the list stays as it was.
			online_score = "_score_begin__score_end_";
		}	
		int score_begin_ix = online_score.IndexOf("_score_begin_");
		int score_end_ix = online_score.IndexOf("_score_end_");
		int i;
		if(score_begin_ix != -1 && score_end_ix != -1) {
			// 13 is the length of "_score_begin_". The text between the markers alternates name
			// and score separated by '?', so "A?500?B?420" gives two rows; an odd last field is
			// dropped and a row whose score is not a number is skipped.
			string score_substr = online_score.Substring(score_begin_ix + 13, score_end_ix - score_begin_ix - 13);
			ArrayList score_splited_arrlist = new ArrayList();
			string[] score_splited_array = score_substr.Split(new char[] {'?'});
			score_splited_arrlist.AddRange(score_splited_array);
			int length = score_splited_arrlist.Count;
			length -= (length % 2);
			for(i = 0; i < length; i += 2) {
				if(score_splited_arrlist.Count > i + 1) {
					PlayerScoreData score_data = new PlayerScoreData();
					score_data.player_name = score_splited_arrlist[i].ToString();
					score_data.score = 0;
					if(int.TryParse(score_splited_arrlist[i + 1].ToString(), out score_data.score)) 
						m_online_score_data.Add(score_data);
				}
			}
		}

		// On a fresh load, the stored total for the chosen mode and difficulty is the player's
		// score; the server returns its rank and the total player count. TryParse writes 0 when
		// the response is not a number.
		if(_clear) {
			m_online_score_my_score = PlayerPrefs.GetInt(globals.GetTotalScoreID(s_online_score_game_mode, s_online_score_diff), 0);
			string device_id = "1";
			www_request = globals.GetOnlineScoreLink() + "get_pos.php?score_id=" + 
				globals.GetOnlineTotalScoreID(s_online_score_game_mode, s_online_score_diff) + "&" +
				"score=" + m_online_score_my_score + "&" +
				"player_name=" + "Jamie"
			;
			WWW www_position = new WWW(www_request);
			yield return www_position;
			if(www_position.error == null) {
				int.TryParse(www_position.text, out m_online_score_my_pos);
			}	
			www_request = globals.GetOnlineScoreLink() + "get_count.php?score_id=" + 
				globals.GetOnlineTotalScoreID(s_online_score_game_mode, s_online_score_diff)
			;
			WWW www_count = new WWW(www_request);
			yield return www_count;
			if(www_count.error == null) {
				int.TryParse(www_count.text, out m_online_score_total_count);
			}	
		}			
		// A loaded row with the player's online name and score overrides the rank with its list
		// index.
		i = 0;
		while(i < m_online_score_data.Count) {
			PlayerScoreData score_data = m_online_score_data[i] as PlayerScoreData;
			if(score_data.player_name == s_player_name_online && score_data.score == m_online_score_my_score) {
				m_online_score_my_pos = i;
				break;
			}
			i++;
		}		
		m_inside_loading_score = false;
		// A fresh list starts at rest.
		if(_clear) InitOnlineScoreView();
	}
	
	/// <summary>
	/// Draws the online table: difficulty and mode tabs that reload on change, the visible rows, a
	/// paging hint, the player's own pinned row and a percentile line.
	/// </summary>
	public virtual void GUIOnlineScore() {
		GUI.Box(PlatformUtils.GuiRect(0, 0, 320, 480), string.Empty, new GUIStyle("box_2_dark"));
		GUI.Box(PlatformUtils.GuiRect(2, 2, 316, 100), string.Empty, new GUIStyle("box_2"));
		GUIMy.Rectangle(PlatformUtils.GuiRect(0, 100, 320, 306));
		globals.ShadowTextSmall(PlatformUtils.GuiRect(50, 7, 220, 20), "Online High Scores", new Color(2, 2, 2, 1));
		Color temp_col = GUI.color;
		
		// This local score_type is separate from the field; tabs change only while no load runs,
		// so each load matches the tab shown.
		int score_type = GUI.SelectionGrid(PlatformUtils.GuiRect(0, 25, 320, 40), s_online_score_diff, s_score_types_texts_3, 3, new GUIStyle("button_small"));
		if(s_online_score_diff != score_type && !m_inside_loading_score) {
			s_online_score_diff = score_type;
			StartCoroutine(LoadOnlineScore(true));
		}
		int game_mode = GUI.SelectionGrid(PlatformUtils.GuiRect(0, 62, 320, 40), s_online_score_game_mode, s_game_mode_texts_translated, 2, new GUIStyle("button_small"));
		if(s_online_score_game_mode != game_mode && !m_inside_loading_score) {
			s_online_score_game_mode = game_mode;
			StartCoroutine(LoadOnlineScore(true));
		}

		if(m_gui_keys_main.ButtonCancel(PlatformUtils.GuiRect(5, 435, 140, 40), "Back", "button_small")) m_menu_type = eMenuType.MENU_SCORE;
		GUI.enabled = !m_inside_loading_score;
		if(GUI.Button(PlatformUtils.GuiRect(155, 435, 160, 40), "Change name", new GUIStyle("button_small"))) m_menu_type = eMenuType.MENU_CHANGE_NAME_ONLINE;
		GUI.enabled = true;
		if(m_online_score_data.Count != 0) {
			int time_line_height = (int) ((m_online_score_data.Count + 1) * m_online_score_row_height);
			// First visible row from the scroll offset divided by the row height in pixels; rows
			// from one before it to 21 after it are drawn.
			int time_line_pos_start = (int) (m_score_list_scroll_pos.y / (PlatformUtils.GuiRect(0, 0, 0, m_online_score_row_height).height));
			GUI.color = new Color(2, 2, 2, 1);
			// On desktop the scroll view content is fixed at 200 rows, the paging limit; off
			// desktop it matches the loaded rows and the offset comes from
			// UpdateOnlineScoreSelect.
			if(PlatformUtils.IsStandalone())
				m_score_list_scroll_pos = GUI.BeginScrollView(PlatformUtils.GuiRect(0, 102, 317, 300), m_score_list_scroll_pos, PlatformUtils.GuiRect(0, 0, 305, m_online_score_row_height * 200));
			else
				GUI.BeginScrollView(PlatformUtils.GuiRect(0, 102, 320, 300), m_score_list_scroll_pos, PlatformUtils.GuiRect(0, 0, 310, time_line_height), new GUIStyle("vertical_scrolbar_hidden"), new GUIStyle("vertical_scrolbar_hidden"));
			int pos_ix_min = Mathf.Clamp(time_line_pos_start - 1, 0, m_online_score_data.Count - 1);
			int pos_ix_max = Mathf.Clamp(time_line_pos_start + m_online_score_row_count + 1, 0, m_online_score_data.Count - 1);
			int x_score_shift = !PlatformUtils.IsStandalone() ? 0 : 15; // less width size
			for(int i = pos_ix_min; i <= pos_ix_max; ++i) {
				// The player's own row is highlighted in orange and other odd rows are striped.
				if(i == m_online_score_my_pos) 
					GUIMy.BoxColored(PlatformUtils.GuiRect(5, i * m_online_score_row_height + 2, 310, m_online_score_row_height), new Color(1, 0.5f, 0.1f, 0.35f));
				else if(i % 2 != 0) 
					GUIMy.BoxColored(PlatformUtils.GuiRect(5, i * m_online_score_row_height + 2, 310, m_online_score_row_height), color_score_row);
				PlayerScoreData data = m_online_score_data[i] as PlayerScoreData;				
				GUI.Label(PlatformUtils.GuiRect(5, i * m_online_score_row_height + 2, 70, m_online_score_row_height), (i + 1) + ".", new GUIStyle("text_2"));
				GUI.Label(PlatformUtils.GuiRect(75, i * m_online_score_row_height + 2, 155 - x_score_shift, m_online_score_row_height), data.player_name, new GUIStyle("text_2_left_no_word_wrap"));
				GUI.Label(PlatformUtils.GuiRect(230 - x_score_shift, i * m_online_score_row_height + 2, 80, m_online_score_row_height), data.score.ToString(), new GUIStyle("text_2_right_666"));
			}
			GUI.EndScrollView();
			// The "vvv" hint appears off desktop when the last loaded row is visible, at least one
			// page is held and more rows can still be fetched.
			if(!PlatformUtils.IsStandalone() && !m_inside_loading_score && pos_ix_max == m_online_score_data.Count - 1 && m_online_score_data.Count >= m_online_score_row_count&& m_online_score_data.Count < 200 && m_online_score_data.Count != m_online_score_total_count) {
				GUIMy.BoxColored(PlatformUtils.GuiRect(100, 406 - m_online_score_row_height, 120, m_online_score_row_height), new Color(0.5f, 1, 0, 0.25f));
				GUI.Label(PlatformUtils.GuiRect(100, 406 - m_online_score_row_height, 120, m_online_score_row_height), "vvv", new GUIStyle("text_2"));
			}	
			// The player's rank is pinned under the list when known and the score is positive. The
			// percentile is (rank + 1) / total * 100, so rank index 9 of 400 gives 2.5 and "Top 5
			// %"; the 0.01 slack keeps exact boundaries in the better band.
			if(m_online_score_my_pos != -1 && m_online_score_my_score > 0) {
				GUIMy.BoxColored(PlatformUtils.GuiRect(5, 406, 310, m_online_score_row_height), new Color(1, 0.5f, 0.1f, 0.35f));
				GUI.Label(PlatformUtils.GuiRect(5, 406, 70, m_online_score_row_height), (m_online_score_my_pos + 1) + ".", new GUIStyle("text_2"));
				GUI.Label(PlatformUtils.GuiRect(75, 406, 155, m_online_score_row_height), s_player_name_online, new GUIStyle("text_2_left_no_word_wrap"));
				GUI.Label(PlatformUtils.GuiRect(230, 406, 80, m_online_score_row_height), m_online_score_my_score.ToString(), new GUIStyle("text_2_right_666"));
				if(m_online_score_total_count > 0) {
					GUIMy.BoxColored(PlatformUtils.GuiRect(5, 406 + m_online_score_row_height, 310, m_online_score_row_height), new Color(1, 0.2f, 0.2f, 0.35f));
					float procent = 100.0f * (m_online_score_my_pos + 1) / m_online_score_total_count;
					string my_pos_str = "Bottom 5 %";
					if(procent < 5.01f)			my_pos_str = "Top 5 %";
					else if(procent < 10.01f)	my_pos_str = "Top 10 %";
					else if(procent < 25.01f)	my_pos_str = "Top 25 %";
					else if(procent < 50.01f)	my_pos_str = "Top 50 %";
					else if(procent < 75.01f)	my_pos_str = "Bottom 50 %";
					else if(procent < 90.01f)	my_pos_str = "Bottom 25 %";
					else if(procent < 95.01f)	my_pos_str = "Bottom 10 %";
					GUI.Label(PlatformUtils.GuiRect(0, 406 + m_online_score_row_height, 320, m_online_score_row_height), 
					"All players: " + m_online_score_total_count + 
					"    Me: " + my_pos_str, 
					new GUIStyle("text_2"));
				}	
			} else {
				if(m_online_score_total_count > 0) {
					GUIMy.BoxColored(PlatformUtils.GuiRect(5, 406 + m_online_score_row_height, 310, m_online_score_row_height), new Color(1, 0.2f, 0.2f, 0.35f));
					GUI.Label(PlatformUtils.GuiRect(0, 406 + m_online_score_row_height, 320, m_online_score_row_height), 
					"All players: " + m_online_score_total_count + 
					"    Me: not ranked", 
					new GUIStyle("text_2"));
				}	
			}
		} else if(!m_inside_loading_score) {
			GUIMy.BoxColored(PlatformUtils.GuiRect(5, 406 - m_online_score_row_height, 310, m_online_score_row_height), new Color(0.5f, 1, 0, 0.25f));
			GUI.Label(PlatformUtils.GuiRect(5, 406 - m_online_score_row_height, 300, m_online_score_row_height), "Problem with Connection...", new GUIStyle("text_2"));			
		}
		if(m_inside_loading_score) {
			GUIMy.BoxColored(PlatformUtils.GuiRect(100, 406 - m_online_score_row_height, 120, m_online_score_row_height), new Color(0.5f, 1, 0, 0.25f));
			GUI.Label(PlatformUtils.GuiRect(100, 406 - m_online_score_row_height, 120, m_online_score_row_height), "Loading...", new GUIStyle("text_2"));
		}
		GUI.color = temp_col;
	}
	
	/// <summary>
	/// Edits the online name, at most 16 characters; OK is disabled while the field is empty.
	/// </summary>
	public virtual void GUIChangeNameOnline() {
		GUI.Box(PlatformUtils.GuiRect(0, 0, 320, 480), string.Empty, new GUIStyle("box_2_dark"));
		GUI.Box(PlatformUtils.GuiRect(0, 0, 320, 80), string.Empty, new GUIStyle("box_2"));
		globals.ShadowText(PlatformUtils.GuiRect(0, 0, 320, 80), "Change name", new Color(1, 1, 1, 1));
		globals.ShadowTextSmall(PlatformUtils.GuiRect(50, 80, 220, 50), !PlatformUtils.IsStandalone() ? "Click to edit name" : " ", new Color(2, 2, 2, 1), eTextAlign.TA_CENTER);
		s_player_name_online = GUI.TextField(PlatformUtils.GuiRect(10, 130, 300, 30), s_player_name_online, 16);
		GUI.enabled = s_player_name_online != string.Empty;
		if(m_gui_keys_main.ButtonAccept(PlatformUtils.GuiRect(60, 400, 200, 50), "OK")) {
			// Characters that would break the query strings are replaced, including '?', which is
			// also the row separator in score responses; spaces become underscores.
			s_player_name_online = s_player_name_online.Replace("&", "-");
			s_player_name_online = s_player_name_online.Replace("?", "-");
			s_player_name_online = s_player_name_online.Replace("'", "-");
			s_player_name_online = s_player_name_online.Replace("`", "-");
			s_player_name_online = s_player_name_online.Replace(" ", "_");
			s_player_name_online = s_player_name_online.Replace("\"", "-");
			s_player_name_online = s_player_name_online.Replace("%", "-");
			s_player_name_online = s_player_name_online.Replace("\\", "-");
			s_player_name_online = s_player_name_online.Replace("#", "-");
			PlayerPrefs.SetString("PlayerNameOnline", s_player_name_online);
			m_menu_type = eMenuType.MENU_ONLINE_SCORE;
			// Clearing m_score_posted makes the following load post all totals again under the new
			// name.
			m_score_posted = false;
			StartCoroutine(LoadOnlineScore(true));
		}
		GUI.enabled = true;
	}
	
	/// <summary>
	/// Posts the total for each of the 2 game modes and 3 difficulties. A total missing from
	/// PlayerPrefs is summed over all missions and stored, so later calls read it directly; zero
	/// totals are not sent.
	/// </summary>
	public virtual IEnumerator PostOnlineAllPlayerScores() {
		bool name_set = false;
		for(int gmi = 0; gmi < 2; ++gmi)
		for(int difi = 0; difi < 3; ++difi) {
			int total_score = 0;
			if(PlayerPrefs.HasKey(globals.GetTotalScoreID(gmi, difi)))
				total_score = PlayerPrefs.GetInt(globals.GetTotalScoreID(gmi, difi), 0);
			else {
				for(int i = 0; i <= globals.s_last_missions_ix; ++i) { 
					total_score += PlayerPrefs.GetInt(globals.GetScoreID(i, gmi, difi), 0);
				}
				PlayerPrefs.SetInt(globals.GetTotalScoreID(gmi, difi), total_score);
			}
			if(total_score > 0) {
				string www_request = globals.GetOnlineScoreLink() + "post_score.php?" + 
					"n=" + s_player_name_online												+ "&" + 
					"s=" + total_score														+ "&" + 
					"d=" + PlatformUtils.GetDeviceID()										+ "&" + 
					"sid=" + globals.GetOnlineTotalScoreID(gmi, difi)						+ "&" + 
				(s_piracy_check_done ? "u=6" : "u=0")												;
				WWW www_score = new WWW(www_request);
				yield return www_score;
				// The first short response containing "_player_name_" sets the online name to the
				// text after that 13-character marker and saves it; later responses are not
				// checked for a name.
				if(!name_set && www_score.error == null) {
					if(www_score.text != null && www_score.text.Length < 32) {
						string www_name_string = www_score.text;
						int name_begin_ix = www_name_string.IndexOf("_player_name_");
						if(name_begin_ix != -1) {
							name_set = true;	
							s_player_name_online = www_name_string.Substring(name_begin_ix + 13);
							PlayerPrefs.SetString("PlayerNameOnline", s_player_name_online);
						}	
					}	
				}				
			}	
		}
	}
	
	/// <summary>
	/// Debug screen; it sets the player's coins and score to fixed values on every draw, so the
	/// entry and score screens have data.
	/// </summary>
	public virtual void GUIDebug() {
		player_controller.s_player_coins = 5000;
		player_controller.s_player_score = 1000;	
		GUI.DrawTexture(PlatformUtils.GuiRect(50, 10, 220, 50), debug_texture.texture);
		
		int gui_offset = 10;
		int item_y_space = 40;
		int item_y_margin = 0;
		int item_width = 280;
		int item_x_offset = 20;
		
		if(GUI.Button(PlatformUtils.GuiRect(item_x_offset, gui_offset, item_width, item_y_space), "Mission Select")) {
			// Unlocks every mission for this visit only by setting the index to the last array
			// position, without saving it.
			s_mission_unlocked_ix	= m_missions.Length - 1;
			InitMissionSelect();
			m_menu_type = eMenuType.MENU_MISSION_SELECT;
		}	
		gui_offset += item_y_space + item_y_margin;

		if(GUI.Button(PlatformUtils.GuiRect(item_x_offset, gui_offset, item_width, item_y_space), "Enter High Score"))
			m_menu_type = eMenuType.MENU_ENTER_SCORE;
		gui_offset += item_y_space + item_y_margin;
		
		if(GUI.Button(PlatformUtils.GuiRect(item_x_offset, gui_offset, item_width, item_y_space), "Report Scores"))
			Achievements.ReportTestScores();
		gui_offset += item_y_space + item_y_margin;		
		
		if(GUI.Button(PlatformUtils.GuiRect(item_x_offset, gui_offset, item_width, item_y_space), "Clear Checkpoint")) {
			globals.ClearCheckpoint(eGameMode.GM_ARCADE);
			globals.ClearCheckpoint(eGameMode.GM_SURVIVE);
			PlayerPrefs.DeleteKey("MissionUnlockedIx");
			PlayerPrefs.DeleteKey("MissionPassedIx");
		}	
		gui_offset += item_y_space + item_y_margin;

		if(GUI.Button(PlatformUtils.GuiRect(item_x_offset, gui_offset, item_width, item_y_space), "Unlock all missions")) {
			s_mission_unlocked_ix = globals.s_last_missions_ix;
			PlayerPrefs.SetInt("MissionUnlockedIx", s_mission_unlocked_ix);
		}	
		gui_offset += item_y_space + item_y_margin;

		if(GUI.Button(PlatformUtils.GuiRect(item_x_offset, gui_offset, item_width, item_y_space), "Unlock v.1.0 missions")) {
			s_mission_unlocked_ix = globals.s_last_mission_ix_ver_1_0;
			PlayerPrefs.SetInt("MissionUnlockedIx", s_mission_unlocked_ix);
		}	
		gui_offset += item_y_space + item_y_margin;

		if(GUI.Button(PlatformUtils.GuiRect(item_x_offset, gui_offset, item_width, item_y_space), "Unlock all missions +1")) {
			s_mission_unlocked_ix = globals.s_last_missions_ix + 1;
			PlayerPrefs.SetInt("MissionUnlockedIx", s_mission_unlocked_ix);
		}	
		gui_offset += item_y_space + item_y_margin;
		
		if(GUI.Button(PlatformUtils.GuiRect(item_x_offset, gui_offset, item_width, item_y_space), "Clear Stats"))
			globals.ClearStatistics();
		gui_offset += item_y_space + item_y_margin;
		
		if(GUI.Button(PlatformUtils.GuiRect(item_x_offset, gui_offset, item_width, item_y_space), "Clear Achvmts"))
			Achievements.ClearAllAchievements();
		gui_offset += item_y_space + item_y_margin;		

		if(GUI.Button(PlatformUtils.GuiRect(item_x_offset, gui_offset, item_width, item_y_space), "Complete Achvmts"))
			Achievements.CompleteAllAchievements();
		gui_offset += item_y_space + item_y_margin;		
	
		if(GUI.Button(PlatformUtils.GuiRect(item_x_offset, gui_offset, item_width, item_y_space), "Load Victory Level"))
			globals.LoadLevelMy(globals.s_victory_level_ix, false);
		gui_offset += item_y_space + item_y_margin;
		
		if(GUI.Button(PlatformUtils.GuiRect(item_x_offset, gui_offset, item_width, item_y_space), "Back"))
			m_menu_type = eMenuType.MENU_MAINMENU;
		gui_offset += item_y_space + item_y_margin;
	}
	
	/// <summary>
	/// Help opened from the menu starts at the title page; the delay keeps the opening click from
	/// advancing it.
	/// </summary>
	public virtual void InitGUIHelp() {
		m_help_screen_ix = 0;
		m_help_screen_delay_frames_cnt = 5;
	}
	
	/// <summary>
	/// Shows the help pages from index 1 as a tutorial only on the first start, counted in
	/// tutorial_views_cnt2; callers set m_load_level_ix first, so the level loads once the tutorial
	/// returns to the main menu.
	/// </summary>
	public virtual void InitTutorial() {
		int views_cnt = PlayerPrefs.GetInt("tutorial_views_cnt2", 0);
		if(views_cnt < 1 && help_screen_textures.Length > 1) {
			m_menu_type = eMenuType.MENU_TUTORIAL;
			m_help_screen_ix = 1;
			m_help_screen_delay_frames_cnt = 5;
			PlayerPrefs.SetInt("tutorial_views_cnt2", views_cnt + 1);
		}
	}
	
	/// <summary>
	/// Draws the current help page and advances it on input; it is started once per OnGUI call and
	/// does its work before its first yield.
	/// </summary>
	public virtual IEnumerator GUIHelp() {
			if(PlatformUtils.IsLandscape())
				PlatformUtils.SetWideGui(true);
			if(m_help_screen_ix < help_screen_textures.Length) {
				// In landscape, pages after the first are drawn in the portrait frame off desktop;
				// the title page, and every page on desktop, fills the 854 by 480 wide area.
				if(PlatformUtils.IsLandscape()) {
					if(!PlatformUtils.IsStandalone() && m_help_screen_ix != 0)
						GUI.DrawTexture(PlatformUtils.GuiRect(0, 66, 320, 347), help_screen_textures[m_help_screen_ix]);		
					else {
						GUIMy.Rectangle(PlatformUtils.GuiRectWide(-4, -3, 860, 486));
						GUI.DrawTexture(PlatformUtils.GuiRectWide(0, 0, 854, 480), help_screen_textures[m_help_screen_ix], ScaleMode.StretchToFill, false);		
					}
				} else {
					if(m_help_screen_ix == 0) {
						GUI.Box(PlatformUtils.GuiRect(-4, -3, 326, 486), string.Empty, new GUIStyle("box_2_empty"));
						GUI.DrawTexture(PlatformUtils.GuiRect(0, 0, 320, 480), help_screen_textures[m_help_screen_ix]);						
					} else
						GUI.DrawTexture(PlatformUtils.GuiRect(0, 66, 320, 347), help_screen_textures[m_help_screen_ix]);						
				}	
			}	
			// Time times 2, cut to an integer, changes every half second, so the prompt blinks on
			// for half a second and off for half a second.
			int wide_time = (int) (Time.realtimeSinceStartup * 2);
			if(wide_time % 2 == 0) {
				if(PlatformUtils.IsStandalone()) {
					globals.ShadowTextSmall(
						PlatformUtils.GuiRectFullY(0, 460, 320, 20),
						"Press any key to continue",
						new Color(2, 2, 2, 1),
						eTextAlign.TA_CENTER
					);
				} else if(!globals.s_sony_xperia) {
					globals.ShadowTextSmall(
						PlatformUtils.GuiRectFullY(0, 460, 320, 20),
						"Click to continue",
						new Color(2, 2, 2, 1),
						eTextAlign.TA_CENTER
					);
				}		
			}

			// The delay counts help calls, not frames, since OnGUI can run several times per
			// frame.
			if(m_help_screen_delay_frames_cnt > 0) {
				m_help_screen_delay_frames_cnt--;
				yield break;
			}	
			// Advances on mouse up or Escape on devices, any key on desktop, or the Next button
			// when that device flag is set; the delay is restarted so one press moves one page.
			if((!PlatformUtils.IsStandalone() && (Input.GetMouseButtonUp(0) || Input.GetKeyUp(KeyCode.Escape))) || (PlatformUtils.IsStandalone() && Input.anyKeyDown) || (globals.s_sony_xperia && m_gui_keys_main.ButtonAccept(PlatformUtils.GuiRect(410, 430, 130, 50), "Next"))) {
				m_help_screen_delay_frames_cnt = 5;
				m_help_screen_ix++;
				// Past the last page, or on cancel, the index steps back to the last page so later
				// draws stay in range; it then waits two frames, on desktop also for keys to be
				// released for up to 2 seconds, and returns to the main menu.
				if(m_help_screen_ix >= help_screen_textures.Length || InputMy.GetCancelKey()) {
					m_help_screen_ix--;
					yield return null;
					yield return null;
					if(PlatformUtils.IsStandalone()) {
						float wait_next_info = 2;
						while(Input.anyKey && wait_next_info > 0) {
							wait_next_info -= Time.deltaTime;
							yield return null;
						}	
						yield return null;
						yield return null;
					}	
					m_menu_type = eMenuType.MENU_MAINMENU;
				}
			}
			if(PlatformUtils.IsLandscape()) 
				PlatformUtils.SetWideGui(false);
	}
	
	/// <summary>
	/// Uses raw screen coordinates instead of the GuiRect mapping the other screens use.
	/// </summary>
	public virtual void GUIFullVersionInfo() {
		if(GUI.Button(new Rect(120, 420, 200, 60), "Visit AirAttack\nweb page", new GUIStyle("button_small"))) {
			Application.OpenURL("http://www.studio.example/airattacklite.html");
		} else if(GUI.Button(new Rect(5, 420, 110, 60), "Back", new GUIStyle("button_small"))) m_menu_type = eMenuType.MENU_MAINMENU;
	}

	/// <summary>
	/// Name entry for a new local high score; the s_chinese_version build shows the best total
	/// without a name field.
	/// </summary>
	public virtual void GUIEnterScore() {
		GUI.Box(PlatformUtils.GuiRectFull(), " ");
		GUI.Box(PlatformUtils.GuiRectFull(), " ");
		GUI.Box(PlatformUtils.GuiRect(-3, -3, 326, 486), string.Empty, new GUIStyle("box_2_empty"));
		GUI.Box(PlatformUtils.GuiRect(0, 0, 320, 480), " ");
		GUI.Box(PlatformUtils.GuiRect(0, 0, 320, 480), " ");
		GUI.Box(PlatformUtils.GuiRect(0, 0, 320, 80), string.Empty, new GUIStyle("box_2"));
		globals.ShadowText(PlatformUtils.GuiRect(50, 15, 220, 50), "New High Score", new Color(1, 1, 1, 1));

		if(globals.s_chinese_version) {
			GUI.Box(PlatformUtils.GuiRect(90, 205, 140, 40), string.Empty, new GUIStyle("box_2_empty"));
			globals.ShadowText(PlatformUtils.GuiRect(110, 200, 100, 50), globals.s_total_highest_score.ToString(), new Color(2, 2, 2, 1), false);
		} else 
			globals.ShadowText(PlatformUtils.GuiRect(50, 100, 220, 50), "Score: " + player_controller.s_player_score, new Color(2, 2, 2, 1));
		if(!globals.s_chinese_version) {
			globals.ShadowTextSmall(PlatformUtils.GuiRect(50, 240, 220, 50), "Click to edit name", new Color(2, 2, 2, 1), eTextAlign.TA_CENTER);
			s_player_name = GUI.TextField(PlatformUtils.GuiRect(50, 280, 220, 50), s_player_name, 13);
		}	
		// OK adds the score, sorts the table with ScoreComparer and drops the last entry so it
		// keeps s_max_score_cnt entries, then rewrites every slot. The player score is zeroed so
		// the check in Awake does not open this screen again.
		if(m_gui_keys_main.ButtonAccept(PlatformUtils.GuiRect(60, 400, 200, 50), globals.s_chinese_version ? "Done" : "OK")) {
			PlayerPrefs.SetString("PlayerName", s_player_name);
			PlayerScoreData data = new PlayerScoreData();
			data.player_name 	= s_player_name;
			data.score			= player_controller.s_player_score;
			player_controller.s_player_score = 0;
			s_score_data.Add(data);
			System.Collections.ArrayList arr_list = new System.Collections.ArrayList();
			for(int i = 0; i < s_score_data.Count; ++i) arr_list.Add(s_score_data[i] as PlayerScoreData);
			arr_list.Sort(new ScoreComparer());
			s_score_data = new ArrayList(arr_list);
			s_score_data.RemoveAt(s_score_data.Count - 1);
			for(int i = 0; i < s_score_data.Count; ++i) {
				PlayerPrefs.SetString("ScoreName" + i.ToString(), (s_score_data[i] as PlayerScoreData).player_name);
				PlayerPrefs.SetInt("ScoreValue" + i.ToString(), (s_score_data[i] as PlayerScoreData).score);
			}
			m_menu_type = eMenuType.MENU_SCORE;
		}
	}
	
	/// <summary>
	/// Input state is updated first so the list updates in this frame see fresh keys.
	/// </summary>
	public virtual void Update() {
		InputMy.UpdateState();
		Vector3 m_prev_mouse_position = Input.mousePosition;
		if(m_menu_type == eMenuType.MENU_MISSION_SELECT) 			UpdateMissionSelect3();
		if(m_menu_type == eMenuType.MENU_ACHIEVEMENTS) 				UpdateAchievementSelect();
		if(m_menu_type == eMenuType.MENU_ONLINE_SCORE) 				UpdateOnlineScoreSelect();
		// Cancel leaves any screen for the main menu and quits from the main menu itself.
		if(InputMy.GetCancelKey()) {
			if(m_menu_type != eMenuType.MENU_MAINMENU) m_menu_type = eMenuType.MENU_MAINMENU;
			else Application.Quit();
		}
		// The fade moves 4 units per second, so going from 1 to 0.25 takes about 0.19 seconds; the
		// clamps stop it exactly at the target.
		m_dest_fade_alpha = m_menu_type != eMenuType.MENU_MAINMENU ? 0.25f : 1f;
		if(Mathf.Abs(m_dest_fade_alpha - m_fade_alpha) > 0.01f) {
			if(m_dest_fade_alpha > m_fade_alpha) {
				m_fade_alpha += 4 * Time.deltaTime;
				m_fade_alpha = Mathf.Clamp(m_fade_alpha, 0, m_dest_fade_alpha);
			} else {
				m_fade_alpha -= 4 * Time.deltaTime;
				m_fade_alpha = Mathf.Clamp(m_fade_alpha, m_dest_fade_alpha, 1);
			}
		}
		// The notification download starts once, when no texture is held and no download is
		// running.
		if(!globals.s_piracy_check && s_notification_try_load_texture && !s_inside_loading_notification_texture && !m_notification_texture) {
			s_notification_try_load_texture = false;
			StartCoroutine(NotificationLoadTextureCR());
		}			
	}
	
	public virtual void OnLeaveSettings() {
		m_menu_type = eMenuType.MENU_MAINMENU;
	}
	
	/// <summary>
	/// Blanks the GUI, waits 0.2 s, then checks every 0.1 s for up to 1 s until the screen layout
	/// matches the requested orientation; afterwards fonts, help pages, background and button
	/// layout are reloaded for the new orientation.
	/// </summary>
	public virtual IEnumerator OnOrientationChangedCR() {
		s_wait_for_orientation_change = true;
		PlatformUtils.SetWideGui(false);
		yield return new WaitForSeconds(0.2f);
		float time_out = 0;
		while(((Screen.orientation == ScreenOrientation.LandscapeLeft && !PlatformUtils.IsLandscape()) || (Screen.orientation == ScreenOrientation.Portrait && PlatformUtils.IsLandscape())) && time_out < 1.0f) {
			yield return new WaitForSeconds(0.1f);
			time_out += 0.1f;
		}	
		PlatformUtils.SetWideGui(false);
		s_wait_for_orientation_change = false;
		globals.CheckSonyXperiaPlay();
		m_font_set.SetGuiFonts(mySkin);
		for(int i = 0; i < help_screen_textures.Length; ++i) {
			// Landscape loads the variant by the original texture's name and keeps the current one
			// if that load fails; portrait goes back to the originals.
			Texture tex = PlatformUtils.IsLandscape() ? GUIMy.LoadGUITexture(m_orig_help_textures[i].name) : m_orig_help_textures[i];
			if(tex) help_screen_textures[i] = tex;
		}	
		Texture tex2 = PlatformUtils.IsLandscape() ? GUIMy.LoadGUITexture(m_orig_background_texture.name) : m_orig_background_texture;
		if(tex2) background_texture = tex2;
		gui_settings.ReadButtonsLayout();
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Draws the achievement list in 60-unit rows from the offset UpdateAchievementSelect keeps;
	/// rows from one before the first visible row to ten after it are drawn.
	/// </summary>
	public virtual void GUIAchievements() {
		Color temp_col;
		temp_col = GUI.color;
		int cnt_h = 60;
		int rec_height = (Achievements.s_achievements.Length + 1) * cnt_h;
		Rect rec_wnd = PlatformUtils.GuiRect(0, 0, 0, cnt_h);
		int start_pos = (int) (m_ach_list_scroll_pos.y / rec_wnd.height);
		
		GUI.Box(PlatformUtils.GuiRect(0, 30, 320, 400), string.Empty, new GUIStyle("box_2_dark"));
		GUI.Box(PlatformUtils.GuiRect(0, 0, 320, 30), string.Empty, new GUIStyle("box_2"));
		globals.ShadowTextSmall(PlatformUtils.GuiRect(50, 0, 220, 30), "Achievements", new Color(2, 2, 2, 2), eTextAlign.TA_CENTER);
		GUI.Box(PlatformUtils.GuiRect(0, 430, 320, 50), string.Empty, new GUIStyle("box_2_dark"));
				
		if(PlatformUtils.IsStandalone()) 
			m_ach_list_scroll_pos = GUI.BeginScrollView(PlatformUtils.GuiRect(0, 33, 317, 394), m_ach_list_scroll_pos, PlatformUtils.GuiRect(0, 0, 305, rec_height));
		else
			GUI.BeginScrollView(PlatformUtils.GuiRect(0, 33, 320, 394), m_ach_list_scroll_pos, PlatformUtils.GuiRect(0, 0, 310, rec_height), new GUIStyle("vertical_scrolbar_hidden"), new GUIStyle("vertical_scrolbar_hidden"));
				int min_pos = Mathf.Clamp(start_pos - 1, 0, Achievements.s_achievements.Length - 1);
				int max_pos = Mathf.Clamp(start_pos + 10, 0, Achievements.s_achievements.Length - 1);
				AchievementMy ach = null;
				for(int i = min_pos; i <= max_pos; ++i) {
					ach = Achievements.s_achievements[i];
					GUI.color = new Color(2, 2, 2, 1);
					GUI.Label(PlatformUtils.GuiRect(64, cnt_h * i + 20, 256, 20), ach.short_name, new GUIStyle("text_2_low_left"));
					GUI.color = new Color(1.2f, 0.8f, 0.4f, 1);
					// Open achievements show the locked icon and text_1_long, done ones their own
					// icon and text_2_long.
					GUI.Label(PlatformUtils.GuiRect(64, cnt_h * i + 38, 254, 40), !ach.done ? ach.text_1_long : ach.text_2_long, new GUIStyle("text_small_2_up_left"));
					GUI.color = temp_col;
					GUI.DrawTexture(PlatformUtils.GuiRect(5, cnt_h * i + 17, 56, 56), !ach.done ? achievement_locked_icon : ach.icon);
				}
			GUI.EndScrollView();
		if(m_gui_keys_main.ButtonCancel(PlatformUtils.GuiRect(5, 435, 140, 40), "Back", "button_small")) {
			m_menu_type = eMenuType.MENU_MAINMENU;
			PlatformUtils.GuiAdsOffsetReset();
			AdsUtils.HideAds();
		}	
	}
	
	/// <summary>
	/// Runs only on a LAN connection or on Android. An index file shorter than 10 bytes gives a
	/// notification number, and a positive number other than the last one stored leads to
	/// downloading its image and link.
	/// </summary>
	public virtual IEnumerator NotificationLoadTextureCR() {
		if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || PlatformUtils.IsAndroid()) {
			string notif_link = "http://www.studio.example/notifications/";
				notif_link += "other";
			s_inside_loading_notification_texture = true;
			yield return new WaitForSeconds(0.25f);
			WWW www_notif = new WWW(notif_link + "/notification.txt");
			yield return www_notif;
			int notif_index = 0;
			if(www_notif != null && www_notif.error == null && www_notif.isDone && www_notif.size != 0 && www_notif.size < 10) { 
				if(!int.TryParse(www_notif.text, out notif_index))
					notif_index = 0;
			}
			int last_notification_index = PlayerPrefs.GetInt("push_notification_index", 0);
			if(notif_index > 0 && last_notification_index != notif_index) {
				WWW www_texture = new WWW(notif_link + "/notification_" + notif_index + ".jpg");
				yield return www_texture;
				if(www_texture != null && www_texture.error == null && www_texture.isDone) {
					// Images of 10000 bytes or less are ignored; larger ones are loaded into a new
					// texture that LoadImageIntoTexture resizes to the image.
					if(www_texture.size > 10000) {
						m_notification_texture = new Texture2D(1024, 256, TextureFormat.RGB24, false);
						www_texture.LoadImageIntoTexture((Texture2D) m_notification_texture);
						s_push_notification_msg = string.Empty;
					}	
				}	
				WWW www_link = new WWW(notif_link + "/notification_" + notif_index + ".txt");
				yield return www_link;
				m_notification_link = string.Empty;
				if(www_link != null && www_link.error == null && www_link.isDone) {
					if(www_link.size > 5) {
						// A link is kept only when it is longer than 5 bytes and does not start
						// with '<'.
						if(www_link.text.IndexOf("<") != 0) { 
							m_notification_link = www_link.text;
						}	
					}	
				}	
				// The number is stored even when the image failed, so each notification number is
				// tried once.
				PlayerPrefs.SetInt("push_notification_index", notif_index);
			}			
			s_inside_loading_notification_texture = false;
			s_notification_try_load_texture = false;
		}
	}
	/// <summary>
	/// Reports a banner click with the device model and processor type, cleaned with the same
	/// replacements as online names; the response is not used.
	/// </summary>
	public virtual IEnumerator NotificationClickedCR() {
		string device_model = SystemInfo.deviceModel;
		device_model = device_model.Replace("&", "-");
		device_model = device_model.Replace("?", "-");
		device_model = device_model.Replace("'", "-");
		device_model = device_model.Replace("`", "-");
		device_model = device_model.Replace(" ", "_");
		device_model = device_model.Replace("\"", "-");
		device_model = device_model.Replace("%", "-");
		device_model = device_model.Replace("\\", "-");
		device_model = device_model.Replace("#", "-");
		string procesor_type = SystemInfo.processorType;
		procesor_type = procesor_type.Replace("&", "-");
		procesor_type = procesor_type.Replace("?", "-");
		procesor_type = procesor_type.Replace("'", "-");		
		procesor_type = procesor_type.Replace("`", "-");
		procesor_type = procesor_type.Replace(" ", "_");
		procesor_type = procesor_type.Replace("\"", "-");
		procesor_type = procesor_type.Replace("%", "-");
		procesor_type = procesor_type.Replace("\\", "-");
		procesor_type = procesor_type.Replace("#", "-");
		WWW www_device = new WWW("http://www.studio.example/notifications/android/notification_clicked.php?dt=" + device_model + "&dp=" + procesor_type);
		yield return www_device;
	}
}
