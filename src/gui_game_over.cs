/*
 * Registers itself as s_instance and deactivates its object in Awake. Once activated again, each
 * OnGUI call resets timeScale to 1 and loads the game-over level through globals.LoadLevelMy.
 */
using UnityEngine;
using UnityScript.Lang;
using System;
using Boo.Lang.Runtime;

//UnityScript VERSION
[Serializable]
public class gui_game_over : MonoBehaviour {
	public GUISkin mySkin;
	public static gui_game_over s_instance;

	public virtual void Awake()
	{
		s_instance = this;
		gameObject.active = false;

		Input.gyro.enabled = true;
		DTV.SetPointerAsMouse(0);
		DTV.SetPointerTexture("pointing_finger", Vector2.zero);
	}

	public virtual void OnGUI()
	{
		GUI.skin = mySkin;
		Time.timeScale = 1f;
		globals.LoadLevelMy(globals.s_gameover_level_ix, false);
	}

	public virtual void Main()
	{
	}
}
