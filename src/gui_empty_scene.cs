/*
 * Draws a Loading... label, and on the fifth OnGUI call loads the level whose index is in the
 * static s_load_level_ix.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class gui_empty_scene : MonoBehaviour {
	public GUISkin mySkin;
	public static int s_load_level_ix = 2;
	private int frame_cnt;

	public virtual void Awake()
	{
		frame_cnt = 0;
	}

	public virtual void OnGUI()
	{
		if (mySkin)
			GUI.skin = mySkin;
		globals.ShadowTextSmall(PlatformUtils.GuiRect(0, 50f, 320f, 50f), "Loading...", new Color(2, 2, 2, 1));
		// Equality means the load is requested only once; OnGUI can run several times per frame,
		// so this counts calls rather than frames.
		if (frame_cnt == 5)
			Application.LoadLevel(s_load_level_ix);
		frame_cnt++;
	}

	public virtual void Main()
	{
	}
}
