/*
 * Fires once when the camera reaches it and the current game mode allows it, then either starts
 * the level win or saves a checkpoint.
 */
using UnityEngine;
using System;

[Serializable]
public class checkpoint : MonoBehaviour 
{
	public bool level_end = false;
	public bool arcade = true;
	public bool survival = true;

	bool m_trigerred = false;
	
	public virtual void OnTriggerEnterMy() {
		if (m_trigerred) return;

		if (globals.IsSurvival() && !survival) return;
		if (globals.IsArcade() && !arcade) return;

		m_trigerred = true;
		// The level's end is won: the mode's win sequence saves the level end itself.
		if (level_end) {
			if (globals.IsSurvival() && GameplaySurvival.s_instance)
				GameplaySurvival.s_instance.StartCoroutine_Auto(GameplaySurvival.s_instance.OnLevelWin());
			else
				player_controller.s_instance.StartCoroutine_Auto(player_controller.s_instance.OnLevelWin());
			return;
		}
		// level_end is always false here, because the level-end branch has already returned.
		player_controller.SaveCheckpointStatic( level_end );
	}
}
