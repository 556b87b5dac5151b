using System;
using UnityEngine;

/// <summary>
/// A projectile: flies straight along its rotation (or turns toward an enemy when homing) and
/// damages the first thing it overlaps, on the layers it was fired at, except its shooter.
/// </summary>
[Serializable]
public class bullet : MonoBehaviour
{
	public float speed = 150f;

	public float damage = 10f;

	public float life_time = 2f;

	public float hit_radius = 2f;

	public bool homing;

	public float homing_turn_speed = 4f;

	public explosion explosion_hit;

	private Transform m_transform;

	private Transform m_sender;

	private int m_layer_mask = -1;

	private float m_life;

	private Transform m_target;

	/// <summary>
	/// Fires the bullet from _pos along _rot. _layer_mask says which layers it can hit (-1: all);
	/// the shooter's own object is never hit.
	/// </summary>
	public virtual void EmitBullet(Transform _sender, Vector3 _pos, Quaternion _rot, int _layer_mask)
	{
		m_transform = transform;
		m_sender = (!_sender) ? null : _sender.root;
		m_layer_mask = _layer_mask;
		m_life = life_time;
		m_transform.position = _pos;
		m_transform.rotation = _rot;
		m_target = null;
		if (homing && (bool)globals.s_instance)
		{
			m_target = globals.s_instance.GetRandomEnemyTransform(eActiveEnemyType.AET_ENEMY_ALL, m_transform);
		}
		gameObject.SetActiveRecursively(true);
	}

	public virtual void UpdateInternal()
	{
		float dt = Time.deltaTime;
		if (dt == 0f)
		{
			return;
		}
		m_life -= dt;
		if (m_life <= 0f)
		{
			gameObject.SetActiveRecursively(false);
			return;
		}
		if ((bool)m_target && m_target.gameObject.active)
		{
			Quaternion to_target = Quaternion.LookRotation(m_target.position - m_transform.position);
			m_transform.rotation = Quaternion.Slerp(m_transform.rotation, to_target, Mathf.Clamp01(homing_turn_speed * dt));
		}
		m_transform.position = m_transform.position + m_transform.forward * (speed * dt);
		foreach (Collider other in Physics.OverlapSphere(m_transform.position, hit_radius))
		{
			if (((1 << other.gameObject.layer) & m_layer_mask) == 0 || other.transform.root == m_sender)
			{
				continue;
			}
			other.gameObject.SendMessage("OnDamage", damage, SendMessageOptions.DontRequireReceiver);
			if ((bool)explosion_hit)
			{
				explosion_hit.OnExplosion(m_transform.position);
			}
			gameObject.SetActiveRecursively(false);
			return;
		}
	}
}
