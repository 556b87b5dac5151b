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

		// A checkpoint skipped for the current mode returns before it is marked, so it stays
		// armed.
		if (globals.IsSurvival() && !survival) return;
		if (globals.IsArcade() && !arcade) return;

		m_trigerred = true;
		player_controller.SaveCheckpointStatic( level_end );
	}
}
