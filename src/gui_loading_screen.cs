/*
 * Shows a loading screen and then loads the level index after the current one. On level 0, Awake
 * can force landscape from a stored preference. It may also swap the texture and builds the
 * mission name from the level index. OnGUI draws the texture, a Loading... label, the mission name
 * and the mode and difficulty. Only OnGUI calls where GUIMy.IsEventOfThisFrame holds advance
 * frame_cnt. Once the count passes 5, the next level loads, except that on level 0 it can wait, up
 * to a count of 120, for the landscape layout to apply.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System;

[Serializable]
public class gui_loading_screen : MonoBehaviour {
	public GUISkin mySkin;
	public Texture loading_texture;
	public bool show_loading_text	= true;
	public bool full_screen		= true;
	private int frame_cnt;
	private string m_mission_name	= " ";

	public virtual void Awake()
	{
		frame_cnt = 0;

		if (PlatformUtils.IsPortraitLandscapeChangeEnabled() && Application.loadedLevel == 0)
		{
			string pref_name = "xperia_screen_orientation";
			// A stored 0 means landscape. With no stored value, IsSonyXperiaPlay devices default
			// to 0 and others to 1.
			int default_val = globals.IsSonyXperiaPlay() ? 0 : 1;
			int value = PlayerPrefs.GetInt(pref_name, default_val);
			if (value == 0)
				Screen.orientation = ScreenOrientation.LandscapeLeft;
		}

		if (globals.s_chinese_version || PlatformUtils.IsLandscape())
		{
			Texture texture = GUIMy.LoadGUITexture(loading_texture.name);
			if (texture)
				loading_texture = texture;
		}

		if (show_loading_text)
		{
			// Two level indices map to each mission. With a first index of 3, levels 3 and 4 give
			// mission 0 and levels 5 and 6 give mission 1. Outside the list, m_mission_name stays
			// a single space.
			int mission_ix = (Application.loadedLevel - globals.s_first_mission_level_ix) / 2;
			if (mission_ix >= 0 && mission_ix < globals.s_mission_info_list.Length)
				m_mission_name = globals.s_mission_info_list[mission_ix].mission_name + "\n" + globals.s_mission_info_list[mission_ix].mission_name_2;
		}
		GUIMy.HideCursor();
		if (PlatformUtils.IsLandscape())
			PlatformUtils.SetWideGui(true);
		DTV.SetPointerTexture("Pointer_Invisible_128", Vector2.zero);

		AdsUtils.ShowAds();
		AdsUtils.RequestFreshAd();
	}

	public virtual void OnGUI()
	{
		if (mySkin)
			GUI.skin = mySkin;
		if (loading_texture)
		{
			GUI.Label(PlatformUtils.GuiRect(160f, 240f, 20f, 20f), " ");
			if (full_screen)
				GUI.DrawTexture(PlatformUtils.GuiRectFull(), loading_texture, ScaleMode.StretchToFill, false, 0);
			else
				GUI.DrawTexture(PlatformUtils.GuiRect(0, 0, 320f, 480f), loading_texture, ScaleMode.ScaleAndCrop);
		}

		if (show_loading_text)
		{
			globals.ShadowTextSmall(PlatformUtils.GuiRect(0, 50f, 320f, 50f), "Loading...", new Color(2, 2, 2, 1));

			Matrix4x4 save_matrix = GUI.matrix;

			Vector3 center = Vector3.zero;
			Rect r = PlatformUtils.GuiRect(0, (PlatformUtils.IsLandscape() ? 360f : 375f), 320f, 60f);
			center = new Vector3(-r.x * 0.5f - r.width * 0.25f, -r.y * 0.5f - r.height * 0.25f, 0f);
			GUI.matrix = Matrix4x4.TRS(center, Quaternion.identity, new Vector3(1.5f, 1.5f, 1.5f));
			globals.EmbosedText(r, m_mission_name, new Color(0, 0, 0, 1), false);
			GUI.matrix = save_matrix;
			
			globals.EmbosedText(PlatformUtils.GuiRect(0, (PlatformUtils.IsLandscape() ? 425f : 440f), 320f, 40f), 
				(globals.IsArcade() ? "Arcade" : "Survival") + " - " + globals.GetDifficultyText(), new Color(0.2f, 0.1f, 0.05f, 1), false);
		}

		// Calls that fail this check neither count nor load, so several OnGUI calls in one frame
		// do not advance frame_cnt more than once.
		if (GUIMy.IsEventOfThisFrame())
		{
			if (frame_cnt > 5)
			{
				if (PlatformUtils.IsPortraitLandscapeChangeEnabled() && Application.loadedLevel == 0)
				{
					if (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight)
					{
						// The screen reports landscape but the GUI is not landscape yet, so this
						// waits another call. Once frame_cnt reaches 120, the load goes ahead
						// anyway.
						if (!PlatformUtils.IsLandscape() && frame_cnt < 120)
						{
							frame_cnt++;
							return;
						}
					}
				}
				if (globals.s_chinese_version)
				{
					// Clearing the reference before UnloadUnusedAssets lets the texture be freed
					// before the next level loads.
					loading_texture = null;
					Resources.UnloadUnusedAssets();
				}
				// Loads the next level index, so this scene has to sit directly before the scene
				// it introduces in the build order.
				Application.LoadLevel(Application.loadedLevel+1);
			}
			frame_cnt++;
		}
	}

	public virtual void Main()
	{
	}
}
