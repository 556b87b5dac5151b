using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// An attack of the level: when the camera reaches its trigger (arcade) or the survival director
/// picks it, it spawns attacker_count units from the attacker's EnemyManager pool at spawn_position
/// from its place, spawn_interval seconds apart and spawn_offset apart, armed with its weapon strength, shot
/// count and shoot delay, then starts its child attacks. With a spline, each unit flies that path
/// (moved by spawn_offset and by as much as the attack itself has moved since the level began). It
/// tells GameplaySurvival when all its attackers are gone.
/// </summary>
[Serializable]
public class attack_spline : MonoBehaviour
{
	public EnemyManager attacker;

	public int attacker_count = 1;

	public float spawn_interval = 0.5f;

	/// <summary>
	/// Where the first attacker appears, relative to the attack.
	/// </summary>
	public Vector3 spawn_position = Vector3.zero;

	/// <summary>
	/// Step from one attacker's place to the next one's.
	/// </summary>
	public Vector3 spawn_offset = Vector3.zero;

	/// <summary>
	/// Played (and counted for the kill percentage) in the arcade mode.
	/// </summary>
	public bool arcade = true;

	public attack_spline[] childs_attacks;

	/// <summary>
	/// The path of its attackers (their SplineControllerEx follows it); none: they fly on their own.
	/// </summary>
	public Spline spline;

	public float shoot_delay;

	/// <summary>
	/// Shots of each attacker; 0 means no limit.
	/// </summary>
	public int shoots_cnt;

	/// <summary>
	/// Seconds that a new attacker cannot be damaged.
	/// </summary>
	public float undestroyable_time;

	/// <summary>
	/// Survival waves that pass before this attack is picked the first time.
	/// </summary>
	public int survival_delay_cnt;

	public EnemyWeaponType weapon_type = EnemyWeaponType.EWT_0;

	/// <summary>
	/// Seconds the attack lasts after its last attacker came.
	/// </summary>
	public float attack_time = 5f;

	private int m_attacker_count;

	private int m_attackers_in_play;

	private Vector3 m_start_pos;

	public virtual void Awake()
	{
		m_attacker_count = attacker_count;
		m_start_pos = transform.position;
	}

	public virtual void OnTriggerEnterMy()
	{
		if (globals.IsArcade() && arcade)
		{
			StartCoroutine_Auto(SpawnAll());
		}
	}

	public virtual void SetAttackerCount(float _attacker_count)
	{
		m_attacker_count = (int)_attacker_count;
	}

	public virtual void SetNextSurvivalWeapon()
	{
		if (weapon_type < EnemyWeaponType.EWT_7)
		{
			weapon_type++;
		}
	}

	/// <summary>
	/// The child attacks of a survival wave take its shots and weapons, and no more attackers.
	/// </summary>
	public virtual void PrepareChildsAttacksForSurvival()
	{
		for (int i = 0; i < childs_attacks.Length; i++)
		{
			attack_spline child = childs_attacks[i];
			if ((bool)child)
			{
				child.shoots_cnt = shoots_cnt;
				child.weapon_type = weapon_type;
				child.SetAttackerCount(Mathf.Min(child.attacker_count, m_attacker_count));
			}
		}
	}

	public virtual float GetTotalAttackTime()
	{
		float child_time = 0f;
		for (int i = 0; i < childs_attacks.Length; i++)
		{
			if ((bool)childs_attacks[i])
			{
				child_time = Mathf.Max(child_time, childs_attacks[i].GetTotalAttackTime());
			}
		}
		return Mathf.Max(0, m_attacker_count - 1) * spawn_interval + attack_time + child_time;
	}

	public virtual IEnumerator SpawnAll()
	{
		for (int i = 0; i < m_attacker_count; i++)
		{
			if (i != 0)
			{
				yield return new WaitForSeconds(spawn_interval);
			}
			EnemyInfo enemy = attacker.SpawnEnemy(transform.position, transform.rotation);
			if ((bool)enemy)
			{
				m_attackers_in_play++;
				enemy.Spawn(transform.position + spawn_position + spawn_offset * i, transform.rotation, this);
				SplineControllerEx path = (SplineControllerEx)enemy.GetComponent(typeof(SplineControllerEx));
				if ((bool)spline && (bool)path)
				{
					path.StartSpline(spline, transform.position - m_start_pos + spawn_offset * i);
				}
			}
		}
		for (int i = 0; i < childs_attacks.Length; i++)
		{
			if ((bool)childs_attacks[i])
			{
				childs_attacks[i].StartCoroutine_Auto(childs_attacks[i].SpawnAll());
			}
		}
	}

	/// <summary>
	/// One of its attackers was shot down or left the screen.
	/// </summary>
	public virtual void OnAttackerLeft()
	{
		m_attackers_in_play--;
		if (m_attackers_in_play == 0 && (bool)GameplaySurvival.s_instance)
		{
			GameplaySurvival.s_instance.AllAttackersDestroyed(this);
		}
	}
}
