using System;
using UnityEngine;

/// <summary>
/// Something that the player can shoot down or bomb: it takes damage (its health grows with the
/// difficulty), and at 0 it explodes, scores, may drop a bonus, counts in the kill statistics
/// (structures by their own type; units through their EnemyManager) and tells its object
/// OnDestroyMy before it goes.
/// </summary>
[Serializable]
public class destroyable : MonoBehaviour
{
	public float health = 30f;

	public int score = 100;

	public eExplosionSetType explosion_type = eExplosionSetType.EXPLOSION_SET_PLANE;

	/// <summary>
	/// Ground objects explode on the ground (or the water, layer 4), others in the air.
	/// </summary>
	public bool ground_object;

	/// <summary>
	/// The kind counted for objects that no EnemyManager spawns (buildings, tents...).
	/// </summary>
	public eEnemyType enemy_type = eEnemyType.ET_NONE;

	/// <summary>
	/// Drops bonus_type on every globals.s_house_bonus_freq-th kill of such objects.
	/// </summary>
	public bool drop_bonus;

	public eBonusType bonus_type = eBonusType.BONUS_COIN_10;

	private float m_health;

	private float m_undestroyable_timer;

	private bool m_destroyed;

	public virtual void Awake()
	{
		ResetDestroyable(0f);
	}

	/// <summary>
	/// Full health again; damage is ignored for the first _undestroyable_time seconds.
	/// </summary>
	public virtual void ResetDestroyable(float _undestroyable_time)
	{
		m_health = health * globals.s_diff_enemy_health_ratio;
		m_undestroyable_timer = _undestroyable_time;
		m_destroyed = false;
	}

	public virtual void Update()
	{
		if (m_undestroyable_timer > 0f)
		{
			m_undestroyable_timer -= Time.deltaTime;
		}
	}

	public virtual void OnDamage(float _damage)
	{
		if (m_destroyed || m_undestroyable_timer > 0f)
		{
			return;
		}
		m_health -= _damage;
		if (m_health <= 0f)
		{
			OnKilled();
		}
	}

	private void OnKilled()
	{
		m_destroyed = true;
		ExplosionSet explosion_set = ExplosionSetList.GetExplosionSet(explosion_type);
		if ((bool)explosion_set)
		{
			explosion_set.PlayExplosion(gameObject, (!ground_object) ? null : collider);
		}
		if (score != 0 && (bool)player_controller.s_instance)
		{
			player_controller.s_instance.OnAddScore((int)(score * globals.s_diff_score_mp));
		}
		if (enemy_type != eEnemyType.ET_NONE)
		{
			globals.StatsEnemyKilled(enemy_type);
		}
		if (drop_bonus && (bool)BonusManager.s_instance)
		{
			globals.s_house_bonus_cnt--;
			if (globals.s_house_bonus_cnt <= 0)
			{
				globals.s_house_bonus_cnt = globals.s_house_bonus_freq;
				if (ground_object)
				{
					bonus.SpawnGroundBonus(bonus_type, transform.position);
				}
				else
				{
					bonus.SpawnBonus(bonus_type, transform.position);
				}
			}
		}
		gameObject.SendMessage("OnDestroyMy", SendMessageOptions.DontRequireReceiver);
		// A part tells the structures above it, which count their lost parts (destroyed_counter,
		// destroyed_counter2).
		if ((bool)transform.parent)
		{
			transform.parent.SendMessageUpwards("OnPathDestroy", null, SendMessageOptions.DontRequireReceiver);
			transform.parent.SendMessageUpwards("OnObjectDestroyed", null, SendMessageOptions.DontRequireReceiver);
		}
		gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Sent by a destroyed_counter2 when the parts that it counts are gone: it dies at once.
	/// </summary>
	public virtual void OnForcedDestroy()
	{
		if (!m_destroyed)
		{
			OnKilled();
		}
	}
}
