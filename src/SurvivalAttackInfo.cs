/*
 * A serializable record that holds an attack template with usage counters, a follow-up attack flag
 * and delay, and a group start index.
 */
using UnityEngine;
[System.Serializable]
public class SurvivalAttackInfo
{
    public attack_spline attack_template = null;
    public int used_cnt = 0;
    public bool use_next_attack = false;
    public float next_attack_delay = 0.0f;
    public int group_attack_start_ix = -1;
    public int was_used = 0;
}
