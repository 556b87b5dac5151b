using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A set of cannons that fire bullets: automatically at cannon_firerate shots a second while
/// shooting is enabled (main guns, turrets, enemy and side planes), as a bomb that then reloads for
/// 1 / cannon_firerate seconds, or as a spread salvo (rockets).
/// </summary>
[Serializable]
public class weapons : MonoBehaviour
{
	public Transform[] cannon_list;

	public bullet bullet_prefab;

	/// <summary>
	/// Shots a second; for a bomb, reloads a second.
	/// </summary>
	public float cannon_firerate = 5f;

	/// <summary>
	/// Seconds before the first shot after a spawn.
	/// </summary>
	public float shoot_delay;

	/// <summary>
	/// Layers that the bullets can hit.
	/// </summary>
	public LayerMask layer_mask = -1;

	/// <summary>
	/// Angle between the bullets of one cannon's shot, and between the rockets of a salvo.
	/// </summary>
	public float spread_angle = 10f;

	/// <summary>
	/// Bullets added to each cannon's shot (stronger enemy weapons).
	/// </summary>
	[NonSerialized]
	public int bullets_add;

	/// <summary>
	/// Shots left before the cannons stop; 0 means no limit.
	/// </summary>
	[NonSerialized]
	public int shoots_cnt;

	private bool m_shooting;

	private float m_shoot_timer;

	private int m_shots_done;

	private bool m_bomb_reloading;

	private float m_bomb_reload_timer;

	private List<bullet> m_bullets = new List<bullet>();

	public virtual void Awake()
	{
		m_shoot_timer = shoot_delay;
	}

	/// <summary>
	/// The unit carrying the weapons came into play: the cannons start firing after shoot_delay.
	/// </summary>
	public virtual void OnSpawn()
	{
		m_shooting = true;
		m_shoot_timer = shoot_delay;
		m_shots_done = 0;
		m_bomb_reloading = false;
	}

	public virtual void EnableShooting(bool _enable)
	{
		m_shooting = _enable;
	}

	public virtual bool IsShootingEnabled()
	{
		return m_shooting;
	}

	public virtual void SetShootDelay(float _shoot_delay)
	{
		m_shoot_timer = _shoot_delay;
	}

	public virtual void Update()
	{
		if (!m_shooting || Time.deltaTime == 0f || (shoots_cnt != 0 && m_shots_done >= shoots_cnt))
		{
			return;
		}
		m_shoot_timer -= Time.deltaTime;
		if (m_shoot_timer <= 0f)
		{
			m_shoot_timer += 1f / cannon_firerate;
			m_shots_done++;
			for (int i = 0; i < cannon_list.Length; i++)
			{
				FireCannon(i, Quaternion.identity);
			}
		}
	}

	/// <summary>
	/// One shot of cannon _ix: 1 + bullets_add bullets, fanned out around the cannon's direction.
	/// </summary>
	private void FireCannon(int _ix, Quaternion _rot)
	{
		Transform cannon = cannon_list[_ix];
		if (!cannon || !bullet_prefab)
		{
			return;
		}
		int bullets_cnt = 1 + bullets_add;
		for (int i = 0; i < bullets_cnt; i++)
		{
			Quaternion fan = Quaternion.Euler(0f, spread_angle * (i - (bullets_cnt - 1) * 0.5f), 0f);
			bullet b = GetFreeBullet();
			b.EmitBullet(transform, cannon.position, cannon.rotation * _rot * fan, layer_mask.value);
			BulletsManager.AddBullet(b);
		}
	}

	private bullet GetFreeBullet()
	{
		for (int i = 0; i < m_bullets.Count; i++)
		{
			if ((bool)m_bullets[i] && !m_bullets[i].gameObject.active)
			{
				return m_bullets[i];
			}
		}
		bullet b = (bullet)UnityEngine.Object.Instantiate(bullet_prefab);
		b.transform.parent = null;
		m_bullets.Add(b);
		return b;
	}

	public virtual bool IsBombReloading()
	{
		return m_bomb_reloading;
	}

	/// <summary>
	/// Seconds of the reload done so far; times cannon_firerate it is the part of the reload bar
	/// that is filled.
	/// </summary>
	public virtual float GetBombReloadTimer()
	{
		return m_bomb_reload_timer;
	}

	/// <summary>
	/// Drops the bomb from every cannon, then reloads while the player's HUD bar fills.
	/// </summary>
	public virtual IEnumerator OnBombFire(Quaternion _rot)
	{
		if (m_bomb_reloading)
		{
			yield break;
		}
		m_bomb_reloading = true;
		for (int i = 0; i < cannon_list.Length; i++)
		{
			FireCannon(i, _rot);
		}
		player_controller player = player_controller.s_instance;
		float reload_time = 1f / cannon_firerate;
		m_bomb_reload_timer = 0f;
		player.StartCoroutine_Auto(player.ShowBombReloadBar(true));
		while (m_bomb_reload_timer < reload_time)
		{
			m_bomb_reload_timer = Mathf.Min(reload_time, m_bomb_reload_timer + Time.deltaTime);
			player.UpdateBombReloadBar();
			yield return null;
		}
		m_bomb_reloading = false;
		player.StartCoroutine_Auto(player.ShowBombReloadBar(false));
	}

	/// <summary>
	/// A salvo: one rocket from each cannon, 1 / cannon_firerate seconds apart, fanned out by
	/// spread_angle. The first rocket leaves at once.
	/// </summary>
	public virtual IEnumerator SpreadCannonFire()
	{
		int cnt = cannon_list.Length;
		for (int i = 0; i < cnt; i++)
		{
			if (i != 0)
			{
				yield return new WaitForSeconds(1f / cannon_firerate);
			}
			FireCannon(i, Quaternion.Euler(0f, spread_angle * (i - (cnt - 1) * 0.5f), 0f));
		}
	}
}
