/*
 * Runs the game-over screen. Awake sets the music volume from PlayerPrefs and sets up the pointer,
 * ads and cursor, and it may swap in another background texture. OnGUI draws the background, a
 * scaled Game Over title, and Retry and Exit buttons through GUIMy. A button press only sets a
 * flag. A later OnGUI pass sees that flag, resets timeScale, and loads the main menu or the
 * checkpoint, first dropping the texture when s_chinese_version is set. Start clears InputMy and
 * Update advances it each frame.
 */
using UnityEngine;
using UnityScript.Lang;
using System;
using Boo.Lang.Runtime;

[Serializable]
public class gui_game_over_level : MonoBehaviour {
	public GUISkin mySkin;
	private bool m_load_main_menu;
	private bool m_retry;
	private GUIMy m_gui_my;
	public Texture gui_game_over_texture;

	public virtual void Awake()
	{
		// Added in Awake, so m_gui_my exists before any OnGUI pass calls BeginKeys or Button on
		// it.
		m_gui_my = gameObject.AddComponent(typeof(GUIMy)) as GUIMy;

		float music_volume = 1;
		if (PlayerPrefs.HasKey("music_volume"))
			music_volume = PlayerPrefs.GetFloat("music_volume");
		GameObject obj = GameObject.Find("Music");
		AudioSource music_source = obj ? obj.audio : null;
		Input.gyro.enabled = true;
		DTV.SetPointerAsMouse(0);
		DTV.SetPointerTexture("pointing_finger", Vector2.zero);
		if (music_source)
		{
			music_source.ignoreListenerVolume = true;
			music_source.volume = music_volume;
			// With min and max distance both 20000, the music plays at full volume wherever the
			// listener is, and ignoreListenerVolume applies the stored volume unscaled.
			music_source.minDistance = 20000;
			music_source.maxDistance = 20000;
			music_source.Play();
		}
		if (globals.s_chinese_version || PlatformUtils.IsLandscape())
		{
			// The texture is looked up by the inspector texture's name, and the inspector texture
			// stays in use if nothing is returned.
			Texture texture = GUIMy.LoadGUITexture(gui_game_over_texture.name);
			if (texture)
				gui_game_over_texture = texture;
		}
		AdsUtils.ShowAds();
		AdsUtils.RequestFreshAd();
		GUIMy.ShowCursor();
		if (PlatformUtils.IsLandscape())
			PlatformUtils.SetWideGui(true);
	}

	public virtual void Start()
	{
		InputMy.ClearState();
	}

	public virtual void Update()
	{
		InputMy.UpdateState();
	}
	
	public virtual void OnGUI()
	{
		GUI.skin = mySkin;
		GUI.Label(PlatformUtils.GuiRect(160f, 240f, 20f, 20f), " ");
		if (gui_game_over_texture)
		{
			if (PlatformUtils.IsLandscape())
				GUI.DrawTexture(PlatformUtils.GuiRectWide(0, 0, 854f, 480f), gui_game_over_texture);
			else
				GUI.DrawTexture(PlatformUtils.GuiRectFull(globals.s_ads_enabled), gui_game_over_texture);
		}
		// Flags set by the buttons are handled here on a later pass; this branch also draws
		// Loading... in the pass that starts the load.
		if (m_load_main_menu)
		{
			globals.ShadowTextSmall(PlatformUtils.GuiRect(0, 50f, 320f, 50f), "Loading...", new Color(2, 2, 2, 1));
			Time.timeScale = 1f;
			if (globals.s_chinese_version)
			{
				gui_game_over_texture = null;
				Resources.UnloadUnusedAssets();
			}
			globals.LoadLevelMy(globals.s_mainmenu_level_ix, false);
		}
		else if (m_retry)
		{
			Time.timeScale = 1f;
			if (globals.s_chinese_version)
			{
				gui_game_over_texture = null;
				Resources.UnloadUnusedAssets();
			}
			globals.LoadCheckpointAndLevel();
		}
		else
		{
			Matrix4x4 save_matrix = GUI.matrix;
			Rect r = PlatformUtils.GuiRect(0f, 50f, 320f, 80f);
			// The translation keeps the rect's centre fixed under the 1.5x scale. For r =
			// (0,50,320,80), center = (-80,-45), and the centre (160,90) maps to
			// 1.5*(160,90)+(-80,-45) = (160,90).
			Vector3 center = new Vector3(-r.x * 0.5f - r.width * 0.25f, -r.y * 0.5f - r.height * 0.25f, 0);
			GUI.matrix = Matrix4x4.TRS(center, Quaternion.identity, new Vector3(1.5f, 1.5f, 1.5f));
			globals.EmbosedText(r, "Game Over", new Color(0, 0, 0, 1), true);
			GUI.matrix = save_matrix;
			m_gui_my.BeginKeys();
			if (m_gui_my.Button(PlatformUtils.GuiRect(50, 350, 220, 50), "Retry"))
				m_retry = true;
			if (m_gui_my.Button(PlatformUtils.GuiRect(50, 420, 220, 50), "Exit to menu"))
			{
				AdsUtils.HideAds();
				m_load_main_menu = true;
			}
			m_gui_my.EndKeys();
		}
		GUIMy.RenderCursor();
	}

	public virtual void Main()
	{
	}
}
