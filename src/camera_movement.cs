using UnityEngine;

public partial class camera_movement : MonoBehaviour {
	/// <summary>
	/// Debug start: fires every level trigger at once, so the whole level's attacks are in play from
	/// the start (checkpoints too only when _with_checkpoints).
	/// </summary>
	public virtual void OnResolveTriggers(bool _with_checkpoints) {
		for(; m_trigger_ix < trigger_list.Length; m_trigger_ix++) {
			if(_with_checkpoints || !trigger_list[m_trigger_ix].GetComponent(typeof(checkpoint)))
				trigger_list[m_trigger_ix].gameObject.SendMessage("OnTriggerEnterMy");
		}
	}

	/// <summary>
	/// The shake that StartShake began, laid over the rotation that this frame gave the camera: it
	/// swings to the other side every frame and dies away over s_shake_len seconds.
	/// </summary>
	public virtual void LateUpdate() {
		if(player_controller.s_paused || Time.deltaTime == 0 || s_shake_time >= s_shake_len)
			return;
		s_shake_time += Time.deltaTime;
		s_shake_act = -s_shake_act;
		s_shake_rot = Quaternion.Euler(s_shake_act * Mathf.Max(0, 1 - s_shake_time / s_shake_len));
		s_camera_transform.rotation = s_camera_transform.rotation * s_shake_rot;
	}
}
