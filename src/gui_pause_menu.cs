/*
 * Draws two full-screen IMGUI overlays: a plane-selection screen shown when a level loads, and a
 * pause menu with main, exit-confirmation and settings screens. One integer state, timed with
 * Time.realtimeSinceStartup so the fades keep running while the world is paused, steps each
 * overlay through fade-in, interactive, fade-out and idle. m_level_loaded_screen picks which
 * overlay OnGUI runs. OnShowPauseMenu resets the state to 0 and must be called for each pause.
 * Leaving either overlay deactivates the GameObject and unpauses the world.
 */
using UnityEngine;

[System.Serializable]
public class gui_pause_menu : MonoBehaviour
{

	public GUISkin	mySkin;
	/// <summary>
	/// Upper bound of the debug camera-position slider in GUIPauseMenu.
	/// </summary>
	public int 		level_length = 6500;

	public AudioSource pause_sound	= null;
	/// <summary>
	/// Fetched in Awake; it supplies white_texture for the dark backdrops and draws the settings
	/// screen.
	/// </summary>
	gui_settings	m_gui_settings	= null;

	/// <summary>
	/// Camera z distance from the start position, seeded in OnShowPauseMenu and edited by the debug
	/// slider.
	/// </summary>
	float			m_debug_pos		= 0.0f;
	/// <summary>
	/// Level-load path goes 0 to 2 (interactive), then 3 (fade-out), then 6 (idle). On the pause
	/// path each finished fade adds 2 (0 to 2, 3 to 5, 1 to 3, 4 to 6), and state 5 is turned into
	/// 6 with the overlay hidden.
	/// </summary>
	int				m_state			= 0;
	/// <summary>
	/// Start time of the current fade, reset at every state change so each fade measures from zero.
	/// </summary>
	float			m_fade_in_start_time;
	/// <summary>
	/// While true, OnGUI shows plane selection instead of the pause menu.
	/// </summary>
	bool			m_level_loaded_screen = false;
	/// <summary>
	/// Set by "Yes" in GUIConfirmExit; the next OnGUI in the pause branch loads the main menu.
	/// </summary>
	bool			m_load_main_menu = false;

	GUIMy			m_gui_my;
	GUIMy			m_gui_exit;

	/// <summary>
	/// Once the slider moves by more than 0.5, the dark backdrop is dropped and the menu goes
	/// translucent so the scene stays visible.
	/// </summary>
	bool			m_debug_pos_changed;

	ePauseMenuType	m_menu_type = ePauseMenuType.PAUSE_MENU_MAIN;

	//INITIALIZE DEFAULT VALUES
	public virtual void Awake()
	{
		// Two separate GUIMy instances, so the pause buttons and the Yes/No row each keep their
		// own keyboard focus.
		m_gui_my = gameObject.AddComponent(typeof(GUIMy)) as GUIMy;
		m_gui_exit = gameObject.AddComponent(typeof(GUIMy)) as GUIMy;
		m_gui_exit.SetHorizontal(true);


		m_menu_type = ePauseMenuType.PAUSE_MENU_MAIN;

		m_gui_settings = GetComponent(typeof(gui_settings)) as gui_settings;

		if (pause_sound)
			pause_sound.ignoreListenerVolume = true;

		if (PlatformUtils.IsLandscape())
			PlatformUtils.SetWideGui(false);
	}

	public virtual void Start()
	{
		// Plane selection appears only once the main menu has initialised or a debug flag forces
		// it. Otherwise music starts and the overlay is disabled so play begins at once.
		if (gui_main_menu.s_initialized || globals.s_debug_show_plane_select_always)
		{
			m_level_loaded_screen = true;
			// Load last seleceted battle plane for level
			player_controller.s_plane_model_ix = PlayerPrefs.GetInt(globals.s_load_check_point ? "selected_plane" + globals.GetGMSufix() : "last_selected_plane", 0);
			// Only indices 0, 2 and 3 are accepted from prefs. A stored 1 (the fourth slot) or any
			// other value falls back to 0.
			if (player_controller.s_plane_model_ix != 0 && player_controller.s_plane_model_ix != 2 && player_controller.s_plane_model_ix != 3)
				player_controller.s_plane_model_ix = 0;
			player_controller.s_instance.UpdatePlaneModel();
		}
		else
		{
			if (gui_settings.GetMusic())
				gui_settings.GetMusic().Play();
			gameObject.active = false;
		}

		GUIMy.ShowCursor();
		GUIMy.HideSystemCursor();

		// The else pairs with the inner if: with ads enabled they are shown or hidden by
		// GuiAdsOffset, and with ads disabled nothing happens.
		if (globals.s_ads_enabled)
			if (PlatformUtils.GuiAdsOffset())
				AdsUtils.ShowAds();
			else
				AdsUtils.HideAds();

		// Drops input already held, so a press made before this screen does not act on it.
		InputMy.ClearState();
	}

	public virtual void Update()
	{
		InputMy.UpdateState();
	}

	// DISPLAY GUI / HANLDE GUI EVENTS
	public virtual void OnGUI()
	{
		// No GUILayout calls are made; every control uses an absolute rect from PlatformUtils.
		useGUILayout = false;
		GUI.skin = mySkin;

		float coef = 0;

		//fade starting of the game
		if (m_level_loaded_screen)
		{
			// Init values for fade in
			if (m_state == 0)
			{
				// The level-load screen skips fade-in and goes straight to interactive state 2.
				m_fade_in_start_time = Time.realtimeSinceStartup;
				m_state = 2;
			}

			if (m_state == 2)
			{
				// Blink counter that changes every half second. At 3.2s it gives 6 (even, prompt
				// shown); at 3.6s it gives 7 (hidden).
				int plate_y = (int) (Time.realtimeSinceStartup * 2f);

				GUI.color = new Color(0.0f, 0.0f, 0.0f, 0.8f);
				GUI.DrawTexture(PlatformUtils.GuiRectFull(), m_gui_settings.white_texture);

				GUI.color = new Color(1f, 1f, 1f, 1);

				// The box grows by 160 to hold a second row of planes.
				float add = (globals.s_plane_selection_count > 2) ? 160 : 0;
				GUI.Box(PlatformUtils.GuiRect(0, 0, 320, 186 + add), string.Empty, new GUIStyle("box_2_dark"));
				GUIMy.Label(PlatformUtils.GuiRect(0, 1, 320, 25), "Select plane", new GUIStyle("text_small"));

				int old_ix = player_controller.s_plane_model_ix;

				// The buttons are drawn fully transparent; the visible images are the textures
				// drawn below. Slots map as: top-left 0, top-right 2, bottom-left 3 (centred at x
				// 75 when exactly three planes), bottom-right 1.
				GUI.color = new Color(1f, 1f, 1f, 0);
				// The else-if chain takes one choice per frame. Left or Up picks 0, Right picks 2,
				// Down picks 3, and slot 1 can only be clicked.
				if (GUI.Button(PlatformUtils.GuiRect(0, 20, 160, 160), string.Empty) || InputMy.GetLeftKey() || InputMy.GetUpKey())
					player_controller.s_plane_model_ix = 0;
				else if (GUI.Button(PlatformUtils.GuiRect(160, 20, 160, 160), string.Empty) || InputMy.GetRightKey())
					player_controller.s_plane_model_ix = 2;
				else if (globals.s_plane_selection_count > 2 && (GUI.Button(PlatformUtils.GuiRect(0 + ((globals.s_plane_selection_count == 3) ? 75 : 0), 180, 160, 160), string.Empty) || InputMy.GetDownKey()))
					player_controller.s_plane_model_ix = 3;
				else if (globals.s_plane_selection_count > 3 && GUI.Button(PlatformUtils.GuiRect(160, 180, 160, 160), string.Empty))
					player_controller.s_plane_model_ix = 1;

				// The plane model is rebuilt only when the index actually changed.
				if (old_ix != player_controller.s_plane_model_ix)
					player_controller.s_instance.UpdatePlaneModel();

				GUI.color = new Color(1f, 1f, 1f, 1);
				if (player_controller.s_plane_model_ix == 0)
					GUIMy.Rectangle(PlatformUtils.GuiRect(3, 23, 154, 154));
				else if (player_controller.s_plane_model_ix == 2)
					GUIMy.Rectangle(PlatformUtils.GuiRect(163, 23, 154, 154));
				else if (globals.s_plane_selection_count > 2 && player_controller.s_plane_model_ix == 3)
					GUIMy.Rectangle(PlatformUtils.GuiRect(3 + ((globals.s_plane_selection_count == 3) ? 75 : 0), 183, 154, 154));
				else if (globals.s_plane_selection_count > 3 && player_controller.s_plane_model_ix == 1)
					GUIMy.Rectangle(PlatformUtils.GuiRect(163, 183, 154, 154));
				GUI.DrawTexture(PlatformUtils.GuiRect(5, 25, 150, 150), player_controller.s_instance.plane_models_list[0].selection_texture);
				GUI.DrawTexture(PlatformUtils.GuiRect(165, 25, 150, 150), player_controller.s_instance.plane_models_list[2].selection_texture);
				if (globals.s_plane_selection_count > 2)
					GUI.DrawTexture(PlatformUtils.GuiRect(5 + ((globals.s_plane_selection_count == 3) ? 75 : 0), 185, 150, 150), player_controller.s_instance.plane_models_list[3].selection_texture);
				if (globals.s_plane_selection_count > 3)
					GUI.DrawTexture(PlatformUtils.GuiRect(165, 185, 150, 150), player_controller.s_instance.plane_models_list[1].selection_texture);
				
				bool jump_to_game = false;

				if (PlatformUtils.IsStandalone())
				{
					if (GUI.Button(PlatformUtils.GuiRect(0, 435, 320, 40), "Start"))
						jump_to_game = true;
				}
				else if ((plate_y % 2) == 0)
				{
					GUI.color = new Color(1f, 1f, 1f, 1);
					if (!globals.s_sony_xperia || globals.s_chinese_version)
						GUIMy.Label(PlatformUtils.GuiRect(10, 445, 300, 35), "Click to start");
					else
					{
						GUIMy.Label(PlatformUtils.GuiRect(10, 445, 300, 35), "Press  -  to start");
						GUI.DrawTexture(PlatformUtils.GuiRect(125, 449, 28, 28), new GUIStyle("icon_zeus_accept").normal.background);
					}
				}

				// Achievements
				GUIAchievements();

				// Start input is ignored for the first 0.3s so a click that opened the screen does
				// not skip it.
				if (Time.realtimeSinceStartup > (m_fade_in_start_time + 0.3f))
				{
					// Off standalone, a mouse release starts the game unless it falls inside the
					// plane grid band. The band is widened by 500 on each side and is 185 or 345
					// tall. Mouse y is flipped because Input.mousePosition counts from the bottom
					// and GUI rects from the top.
					jump_to_game |= (!PlatformUtils.IsStandalone() && Input.GetMouseButtonUp(0) && !(PlatformUtils.GuiRect(-500, 0, 500 + 320 + 500, 25 + (globals.s_plane_selection_count <= 2 ? 160 : 320)).Contains(new Vector2(Input.mousePosition.x, PlatformUtils.GetScreenHeight() - Input.mousePosition.y))))
						|| (Input.GetKeyDown(KeyCode.Menu)
						    || Input.GetKeyDown(KeyCode.Pause)
						    || Input.GetKeyDown(KeyCode.LeftShift)
						    || Input.GetKeyDown(KeyCode.RightShift)
						    || InputMy.GetAcceptKey()
						    || InputMy.GetCancelKey()
						    || jump_to_game);

					if (jump_to_game)
					{
						m_fade_in_start_time	= Time.realtimeSinceStartup;
						m_state					= 3;
						// Writes both keys that Start reads, so checkpoint and normal loads
						// remember this choice.
						PlayerPrefs.SetInt("selected_plane" + globals.GetGMSufix(), player_controller.s_plane_model_ix);
						PlayerPrefs.SetInt("last_selected_plane", player_controller.s_plane_model_ix);
						player_controller.s_instance.UpdatePlaneModel();
						player_controller.WorldPause(false);
						player_controller.PlayMusicAndSounds(true);
						PlatformUtils.GuiAdsOffsetReset();
						AdsUtils.HideAds();
					}
				}
			}

			if (m_state == 3)
			{
				// Fades out over 0.5s: at 0.25s elapsed coef is 0.5 and backdrop alpha is 0.4.
				coef = 2 * (Time.realtimeSinceStartup - m_fade_in_start_time);

				if (coef < 1f)
				{
					GUI.color = new Color(0.0f, 0.0f, 0.0f, (1f - coef) * 0.8f);
					GUI.DrawTexture(PlatformUtils.GuiRectFull(), m_gui_settings.white_texture);
				}
				else
				{
					// State 6 matches no branch, so OnGUI draws nothing more if re-enabled without
					// a reset.
					m_fade_in_start_time		= Time.realtimeSinceStartup;
					m_state						= 6;
					m_level_loaded_screen		= false;
					gameObject.active			= false;
					GUIMy.HideCursor();
				}
			}
			GUIMy.RenderCursor();
		}
		//fades on/off of the menu screen after pause
		else
		{
			if (m_state == 0 || m_state == 3 || m_state == 1 || m_state == 4)
			{
				// coef reaches 1 after 0.5s of real time, e.g. 0.25s gives 0.5.
				coef = 2 * (Time.realtimeSinceStartup - m_fade_in_start_time);
				
				if (coef < 1f)
				{
					// States 1, 3 and 4 fade out, so the alpha runs backwards.
					if (m_state == 1 || m_state == 3 || m_state == 4)
						coef = 1 - coef;
					
					GUI.color = new Color(1f, 1f, 1f, coef);
				}
				else
				{
					m_fade_in_start_time = Time.realtimeSinceStartup;
					// Adding 2 moves each fade state to its successor, e.g. fade-in 0 becomes
					// interactive 2 and resume fade 3 becomes 5.
					m_state++;
					m_state++;
					
					if (m_state == 2)
					{
						// State 2 means the menu is fully shown, so ads and the cursor appear only
						// now.
						AdsUtils.ShowAds();
						AdsUtils.RequestFreshAd();
						GUIMy.ShowCursor();
					}
				}
			}
			
			if (m_load_main_menu)
			{
				// Restores normal time before loading, so the menu scene does not inherit a paused
				// time scale.
				Time.timeScale = 1.0f;
				globals.LoadLevelMy(globals.s_mainmenu_level_ix, false);
			}
			else
			{
				if (m_state == 0 || m_state == 1 || m_state == 2 || m_state == 3)
				{
					if (globals.s_debug && m_debug_pos_changed)
					{
						GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.25f);
					}
					else
					{
						Color old = GUI.color;
						// Backdrop alpha is scaled by the fade alpha, so the dimming fades
						// together with the menu.
						GUI.color = new Color(0.0f, 0.0f, 0.0f, 0.8f * old.a);
						GUI.DrawTexture(PlatformUtils.GuiRectFull(), m_gui_settings.white_texture);
						GUI.color = old;
					}
					
					switch (m_menu_type)
					{
					case ePauseMenuType.PAUSE_MENU_MAIN:
						GUIPauseMenu();
						break;
					case ePauseMenuType.PAUSE_MENU_CONFIRM_EXIT:
						GUIConfirmExit();
						break;
					case ePauseMenuType.PAUSE_MENU_SETTINGS:
						m_gui_settings.GUIPlayerSettings();
						break;
					}
				}
				
				// Reached after the resume fade finishes; this unpauses the world and hides the
				// overlay.
				if (m_state == 5)
				{
					m_state = 6;
					gameObject.active = false;
					player_controller.WorldPause(false);
					player_controller.PlayMusicAndSounds(true);
					GUIMy.HideCursor();
				}
				GUIMy.RenderCursor();
			}
		}
	}

	// Architectured for external GUI invocation
	public virtual void GUIAchievements()
	{
		// Lists the achievements whose mission and game mode match the current ones, one 12-unit
		// row each, starting at y 392. The third match, for example, lands at y 416. The caller's
		// GUI.color is restored at the end.
		Color old_color = GUI.color;
		GUI.Box(PlatformUtils.GuiRect(0, 355, 320, 81), string.Empty, new GUIStyle("box_2_dark"));

		globals.EmbosedText(
			PlatformUtils.GuiRect(0, 360, 320, 30),
			((globals.s_game_mode != 0) ? "Survival" : "Arcade") + " - " + globals.GetDifficultyText()
			, new Color(0.2f, 0.1f, 0.05f, old_color.a), false);


		AchievementMy ach = null;
		int next_free_line = 1;
		int done_index = -1;
		int font_size = 12;


		for (int i = 0; i < Achievements.s_achievements.Length; i++)
		{
			ach = Achievements.s_achievements[i];

			// Only checking achievements for the current mission
			// and game mode
			if (ach.mission_ix == globals.s_mission_ix && (int)ach.game_mode == globals.s_game_mode)
			{
				int y_pos = 380 + (next_free_line * font_size);

				// Achieved this level
				if (ach.done)
				{
					// Done achievements show a full-colour star and text_2; pending ones show a
					// greyed star and text_1.
					GUI.color = new Color(1.0f, 1.0f, 1.0f, old_color.a);
					GUI.DrawTexture(PlatformUtils.GuiRect(10, y_pos, font_size, font_size), gui_shop.s_instance.shop_star);
					globals.ShadowTextSmall2(
						PlatformUtils.GuiRect(10 + font_size + 5, y_pos, 320 - (font_size + 5), font_size),
						ach.text_2,
						new Color(1.5f, 0.9f, 0.0f, ach.done ? 2.0f : 1.0f));
					done_index += 1;
				}
				else
				{
					GUI.color = new Color(0.3f, 0.3f, 0.3f, 0.75f * old_color.a);
					GUI.DrawTexture(PlatformUtils.GuiRect(10, y_pos, font_size, font_size), gui_shop.s_instance.shop_star);
					GUI.color = new Color(1.0f, 1.0f, 1.0f, old_color.a);
					
					globals.ShadowTextSmall2(
						PlatformUtils.GuiRect(10 + font_size + 5, y_pos, 320 - (font_size + 5), font_size),
						ach.text_1,
						new Color(2.0f, 2.0f, 2.0f, 2.0f));
				}
				next_free_line += 1;
			}
		}
		GUI.color = old_color;
	}

	// Architectured for external GUI invocation
	public virtual void GUIPauseMenu()
	{
		// Every button acts only in state 2, so clicks during a fade are ignored.
		GUI.Box(PlatformUtils.GuiRect(0, 77, 320, 306), string.Empty, new GUIStyle("box_2_dark"));

		globals.ShadowText(PlatformUtils.GuiRect(50, 80, 220, 50), "Pause", new Color(1f, 1f, 1f, 1.0f));

		//Show FPS
		if (m_state == 2 && globals.s_debug)
			player_controller.s_fps_visible = GUI.Toggle(PlatformUtils.GuiRect(0, 10, 150, 50), player_controller.s_fps_visible, "FPS visible");

		// Achievements
		PlatformUtils.SetGuiOffsetY(PlatformUtils.GuiRect(0, 0, 10, 40).height);
		// Shifts the achievements box down by one 40-unit rect height, then resets the offset so
		// later controls are unaffected.
		GUIAchievements();
		PlatformUtils.SetGuiOffsetY(0f);

		// EndKeys runs only when no button fired this frame, which keeps BeginKeys and EndKeys
		// paired on the idle path.
		m_gui_my.BeginKeys();

		// Resume can come from the button, the cancel key, the controller pause button, or the
		// Pause or Menu key. It starts fade-out state 3.
		if (m_gui_my.Button(PlatformUtils.GuiRect(50, 130, 220, 50), "Resume") 
		    || m_gui_my.GetCancelKeyDown()
		    || InputMy.GetPauseControllerButton()
		    || m_gui_my.GetKeyDown(KeyCode.Pause)
		    || m_gui_my.GetKeyDown(KeyCode.Menu)
		    )
			if (m_state == 2)
			{
				AdsUtils.HideAds();
				m_state = 3;

				if (globals.s_debug)
					camera_movement.s_instance.SeekTriggers(true);

				m_fade_in_start_time = Time.realtimeSinceStartup;

				if (pause_sound)
				{
					pause_sound.Stop();
					pause_sound.Play();
				}
			}

		if (m_gui_my.Button(PlatformUtils.GuiRect(50, 185, 220, 50), "Shop") && m_state == 2)
		{
			// The shop takes over the paused world; closing it resumes the level.
			AdsUtils.HideAds();
			// State 6 plus deactivation hands control to the shop without running the resume fade.
			m_state = 6;
			gameObject.active = false;
			gui_shop.s_instance.gameObject.active = true;
			gui_shop.s_instance.OnShowShop();
		}
		else if (m_gui_my.Button(PlatformUtils.GuiRect(50, 240, 220, 50), "Settings") && m_state == 2)
		{
			AdsUtils.HideAds();
			// Ads are hidden here and shown again in OnLeaveSettings.
			m_menu_type = ePauseMenuType.PAUSE_MENU_SETTINGS;
		}	
		else if (m_gui_my.Button(PlatformUtils.GuiRect(50, 300, 220, 50), "Exit to menu") && m_state == 2)
		{
			m_menu_type = ePauseMenuType.PAUSE_MENU_CONFIRM_EXIT;
			// Resets the Yes/No row's focus each time the dialog opens.
			m_gui_exit.InitFocus(1);
		}
		else
		{
			m_gui_my.EndKeys();
		
			if (m_state == 2 && globals.s_debug)
			{
				float old_val = m_debug_pos;
				// The slider ranges over 0 to level_length; a jump of more than 0.5 marks the
				// position as changed.
				m_debug_pos = GUI.HorizontalSlider(PlatformUtils.GuiRect(10, 384, 300, 22), m_debug_pos, 0.0f, (float)level_length);
				if (Mathf.Abs(old_val - m_debug_pos) > 0.5f)
					m_debug_pos_changed = true;
				
				// Pushes the slider value to the camera every frame while the debug menu is
				// interactive.
				camera_movement.s_instance.SetDebugPos(m_debug_pos);
			}
		}
	}

	// Architectured for external GUI invocation
	public virtual void GUIConfirmExit()
	{
		// Draws the exit confirmation. "No" or cancel returns to the main pause screen; "Yes" only
		// sets a flag, which OnGUI acts on.
		GUI.Box(PlatformUtils.GuiRect(17, 97, 286, 206), string.Empty, new GUIStyle("box_2_dark"));
		GUIMy.Label(PlatformUtils.GuiRect(50, 120, 220, 50), "Exit to menu?");

		m_gui_exit.BeginKeys();

		if (m_gui_exit.Button(PlatformUtils.GuiRect(30, 220, 100, 50), "Yes"))
		{
			AdsUtils.HideAds();
			m_load_main_menu = true;
		}
		else if (m_gui_exit.Button(PlatformUtils.GuiRect(190, 220, 100, 50), "No") || m_gui_exit.GetCancelKeyDown())
			m_menu_type = ePauseMenuType.PAUSE_MENU_MAIN;
		else
			m_gui_exit.EndKeys();
	}

	// Architectured for external GUI invocation
	public virtual void OnLeaveSettings()
	{
		// Called from outside when settings close; it restores the main screen and the ads hidden
		// when settings opened.
		m_menu_type = ePauseMenuType.PAUSE_MENU_MAIN;
		AdsUtils.ShowAds();
	}


	// Invoke when pause button is pressed
	public virtual void OnShowPauseMenu()
	{
		print("OnShowPauseMenu()");
		// Seeds the debug slider from the camera's current z offset from its start.
		m_debug_pos = camera_movement.s_camera_pos.z - player_controller.cam_start_position.z;

		//Invoke OnGUI state machine down from the beginning
		m_state = 0;
		// State 0 restarts the pause fade-in, and clearing this flag brings back the dark
		// backdrop.
		m_debug_pos_changed = false;

		m_gui_my.InitFocus(0);

		// The fade-in measures from this moment.
		m_fade_in_start_time = Time.realtimeSinceStartup;

		player_controller.PauseMusicAndSounds();

		if (pause_sound)
		{
			pause_sound.Stop();
			pause_sound.Play();
		}
		InputMy.ClearState();
	}

	public virtual void Main() {}	// Required for Mono to see file as defining a class

}
