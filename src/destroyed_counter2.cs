/*
 * Two-stage countdown: each OnObjectDestroyed call decrements a counter; at zero the first stage
 * messages this GameObject and may rearm for a stage that messages secondary_object. run_events
 * picks RunEvents over OnForcedDestroy.
 */
using System;
using UnityEngine;

[Serializable]
public class destroyed_counter2 : MonoBehaviour {
    public int destroyed_count;
    public bool run_events;
    public int secondary_count;
    public GameObject secondary_object;
    private int m_destroyed_cnt;
    private bool m_secondary;

    public virtual void Awake() {
        m_destroyed_cnt = destroyed_count;
    }

    public virtual void OnObjectDestroyed() {
        m_destroyed_cnt--;
        if (m_destroyed_cnt <= 0)
        {
            if (m_secondary)
            {
                if (run_events)
                    secondary_object.SendMessage("RunEvents");
                else
                    secondary_object.SendMessage("OnForcedDestroy");
            }
            else
            {
                if (run_events)
                    gameObject.SendMessage("RunEvents");
                else
                    gameObject.SendMessage("OnForcedDestroy");

                // Without a secondary object or count, later calls keep re-sending to this
                // GameObject.
                if (secondary_object && secondary_count != 0)
                {
                    m_secondary = true;
                    // With counts 2 then 3, two calls fire the first stage and three more fire the
                    // second.
                    m_destroyed_cnt = secondary_count;
                }
            }
        }
    }
}
