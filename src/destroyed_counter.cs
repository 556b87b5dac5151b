/*
 * Counts down OnPathDestroy calls from destroyed_count, copied in Awake, and sends OnDestroyMy to
 * this GameObject once the count reaches zero or below.
 */
using System;
using UnityEngine;

[Serializable]
public class destroyed_counter : MonoBehaviour {
    public int destroyed_count;
    public bool show_health;
    private int m_destroyed_cnt;

    public virtual void Awake() {
        m_destroyed_cnt = destroyed_count;
    }

    public virtual void OnPathDestroy() {
        m_destroyed_cnt--;
        if (m_destroyed_cnt <= 0)
            gameObject.SendMessage("OnDestroyMy");
    }

    public virtual void ShowGuiHealth() {}
}
