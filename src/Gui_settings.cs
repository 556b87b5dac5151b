/*
 * Loads control, sensitivity, volume and quality settings from PlayerPrefs when the component
 * wakes. It pushes them into player_controller, the "Music" audio source and the audio listener,
 * then draws an immediate-mode settings screen that edits them. GUIPlayerSettings is the per-pass
 * entry point: standalone platforms get one flat page, and other platforms are routed by
 * m_menu_type to calibration, button layout, quality or the main page. Many values live in static
 * fields so other code can read them without an instance. GetMusicVolume and ApplySoundVolume
 * dereference s_instance directly, so they need Awake to have run first. Most edits are written to
 * PlayerPrefs when Back is pressed, after which OnLeaveSettings is sent to this game object.
 */
using System;
using UnityEngine;

[Serializable]
public class gui_settings : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it refers to the most recently woken instance; GetMusic returns null
	/// while it is unset.
	/// </summary>
	public static gui_settings s_instance;
	public Texture plane_front;
	/// <summary>
	/// Scales the effects volume in ApplySoundVolume; Awake sets 0.55 on iPhone and 0.7 on iPad and
	/// Android, and other platforms keep this initializer. For example, an effects volume of 0.8 on
	/// iPhone gives a listener volume of 0.44.
	/// </summary>
	public static float s_volume_ratio = 0.7f;
	public Texture white_texture;
	public Texture calibrate_slide_bar;
	public AudioSource button_sound;
	public Texture chain_texture;
	public Texture check_mark;
	/// <summary>
	/// Selects which page GUIPlayerSettings draws on non-standalone platforms.
	/// </summary>
	private eSettingsMenuType m_menu_type = eSettingsMenuType.SMT_MAIN;
	/// <summary>
	/// Loaded in Awake and pushed to player_controller; no page shown here edits it, but Back on
	/// the main page saves it again.
	/// </summary>
	private float m_controls_sensitivity = 0.35f;
	/// <summary>
	/// Tilt angle used as neutral; calibration Done stores it clamped to [-0.95, 0.1], and it is
	/// applied and saved only by Back on the main page.
	/// </summary>
	private float m_controls_zero_pos = -0.5f;
	/// <summary>
	/// The main page knows only 0 (first grid cell) and 5 (second cell); any other loaded value
	/// shows cell 0 and becomes 0 on the first main-page pass.
	/// </summary>
	private int m_controlls_type;
	/// <summary>
	/// Edited on the main page for type 5, in the range 1 to m_relative_sensitivity_max, by slider
	/// or by 0.25 key steps.
	/// </summary>
	public static float s_relative_sensitivity = 1.5f;
	/// <summary>
	/// Edited on the main page for type 0, in the range 0.5 to m_gyro_sensitivity_max.
	/// </summary>
	public static float s_gyro_sensitivity = 1f;
	public static float s_joypad_sensitivity = 1f;
	/// <summary>
	/// Standalone slider range is 1 to 2.
	/// </summary>
	public static float s_keyboard_sensitivity = 1f;
	/// <summary>
	/// Standalone slider range is 0.25 to 4; the slider is disabled while s_mouse_use_system is
	/// true.
	/// </summary>
	public static float s_mouse_sensitivity = 1.5f;
	public static bool s_mouse_use_system = true;
	public static int s_graphic_quality = 1;
	/// <summary>
	/// Slider value from 0 to 1, relative to m_original_music_volume rather than an absolute
	/// AudioSource volume.
	/// </summary>
	private float m_music_volume = 1f;
	/// <summary>
	/// Slider value from 0 to 1; it reaches the AudioListener only through ApplySoundVolume.
	/// </summary>
	private float m_sound_volume = 1f;
	public static eQuality s_quality = eQuality.QUALITY_NORMAL;
	/// <summary>
	/// Smoothing state of the calibration filter; it persists across GUI passes so each frame
	/// blends with the last.
	/// </summary>
	private float m_prev_zero_pos;
	private AudioSource m_music;
	/// <summary>
	/// Snapshots taken on mouse press; the effects snapshot is compared on release to decide
	/// whether to reapply volume and play the sample sound.
	/// </summary>
	private float m_prev_music_volume = 1f;
	private float m_prev_sound_volume = 1f;
	/// <summary>
	/// The music source's own volume captured in Awake, so a slider value of 1 restores it.
	/// </summary>
	private float m_original_music_volume = 1f;
	public Texture bomb_btn_texture;
	/// <summary>
	/// Loaded in Awake, but always forced false in the Chinese version.
	/// </summary>
	public static bool s_bomb_btn_visible;
	private GUIMy m_gui_my;
	private int m_slide_bar_ix;
	/// <summary>
	/// Keyboard focus row on Xperia: 4 or 5 is the sensitivity row, 6 is music and 7 is effects; Up
	/// from the sensitivity row sets 3.
	/// </summary>
	private int m_button_ix;
	public bool in_game;
	/// <summary>
	/// Upper bound for relative sensitivity; Awake lowers it to 2 on iPhone.
	/// </summary>
	private float m_relative_sensitivity_max = 4f;
	private float m_gyro_sensitivity_max = 1.5f;
	public Texture[] buttons_layout_list;
	/// <summary>
	/// Set by ReadButtonsLayout from an orientation-specific key, defaulting to 5 in landscape and
	/// 0 in portrait.
	/// </summary>
	public static int s_buttons_layout;
	public static bool s_mac_use_default_gamepad_controlls = true;
	public static string[] s_controls_texts = new string[]
	{
	    "Tilt",
		"Pointer"
	};
	/// <summary>
	/// Kept separate from s_controls_texts so the English source stays intact; it is overwritten
	/// with localized text only in the Chinese version, and the selection grid always shows this
	/// array.
	/// </summary>
	public static string[] s_controls_texts_translated = new string[]
	{
	    "Tilt",
		"Pointer"
	};
	public static string[] s_bomb_btn_visibility_texts = new string[]
	{
	    "On",
		"Off"
	};

	public virtual void Awake()
	{
		// Registered first because ApplySoundVolume at the end of Awake reads m_sound_volume
		// through s_instance.
		gui_settings.s_instance = this;
		// GUIMy is added at runtime; the pages use it for accept and cancel buttons and key
		// polling.
		this.m_gui_my = (base.gameObject.AddComponent(typeof(GUIMy)) as GUIMy);
		this.m_menu_type = eSettingsMenuType.SMT_MAIN;
		// Xperia defaults to control type 5 with relative sensitivity 2 and applies the type at
		// once; stored preferences read below override both.
		if (globals.s_sony_xperia)
		{
			this.m_controlls_type = 5;
			gui_settings.s_relative_sensitivity = 2f;
			player_controller.SetControllsType(this.m_controlls_type);
		}
		// iPad raises the default relative sensitivity, while iPhone instead lowers the slider
		// maximum; a stored relative_sensitivity read later still replaces either default.
		if (PlatformUtils.IsiPad())
		{
			gui_settings.s_relative_sensitivity = 2.5f;
		}
		else if (PlatformUtils.IsIPhone())
		{
			this.m_relative_sensitivity_max = 2f;
		}
		if (globals.s_chinese_version)
		{
			for (int i = 0; i < gui_settings.s_controls_texts.Length; i++)
			{
				gui_settings.s_controls_texts_translated[i] = TextsLibrary.LocalizeText(gui_settings.s_controls_texts[i]);
			}
		}
		// Each key is read only when present, so the field defaults stay otherwise; control values
		// are pushed to player_controller immediately so play matches the stored settings.
		if (PlayerPrefs.HasKey("controlls_type"))
		{
			this.m_controlls_type = PlayerPrefs.GetInt("controlls_type");
			player_controller.SetControllsType(this.m_controlls_type);
		}
		if (PlayerPrefs.HasKey("controlls_zero_pos"))
		{
			this.m_controls_zero_pos = PlayerPrefs.GetFloat("controlls_zero_pos");
			player_controller.SetControllsZeroPos(this.m_controls_zero_pos);
		}
		if (PlayerPrefs.HasKey("controlls_sensitivity"))
		{
			this.m_controls_sensitivity = PlayerPrefs.GetFloat("controlls_sensitivity");
			player_controller.SetControllsSensitivity(this.m_controls_sensitivity);
		}
		if (PlayerPrefs.HasKey("relative_sensitivity"))
		{
			gui_settings.s_relative_sensitivity = PlayerPrefs.GetFloat("relative_sensitivity");
		}
		if (PlayerPrefs.HasKey("gyro_sensitivity"))
		{
			gui_settings.s_gyro_sensitivity = PlayerPrefs.GetFloat("gyro_sensitivity");
		}
		if (PlayerPrefs.HasKey("joypad_sensitivity"))
		{
			gui_settings.s_joypad_sensitivity = PlayerPrefs.GetFloat("joypad_sensitivity", 1f);
		}
		if (PlayerPrefs.HasKey("keyboard_sensitivity"))
		{
			gui_settings.s_keyboard_sensitivity = PlayerPrefs.GetFloat("keyboard_sensitivity", 1f);
		}
		if (PlayerPrefs.HasKey("mouse_sensitivity"))
		{
			gui_settings.s_mouse_sensitivity = PlayerPrefs.GetFloat("mouse_sensitivity", 1.5f);
		}
		// Booleans are stored as ints, and any nonzero value reads as true.
		if (PlayerPrefs.HasKey("mouse_use_system"))
		{
			gui_settings.s_mouse_use_system = (PlayerPrefs.GetInt("mouse_use_system", 1) != 0);
		}
		if (PlayerPrefs.HasKey("mac_use_default_gamepad_controlls"))
		{
			gui_settings.s_mac_use_default_gamepad_controlls = (PlayerPrefs.GetInt("mac_use_default_gamepad_controlls", 1) != 0);
		}
		if (PlayerPrefs.HasKey("music_volume"))
		{
			this.m_music_volume = PlayerPrefs.GetFloat("music_volume");
		}
		if (PlayerPrefs.HasKey("sound_volume"))
		{
			this.m_sound_volume = PlayerPrefs.GetFloat("sound_volume");
		}
		if (PlayerPrefs.HasKey("graphic_quality_new"))
		{
			// Stored as the enum's integer value under graphic_quality_new and cast back without
			// range checks.
			gui_settings.s_quality = (eQuality)PlayerPrefs.GetInt("graphic_quality_new");
		}
		// Chooses the layout key by the current orientation.
		gui_settings.ReadButtonsLayout();
		if (PlayerPrefs.HasKey("bomb_btn_visible"))
		{
			gui_settings.s_bomb_btn_visible = (PlayerPrefs.GetInt("bomb_btn_visible") != 0);
		}
		// This runs after the stored value is read, so the Chinese version hides the bomb button
		// regardless of preferences.
		if (globals.s_chinese_version)
		{
			gui_settings.s_bomb_btn_visible = false;
		}
		// The music source is found by object name; if it is missing, m_music stays null and every
		// music volume call does nothing.
		GameObject musicObject = GameObject.Find("Music");
		this.m_music = ((!(musicObject != null)) ? null : musicObject.audio);
		if (this.m_music)
		{
			// The original volume is captured before SetMusicVolume scales it, and
			// ignoreListenerVolume keeps the effects volume on AudioListener from also scaling
			// music.
			this.m_original_music_volume = this.m_music.volume;
			this.m_music.ignoreListenerVolume = true;
			this.SetMusicVolume(this.m_music_volume);
		}
		if (PlatformUtils.IsiPad())
		{
			gui_settings.s_volume_ratio = 0.7f;
		}
		else if (PlatformUtils.IsIPhone())
		{
			gui_settings.s_volume_ratio = 0.55f;
		}
		else if (PlatformUtils.IsAndroid())
		{
			gui_settings.s_volume_ratio = 0.7f;
		}
		// Must follow the platform ratio and the loaded m_sound_volume, because it multiplies the
		// two.
		gui_settings.ApplySoundVolume();
		this.ApplyQualitySettings();
	}

	public virtual void GUICalibration()
	{
		float tilt = 0f;
		Vector3 acceleration = Vector3.zero;
		// Uses accelerometer y when available; otherwise mouse height is mapped from 0..480 to
		// -1..1, so y = 240 gives 0.5 * 2 - 1 = 0.
		if (PlatformUtils.GetAccelerationInput(ref acceleration))
		{
			tilt = acceleration.y;
		}
		else
		{
			tilt = Mathf.Clamp(Input.mousePosition.y / 480f, 0f, 1f) * 2f - 1f;
		}
		// Exponential smoothing: 70% of the previous value plus 30% of the clamped new reading.
		// With prev 0 and raw -0.5 this gives -0.15, and the next frame gives -0.255.
		tilt = this.m_prev_zero_pos * 0.7f + Mathf.Clamp(tilt, -0.95f, 0.1f) * 0.3f;
		this.m_prev_zero_pos = tilt;
		if (this.calibrate_slide_bar)
		{
			GUI.DrawTexture(PlatformUtils.GuiRect(148f, 58f, 24f, 84f), this.calibrate_slide_bar);
		}
		// Maps the tilt range [-0.95, 0.1] to [0, 1], so -0.95 draws the plane at y 16 and 0.1
		// draws it at y 96.
		float barPosition = (tilt + 0.95f) / 1.05f;
		GUI.DrawTexture(PlatformUtils.GuiRect(120f, 16f + barPosition * 80f, 80f, 80f), this.plane_front, ScaleMode.ScaleToFit);
		GUIMy.Label(PlatformUtils.GuiRect(10f, 200f, 300f, 150f), "Hold Your Device at Desired Playing Angle");
		if (this.m_gui_my.ButtonAccept(PlatformUtils.GuiRect(80f, 400f, 160f, 50f), "Done"))
		{
			// Keeps the smoothed angle and returns to the main page; player_controller and
			// PlayerPrefs get it only when Back is pressed there.
			this.m_controls_zero_pos = Mathf.Clamp(tilt, -0.95f, 0.1f);
			this.m_menu_type = eSettingsMenuType.SMT_MAIN;
		}
	}

	public virtual void GUIButtonLayout()
	{
		// Only a debug Clear Settings button is drawn on this page.
		if (globals.s_debug && GUI.Button(PlatformUtils.GuiRect(50f, 20f, 220f, 50f), "Clear Settings", new GUIStyle("button_small")))
		{
			gui_settings.ClearSettings();
		}
	}

	public virtual void GUIQuality()
	{
		GUI.Box(PlatformUtils.GuiRect(0f, 0f, 320f, 100f), string.Empty, new GUIStyle("box_2_gray_75"));
		globals.ShadowTextSmall(PlatformUtils.GuiRect(0f, 0f, 320f, 100f), "Performance\n&\nBattery consumption", new Color(2f, 2f, 2f, 1f), eTextAlign.TA_CENTER);
		Color selectedColor = new Color(2f, 0.8f, 0.25f, 1f);
		Color normalColor = new Color(2f, 2f, 2f, 1f);
		// Selected entries are tinted with selectedColor, and the rest use normalColor.
		globals.ShadowTextSmall(PlatformUtils.GuiRect(0f, 168f, 250f, 50f), "Low", (gui_settings.s_quality != eQuality.QUALITY_LOW) ? normalColor : selectedColor, eTextAlign.TA_CENTER);
		globals.ShadowText2(PlatformUtils.GuiRect(0f, 193f, 250f, 50f), "30 FPS\nLower battery consumption", (gui_settings.s_quality != eQuality.QUALITY_LOW) ? normalColor : selectedColor, eTextAlign.TA_CENTER);
		GUIMy.Rectangle(PlatformUtils.GuiRect(250f, 185f, 40f, 40f));
		// GUI.Toggle returns true while its option is current or when clicked, so the pair behaves
		// like radio buttons and clicking the current one keeps it.
		if (GUI.Toggle(PlatformUtils.GuiRect(250f, 185f, 40f, 40f), gui_settings.s_quality == eQuality.QUALITY_LOW, string.Empty))
		{
			gui_settings.s_quality = eQuality.QUALITY_LOW;
		}
		globals.ShadowTextSmall(PlatformUtils.GuiRect(0f, 275f, 250f, 50f), "Normal", (gui_settings.s_quality != eQuality.QUALITY_NORMAL) ? normalColor : selectedColor, eTextAlign.TA_CENTER);
		globals.ShadowText2(PlatformUtils.GuiRect(0f, 305f, 250f, 30f), "60 FPS", (gui_settings.s_quality != eQuality.QUALITY_NORMAL) ? normalColor : selectedColor, eTextAlign.TA_CENTER);
		GUIMy.Rectangle(PlatformUtils.GuiRect(250f, 285f, 40f, 40f));
		if (GUI.Toggle(PlatformUtils.GuiRect(250f, 285f, 40f, 40f), gui_settings.s_quality == eQuality.QUALITY_NORMAL, string.Empty))
		{
			gui_settings.s_quality = eQuality.QUALITY_NORMAL;
		}
		// Quality is persisted and the frame rate applied only on Back; until then only the
		// in-memory s_quality changes.
		if (this.m_gui_my.ButtonCancel(PlatformUtils.GuiRect(40f, 425f, 240f, 50f), "Back", (!globals.s_chinese_version) ? "button_small" : "button"))
		{
			PlayerPrefs.SetInt("graphic_quality_new", (int)gui_settings.s_quality);
			this.ApplyQualitySettings();
			this.m_menu_type = eSettingsMenuType.SMT_MAIN;
		}
	}

	public virtual void GUIPlayerSettingsStandalone()
	{
		if (globals.s_debug && GUI.Button(PlatformUtils.GuiRect(50f, 0f, 220f, 30f), "Clear Settings", new GUIStyle("button_small")))
		{
			gui_settings.ClearSettings();
		}
		GUIMy.Rectangle(PlatformUtils.GuiRect(3f, 20f, 314f, 120f));
		globals.ShadowTextSmall(PlatformUtils.GuiRect(0f, 30f, 180f, 50f), "Use system mouse\nsensitivity", new Color(2f, 2f, 2f, 1f), eTextAlign.TA_CENTER);
		GUIMy.Rectangle(PlatformUtils.GuiRect(185f, 40f, 30f, 30f));
		gui_settings.s_mouse_use_system = GUI.Toggle(PlatformUtils.GuiRect(185f, 40f, 30f, 30f), gui_settings.s_mouse_use_system, string.Empty);
		globals.ShadowTextSmall(PlatformUtils.GuiRect(5f, 83f, 170f, 50f), "Mouse sensitivity", (!gui_settings.s_mouse_use_system) ? new Color(2f, 2f, 2f, 1f) : new Color(2f, 2f, 2f, 0.25f), eTextAlign.TA_CENTER);
		// Disables the mouse slider while system sensitivity is used, then re-enables GUI so later
		// controls stay interactive.
		GUI.enabled = !gui_settings.s_mouse_use_system;
		gui_settings.s_mouse_sensitivity = GUI.HorizontalSlider(PlatformUtils.GuiRect(185f, 97f, 120f, 22f), gui_settings.s_mouse_sensitivity, 0.25f, 4f);
		GUI.enabled = true;
		GUIMy.Rectangle(PlatformUtils.GuiRect(3f, 155f, 314f, 120f));
		globals.ShadowTextSmall(PlatformUtils.GuiRect(0f, 165f, 180f, 50f), "Use default\ngamepad controls", new Color(2f, 2f, 2f, 1f), eTextAlign.TA_CENTER);
		GUIMy.Rectangle(PlatformUtils.GuiRect(185f, 175f, 30f, 30f));
		gui_settings.s_mac_use_default_gamepad_controlls = GUI.Toggle(PlatformUtils.GuiRect(185f, 175f, 30f, 30f), gui_settings.s_mac_use_default_gamepad_controlls, string.Empty);
		globals.ShadowTextSmall(PlatformUtils.GuiRect(5f, 215f, 170f, 50f), "Keyboard / Gamepad\nsensitivity", new Color(2f, 2f, 2f, 1f), eTextAlign.TA_CENTER);
		gui_settings.s_keyboard_sensitivity = GUI.HorizontalSlider(PlatformUtils.GuiRect(185f, 230f, 120f, 22f), gui_settings.s_keyboard_sensitivity, 1f, 2f);
		if (globals.s_debug && Input.GetJoystickNames().Length > 0)
		{
			globals.ShadowTextSmall(PlatformUtils.GuiRect(5f, 175f, 170f, 20f), Input.GetJoystickNames()[0], new Color(1f, 0f, 0f, 1f), eTextAlign.TA_CENTER);
		}
		// Shifts the volume block up 20 units; it is reset to 0 before the Back button is drawn.
		PlatformUtils.SetGuiOffsetY(-20f);
		GUIMy.Rectangle(PlatformUtils.GuiRect(3f, 303f, 314f, 114f));
		globals.ShadowTextSmall(PlatformUtils.GuiRect(5f, 311f, 170f, 50f), "Music volume", new Color(2f, 2f, 2f, 1f), eTextAlign.TA_CENTER);
		// Takes the snapshot on press so that the release check below can tell whether the effects
		// slider moved during the drag.
		if (Input.GetMouseButtonDown(0))
		{
			this.m_prev_music_volume = this.m_music_volume;
			this.m_prev_sound_volume = this.m_sound_volume;
		}
		float previousVolume = this.m_music_volume;
		this.m_music_volume = GUI.HorizontalSlider(PlatformUtils.GuiRect(185f, 325f, 120f, 22f), this.m_music_volume, 0f, 1f);
		// Music follows the slider live, on every change.
		if (this.m_music_volume != previousVolume && this.m_music)
		{
			this.SetMusicVolume(this.m_music_volume);
		}
		globals.ShadowTextSmall(PlatformUtils.GuiRect(5f, 361f, 170f, 50f), "Effects volume", new Color(2f, 2f, 2f, 1f), eTextAlign.TA_CENTER);
		previousVolume = this.m_sound_volume;
		this.m_sound_volume = GUI.HorizontalSlider(PlatformUtils.GuiRect(185f, 375f, 120f, 22f), this.m_sound_volume, 0f, 1f);
		// Effects volume is applied only when the mouse is released with a changed value, and
		// button_sound plays so the new level can be heard.
		if (Input.GetMouseButtonUp(0))
		{
			if (this.m_prev_sound_volume != this.m_sound_volume)
			{
				gui_settings.ApplySoundVolume();
				this.button_sound.Play();
			}
		}
		PlatformUtils.SetGuiOffsetY(0f);
		// Back or the cancel key saves the standalone values; relative and gyro sensitivity are
		// not written here.
		if (this.m_gui_my.ButtonCancel(PlatformUtils.GuiRect(40f, 425f, 240f, 50f), "Back", (!globals.s_chinese_version) ? "button_small" : "button") || InputMy.GetCancelKey())
		{
			this.m_menu_type = eSettingsMenuType.SMT_MAIN;
			PlayerPrefs.SetFloat("music_volume", this.m_music_volume);
			PlayerPrefs.SetFloat("sound_volume", this.m_sound_volume);
			PlayerPrefs.SetFloat("mouse_sensitivity", gui_settings.s_mouse_sensitivity);
			PlayerPrefs.SetInt("mouse_use_system", (!gui_settings.s_mouse_use_system) ? 0 : 1);
			PlayerPrefs.SetInt("mac_use_default_gamepad_controlls", (!gui_settings.s_mac_use_default_gamepad_controlls) ? 0 : 1);
			PlayerPrefs.SetFloat("keyboard_sensitivity", gui_settings.s_keyboard_sensitivity);
			base.SendMessage("OnLeaveSettings");
		}
	}

	public virtual void GUIPlayerSettings()
	{
		// Scaled portrait layouts draw a slightly oversized background so its border falls outside
		// the 320x480 area.
		if (PlatformUtils.IsGuiScaled() && !PlatformUtils.IsLandscape())
		{
			GUI.Box(PlatformUtils.GuiRect(-3f, -3f, 326f, 486f), string.Empty, new GUIStyle("box_2_dark"));
		}
		else
		{
			GUI.Box(PlatformUtils.GuiRect(0f, 0f, 320f, 480f), string.Empty, new GUIStyle("box_2_dark"));
		}
		// Standalone platforms always get the flat page and ignore m_menu_type.
		if (PlatformUtils.IsStandalone())
		{
			this.GUIPlayerSettingsStandalone();
			return;
		}
		if (this.m_menu_type == eSettingsMenuType.SMT_CALIBRATION)
		{
			this.GUICalibration();
			return;
		}
		if (this.m_menu_type == eSettingsMenuType.SMT_BUTTON_LAYOUT)
		{
			this.GUIButtonLayout();
			return;
		}
		if (this.m_menu_type == eSettingsMenuType.SMT_QUALITY)
		{
			this.GUIQuality();
			return;
		}
		GUI.Box(PlatformUtils.GuiRect(0f, 0f, 320f, 241f), string.Empty, new GUIStyle("box_2_gray_75"));
		globals.ShadowTextSmall(PlatformUtils.GuiRect(50f, 5f, 220f, 30f), "Control", new Color(2f, 2f, 2f, 1f), eTextAlign.TA_CENTER);
		// Maps control type to grid cell: 5 gives cell 1, and anything else gives cell 0.
		int selectedCell = 0;
		if (this.m_controlls_type != 0)
		{
			if (this.m_controlls_type == 5)
			{
				selectedCell = 1;
			}
		}
		else
		{
			selectedCell = 0;
		}
		GUIStyle selectionGridStyle = new GUIStyle("button_small_grid");
		// In the Chinese landscape layout, text is nudged down 4 units while the grid is drawn,
		// then the offset is set back to 0.
		if (globals.s_chinese_version && PlatformUtils.IsLandscape())
		{
			Vector2 contentOffset = selectionGridStyle.contentOffset;
			contentOffset.y = 4f;
			selectionGridStyle.contentOffset = contentOffset;
		}
		string[] contents = gui_settings.s_controls_texts_translated;
		selectedCell = GUI.SelectionGrid(PlatformUtils.GuiRect(-3f, 30f, 326f, 100f), selectedCell, contents, 2, selectionGridStyle);
		if (globals.s_chinese_version && PlatformUtils.IsLandscape())
		{
			Vector2 contentOffset2 = selectionGridStyle.contentOffset;
			contentOffset2.y = 0f;
			selectionGridStyle.contentOffset = contentOffset2;
		}
		// Maps the chosen cell back to a control type: cell 0 gives 0 and cell 1 gives 5.
		if (selectedCell != 0)
		{
			if (selectedCell == 1)
			{
				this.m_controlls_type = 5;
			}
		}
		else
		{
			this.m_controlls_type = 0;
		}
		if (this.m_controlls_type == 5)
		{
			globals.ShadowTextSmall(PlatformUtils.GuiRect(5f, 153f, 170f, 50f), "Sensitivity", new Color(2f, 2f, 2f, 1f), eTextAlign.TA_CENTER);
			// Xperia key navigation on the sensitivity row: Down moves to music (6) and Up to 3,
			// while Left and Right step by 0.25 within [1, max], so 1.5 becomes 1.75. A focus box
			// marks the row.
			if (globals.s_sony_xperia && this.m_button_ix >= 4 && this.m_button_ix <= 5)
			{
				if (!this.m_gui_my.GetKeyDown(KeyCode.DownArrow))
				{
					if (this.m_gui_my.GetKeyDown(KeyCode.UpArrow))
					{
						this.m_button_ix = 3;
					}
				}
				else
				{
					this.m_button_ix = 6;
				}
				Color savedColor = GUI.color;
				if (this.m_gui_my.GetKeyDown(KeyCode.LeftArrow))
				{
					gui_settings.s_relative_sensitivity = Mathf.Clamp(gui_settings.s_relative_sensitivity - 0.25f, 1f, this.m_relative_sensitivity_max);
				}
				else if (this.m_gui_my.GetKeyDown(KeyCode.RightArrow))
				{
					gui_settings.s_relative_sensitivity = Mathf.Clamp(gui_settings.s_relative_sensitivity + 0.25f, 1f, this.m_relative_sensitivity_max);
				}
				GUI.Box(PlatformUtils.GuiRect(5f, 153f, 312f, 52f), string.Empty, new GUIStyle("box_2_empty"));
				GUI.color = savedColor;
			}
			// The slider is drawn after the key handling so it shows key changes. The value is
			// written every pass only when the key already exists; otherwise it is first saved on
			// Back.
			gui_settings.s_relative_sensitivity = GUI.HorizontalSlider(PlatformUtils.GuiRect(185f, 167f, 120f, 22f), gui_settings.s_relative_sensitivity, 1f, this.m_relative_sensitivity_max);
			if (PlayerPrefs.HasKey("relative_sensitivity"))
			{
				PlayerPrefs.SetFloat("relative_sensitivity", gui_settings.s_relative_sensitivity);
			}
			if (globals.s_debug)
			{
				globals.ShadowTextSmall(PlatformUtils.GuiRect(185f, 197f, 120f, 32f), gui_settings.s_relative_sensitivity.ToString("f2"), new Color(2f, 2f, 2f, 1f), eTextAlign.TA_CENTER);
			}
		}
		else if (this.m_controlls_type == 0)
		{
			globals.ShadowTextSmall(PlatformUtils.GuiRect(5f, 153f, 170f, 50f), "Sensitivity", new Color(2f, 2f, 2f, 1f), eTextAlign.TA_CENTER);
			gui_settings.s_gyro_sensitivity = GUI.HorizontalSlider(PlatformUtils.GuiRect(185f, 167f, 120f, 22f), gui_settings.s_gyro_sensitivity, 0.5f, this.m_gyro_sensitivity_max);
			if (PlayerPrefs.HasKey("gyro_sensitivity"))
			{
				PlayerPrefs.SetFloat("gyro_sensitivity", gui_settings.s_gyro_sensitivity);
			}
			if (globals.s_debug)
			{
				globals.ShadowTextSmall(PlatformUtils.GuiRect(185f, 197f, 120f, 32f), gui_settings.s_gyro_sensitivity.ToString("f2"), new Color(2f, 2f, 2f, 1f), eTextAlign.TA_CENTER);
			}
		}
		// Switching to a sub-page returns at once, so the rest of the main page is not drawn in
		// that pass.
		if (PlatformUtils.IsPerformanceOptionEnabled())
		{
			GUI.Box(PlatformUtils.GuiRect(0f, 244f, 320f, 56f), string.Empty, new GUIStyle("box_2_gray_75"));
			if (GUIMy.ButtonStatic(PlatformUtils.GuiRect(0f, 246f, 158f, 50f), "Performance /\nBattery", "button_small"))
			{
				this.m_menu_type = eSettingsMenuType.SMT_QUALITY;
				return;
			}
			if (GUIMy.ButtonStatic(PlatformUtils.GuiRect(162f, 246f, 158f, 50f), "Buttons\nLayout", "button_small"))
			{
				this.m_menu_type = eSettingsMenuType.SMT_BUTTON_LAYOUT;
				return;
			}
		}
		globals.ShadowTextSmall(PlatformUtils.GuiRect(5f, 311f, 170f, 50f), "Music volume", new Color(2f, 2f, 2f, 1f), eTextAlign.TA_CENTER);
		// Takes the press snapshot used by the release check for the effects slider.
		if (Input.GetMouseButtonDown(0))
		{
			this.m_prev_music_volume = this.m_music_volume;
			this.m_prev_sound_volume = this.m_sound_volume;
		}
		float previousVolume = this.m_music_volume;
		// Xperia music row: Left and Right step by 0.1 within [0, 1], and Down or Up moves focus
		// to 7 or 5. The focus box is drawn only in passes where focus stays on this row.
		if (globals.s_sony_xperia && this.m_button_ix == 6)
		{
			if (this.m_gui_my.GetKeyDown(KeyCode.LeftArrow))
			{
				this.m_music_volume = Mathf.Clamp(this.m_music_volume - 0.1f, 0f, 1f);
			}
			else if (this.m_gui_my.GetKeyDown(KeyCode.RightArrow))
			{
				this.m_music_volume = Mathf.Clamp(this.m_music_volume + 0.1f, 0f, 1f);
			}
			if (this.m_gui_my.GetKeyDown(KeyCode.DownArrow))
			{
				this.m_button_ix = 7;
			}
			else if (this.m_gui_my.GetKeyDown(KeyCode.UpArrow))
			{
				this.m_button_ix = 5;
			}
			else
			{
				Color savedColor = GUI.color;
				GUI.Box(PlatformUtils.GuiRect(5f, 310f, 312f, 52f), string.Empty, new GUIStyle("box_2_empty"));
				GUI.color = savedColor;
			}
		}
		this.m_music_volume = GUI.HorizontalSlider(PlatformUtils.GuiRect(185f, 325f, 120f, 22f), this.m_music_volume, 0f, 1f);
		// previousVolume is taken before the key handling, so key steps as well as slider drags
		// reach the music source.
		if (this.m_music_volume != previousVolume && this.m_music)
		{
			this.SetMusicVolume(this.m_music_volume);
		}
		globals.ShadowTextSmall(PlatformUtils.GuiRect(5f, 361f, 170f, 50f), "Effects volume", new Color(2f, 2f, 2f, 1f), eTextAlign.TA_CENTER);
		previousVolume = this.m_sound_volume;
		// Xperia effects row: Left and Right step by 0.1 within [0, 1], and Up returns to music;
		// there is no Down target.
		if (globals.s_sony_xperia && this.m_button_ix == 7)
		{
			if (this.m_gui_my.GetKeyDown(KeyCode.LeftArrow))
			{
				this.m_sound_volume = Mathf.Clamp(this.m_sound_volume - 0.1f, 0f, 1f);
			}
			else if (this.m_gui_my.GetKeyDown(KeyCode.RightArrow))
			{
				this.m_sound_volume = Mathf.Clamp(this.m_sound_volume + 0.1f, 0f, 1f);
			}
			if (this.m_gui_my.GetKeyDown(KeyCode.UpArrow))
			{
				this.m_button_ix = 6;
			}
			else
			{
				Color savedColor = GUI.color;
				GUI.Box(PlatformUtils.GuiRect(5f, 360f, 312f, 52f), string.Empty, new GUIStyle("box_2_empty"));
				GUI.color = savedColor;
			}
		}
		this.m_sound_volume = GUI.HorizontalSlider(PlatformUtils.GuiRect(185f, 375f, 120f, 22f), this.m_sound_volume, 0f, 1f);
		// The listener is updated only on mouse release, and only when the value differs from the
		// press snapshot.
		if (Input.GetMouseButtonUp(0))
		{
			if (this.m_prev_sound_volume != this.m_sound_volume)
			{
				gui_settings.ApplySoundVolume();
				this.button_sound.Play();
			}
		}
		// Back pushes type, zero position and sensitivity to player_controller, then saves them
		// with the volumes; keyboard and mouse values are not written here.
		if (this.m_gui_my.ButtonCancel(PlatformUtils.GuiRect(40f, 425f, 240f, 50f), "Back", (!globals.s_chinese_version) ? "button_small" : "button"))
		{
			this.m_menu_type = eSettingsMenuType.SMT_MAIN;
			player_controller.SetControllsType(this.m_controlls_type);
			PlayerPrefs.SetInt("controlls_type", this.m_controlls_type);
			player_controller.SetControllsZeroPos(this.m_controls_zero_pos);
			PlayerPrefs.SetFloat("controlls_zero_pos", this.m_controls_zero_pos);
			player_controller.SetControllsSensitivity(this.m_controls_sensitivity);
			PlayerPrefs.SetFloat("controlls_sensitivity", this.m_controls_sensitivity);
			PlayerPrefs.SetFloat("relative_sensitivity", gui_settings.s_relative_sensitivity);
			PlayerPrefs.SetFloat("joypad_sensitivity", gui_settings.s_joypad_sensitivity);
			PlayerPrefs.SetFloat("gyro_sensitivity", gui_settings.s_gyro_sensitivity);
			PlayerPrefs.SetFloat("music_volume", this.m_music_volume);
			PlayerPrefs.SetFloat("sound_volume", this.m_sound_volume);
			base.SendMessage("OnLeaveSettings");
		}
	}

	/// <summary>
	/// Returns null while no instance has woken.
	/// </summary>
	public static AudioSource GetMusic() => !(gui_settings.s_instance) ? null : gui_settings.s_instance.m_music;

	/// <summary>
	/// Returns the 0..1 slider value, not the AudioSource volume.
	/// </summary>
	public static float GetMusicVolume() => gui_settings.s_instance.m_music_volume;

	/// <summary>
	/// Listener volume is the ratio times the effects volume, so 0.7 * 0.5 = 0.35; music is
	/// excluded because of ignoreListenerVolume.
	/// </summary>
	public static void ApplySoundVolume() => AudioListener.volume = (gui_settings.s_volume_ratio * gui_settings.s_instance.m_sound_volume);

	/// <summary>
	/// Scales the original music volume, so an original of 0.6 and a slider of 0.5 give 0.3.
	/// Setting both distances to 20000 keeps 3D distance falloff from lowering the music within
	/// that range.
	/// </summary>
	public virtual void SetMusicVolume(float _volume)
	{
		if (this.m_music)
		{
			this.m_music.volume = _volume * this.m_original_music_volume;
			this.m_music.minDistance = 20000f;
			this.m_music.maxDistance = 20000f;
		}
	}

	/// <summary>
	/// Changes the frame rate only when the performance option is enabled: 30 for low quality and
	/// 60 otherwise.
	/// </summary>
	public virtual void ApplyQualitySettings()
	{
		if (PlatformUtils.IsPerformanceOptionEnabled())
		{
			if (gui_settings.s_quality == eQuality.QUALITY_LOW)
			{
				Application.targetFrameRate = 30;
			}
			else
			{
				Application.targetFrameRate = 60;
			}
		}
	}

	/// <summary>
	/// Does nothing outside debug builds. It deletes only the listed keys, some unrelated to this
	/// screen, and leaves the in-memory fields unchanged, so defaults appear only after the next
	/// Awake; unlisted keys such as gyro_sensitivity and graphic_quality_new remain.
	/// </summary>
	public static void ClearSettings()
	{
		if (!globals.s_debug)
		{
			return;
		}
		PlayerPrefs.DeleteKey("controlls_type");
		PlayerPrefs.DeleteKey("controlls_zero_pos");
		PlayerPrefs.DeleteKey("controlls_sensitivity");
		PlayerPrefs.DeleteKey("relative_sensitivity");
		PlayerPrefs.DeleteKey("joypad_sensitivity");
		PlayerPrefs.DeleteKey("keyboard_sensitivity");
		PlayerPrefs.DeleteKey("music_volume");
		PlayerPrefs.DeleteKey("sound_volume");
		PlayerPrefs.DeleteKey("buttons_layout");
		PlayerPrefs.DeleteKey("buttons_layout_landscape");
		PlayerPrefs.DeleteKey("bomb_btn_visible");
		PlayerPrefs.DeleteKey("tutorial_views_cnt2");
		PlayerPrefs.DeleteKey("rate_this_app_done");
		PlayerPrefs.DeleteKey("finished_game_was_shown");
		PlayerPrefs.DeleteKey("VersionCode");
		PlayerPrefs.DeleteKey("PlayerNameOnline");
		PlayerPrefs.DeleteKey("aig_device_id");
		PlayerPrefs.DeleteKey("bomb_damage_inc_a");
		PlayerPrefs.DeleteKey("bomb_damage_inc_d");
	}

	/// <summary>
	/// Landscape and portrait layouts are stored under separate keys with separate defaults, so the
	/// result depends on orientation at call time.
	/// </summary>
	public static void ReadButtonsLayout()
	{
		if (PlatformUtils.IsLandscape())
		{
			if (PlayerPrefs.HasKey("buttons_layout_landscape"))
			{
				gui_settings.s_buttons_layout = PlayerPrefs.GetInt("buttons_layout_landscape");
			}
			else
			{
				gui_settings.s_buttons_layout = 5;
			}
		}
		else if (PlayerPrefs.HasKey("buttons_layout"))
		{
			gui_settings.s_buttons_layout = PlayerPrefs.GetInt("buttons_layout");
		}
		else
		{
			gui_settings.s_buttons_layout = 0;
		}
	}

	public virtual void Main()
	{
	}
}
