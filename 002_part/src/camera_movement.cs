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
}
