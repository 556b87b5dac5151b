using System;
using UnityEngine;

/// <summary>
/// One enemy (or escort) unit of an EnemyManager's pool: the attack that spawns it places and arms
/// it; while active it is in the manager's table (updated each frame) and in the unit registry of
/// globals (targets of turrets and homing rockets). Killed, it counts for its manager; left
/// behind by the camera, it just goes back to the pool.
/// </summary>
[Serializable]
public class EnemyInfo : MonoBehaviour
{
	public bool dynamic_spawn;

	/// <summary>
	/// A unit of the player's side: not counted as an enemy.
	/// </summary>
	public bool friend;

	public eActiveEnemyType active_enemy_type = eActiveEnemyType.AET_ENEMY_AIR;

	/// <summary>
	/// How far behind the camera the unit may fall before it leaves.
	/// </summary>
	public float despawn_distance = 60f;

	private EnemyManager m_enemy_manager;

	private int m_enemy_ix = -1;

	private int m_unit_ix = -1;

	private attack_spline m_attack;

	private weapons m_weapons;

	private destroyable m_destroyable;

	private SplineControllerEx m_spline_controller;

	/// <summary>
	/// Readies the pool's template before it is cloned: a WeaponsDef mounts its weapon set's
	/// weapons on this unit's cannons.
	/// </summary>
	public virtual void PrefabInit()
	{
		WeaponsDef weapons_def = (WeaponsDef)GetComponent(typeof(WeaponsDef));
		if ((bool)weapons_def)
		{
			weapons_def.SetWeaponSet(WeaponSetList.GetWeaponSet(weapons_def.weapon_set_type));
			weapons_def.PrefabInit(transform);
		}
	}

	public virtual void SetEnemyManager(EnemyManager _enemy_manager)
	{
		m_enemy_manager = _enemy_manager;
	}

	public virtual void InternalInit()
	{
		m_weapons = (weapons)GetComponentInChildren(typeof(weapons));
		m_destroyable = (destroyable)GetComponent(typeof(destroyable));
		m_spline_controller = (SplineControllerEx)GetComponent(typeof(SplineControllerEx));
		m_enemy_ix = -1;
		m_unit_ix = -1;
	}

	public virtual void SetEnemyIx(int _enemy_ix)
	{
		m_enemy_ix = _enemy_ix;
	}

	public virtual bool IsFriend()
	{
		return friend;
	}

	/// <summary>
	/// Puts the unit handed out by its manager into play for an attack: placed, active, at full
	/// health, armed with the attack's weapon strength and shot count.
	/// </summary>
	public virtual void Spawn(Vector3 _pos, Quaternion _rot, attack_spline _attack)
	{
		m_attack = _attack;
		transform.position = _pos;
		transform.rotation = _rot;
		gameObject.SetActiveRecursively(true);
		if ((bool)globals.s_instance)
		{
			m_unit_ix = globals.s_instance.AddEnemy(gameObject, active_enemy_type);
		}
		if ((bool)m_destroyable)
		{
			m_destroyable.ResetDestroyable(_attack.undestroyable_time);
		}
		// OnSpawn restarts the unit's scripts (its weapons too) before the attack arms it.
		gameObject.BroadcastMessage("OnSpawn", SendMessageOptions.DontRequireReceiver);
		gameObject.BroadcastMessage("TurretEnable", SendMessageOptions.DontRequireReceiver);
		if ((bool)m_weapons)
		{
			m_weapons.SetShootDelay(_attack.shoot_delay);
			m_weapons.shoots_cnt = _attack.shoots_cnt;
			m_weapons.bullets_add = (int)_attack.weapon_type + ((!friend) ? globals.s_diff_enemy_bullets_cnt_add : 0);
			m_weapons.EnableShooting(true);
		}
	}

	public virtual void UpdateInternal()
	{
		if ((bool)m_spline_controller)
		{
			m_spline_controller.UpdateInternal();
		}
		if (transform.position.z < camera_movement.s_camera_pos.z - despawn_distance)
		{
			Leave();
			gameObject.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Sent by its destroyable when it is shot down.
	/// </summary>
	public virtual void OnDestroyMy()
	{
		if (m_enemy_ix == -1)
		{
			return;
		}
		if (!friend)
		{
			m_enemy_manager.IncrementKilledCounter();
			globals.s_destroyed_enemies_count++;
		}
		Leave();
	}

	private void Leave()
	{
		if (m_enemy_ix != -1)
		{
			EnemyManager.DeactivateEnemy(m_enemy_ix);
			m_enemy_ix = -1;
		}
		if (m_unit_ix != -1 && (bool)globals.s_instance)
		{
			globals.s_instance.RemoveEnemy(m_unit_ix);
			m_unit_ix = -1;
		}
		if ((bool)m_weapons)
		{
			m_weapons.EnableShooting(false);
		}
		if ((bool)m_attack)
		{
			m_attack.OnAttackerLeft();
			m_attack = null;
		}
	}
}
