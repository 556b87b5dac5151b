/*
 * Pools enemy objects for each manager and keeps one static list of every live enemy across all
 * managers. Awake registers up to 20 managers. Start fills the pool with the prefab in slot 0 plus
 * inactive clones, and SpawnEnemy hands out an inactive pooled enemy and appends it to the shared
 * active array. SpawnDynamicEnemy appends enemies created elsewhere, DeactivateEnemy removes them,
 * and UpdateInternalAll updates each active one. Spawn and kill counts are also reported to
 * globals.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class EnemyManager : MonoBehaviour
{
	public EnemyInfo enemy_prefab;

	/// <summary>
	/// Pool size, which counts the prefab itself as the first entry.
	/// </summary>
	public int enemy_cnt = 100;

	public eEnemyType enemy_type = eEnemyType.ET_NONE;

	public static EnemyManager[] s_enemy_mng_list;

	public static int s_enemy_mng_cnt;

	private EnemyInfo[] m_enemy_array;

	/// <summary>
	/// Pool slot where SpawnEnemy starts its search; it moves past each enemy handed out.
	/// </summary>
	private int m_active_ix;

	private int m_spawned_cnt;

	private int m_killed_cnt;

	/// <summary>
	/// Shared by all managers, with a capacity of 100. The first s_active_enemy_cnt entries are
	/// live, and each enemy's index set through SetEnemyIx is its slot here.
	/// </summary>
	private static EnemyInfo[] s_active_enemy_array;

	private static int s_active_enemy_cnt;

	public virtual void OnDestroy()
	{
		// Statics survive scene loads, so they are cleared when the scene's managers go, before
		// the next scene's Awake; that Awake then reallocates them because the count is zero.
		s_enemy_mng_cnt = 0;
		s_enemy_mng_list = null;
		s_active_enemy_array = null;
		s_active_enemy_cnt = 0;
	}

	public virtual void Awake()
	{
		// The first manager to wake allocates the shared arrays; managers past the 20th are not
		// registered.
		if (s_enemy_mng_cnt == 0)
		{
			s_enemy_mng_list = new EnemyManager[20];
			s_active_enemy_array = new EnemyInfo[100];
			s_active_enemy_cnt = 0;
		}
		if (s_enemy_mng_cnt < 20)
		{
			s_enemy_mng_list[s_enemy_mng_cnt] = this;
			s_enemy_mng_cnt++;
		}
	}

	public virtual void Start()
	{
		if (!enemy_prefab)
		{
			return;
		}
		if (!enemy_prefab.dynamic_spawn && enemy_cnt != 0)
		{
			GameObject gameObject = null;
			m_enemy_array = new EnemyInfo[enemy_cnt];
			// The prefab itself becomes pool entry 0, and PrefabInit runs before cloning, so each
			// clone copies the prefab's prepared state.
			m_enemy_array[0] = enemy_prefab;
			enemy_prefab.PrefabInit();
			for (int i = 1; i < enemy_cnt; i++)
			{
				gameObject = UnityEngine.Object.Instantiate(enemy_prefab.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
				m_enemy_array[i] = gameObject.GetComponent<EnemyInfo>();
				m_enemy_array[i].SetEnemyManager(this);
				m_enemy_array[i].InternalInit();
				gameObject.SetActiveRecursively(state: false);
			}
		}
		// Runs for dynamic-spawn prefabs too, and leaves the prefab itself inactive.
		enemy_prefab.SetEnemyManager(this);
		enemy_prefab.InternalInit();
		enemy_prefab.gameObject.SetActiveRecursively(state: false);
	}

	public virtual EnemyInfo SpawnEnemy(Vector3 pos, Quaternion rot)
	{
		if (s_active_enemy_cnt >= 100)
		{
			return null;
		}
		EnemyInfo enemyInfo = null;
		// Tries the remembered slot first, then scans the other enemy_cnt-1 slots with
		// wrap-around; with 4 slots and slot 2 busy, it checks 3, then 0, then 1.
		if (!m_enemy_array[m_active_ix].gameObject.active)
		{
			enemyInfo = m_enemy_array[m_active_ix];
		}
		else
		{
			for (int i = 1; i < enemy_cnt; i++)
			{
				m_active_ix++;
				if (m_active_ix >= enemy_cnt)
				{
					m_active_ix = 0;
				}
				if (!m_enemy_array[m_active_ix].gameObject.active)
				{
					enemyInfo = m_enemy_array[m_active_ix];
					break;
				}
			}
		}
		if ((bool)enemyInfo)
		{
			enemyInfo.SetEnemyIx(s_active_enemy_cnt);
			// Steps past the chosen slot so the next spawn starts at the following one.
			m_active_ix++;
			if (m_active_ix >= enemy_cnt)
			{
				m_active_ix = 0;
			}
			s_active_enemy_array[s_active_enemy_cnt] = enemyInfo;
			s_active_enemy_cnt++;
			if (!RuntimeServices.ToBool(enemyInfo.IsFriend()))
			{
				globals.StatsEnemySpawned(enemy_type);
			}
			m_spawned_cnt++;
			return enemyInfo;
		}
		return null;
	}

	public virtual void IncrementKilledCounter()
	{
		globals.StatsEnemyKilled(enemy_type);
		m_killed_cnt++;
	}

	public virtual int GetKilledCount()
	{
		return m_killed_cnt;
	}

	public virtual int GetSpawnedCount()
	{
		return m_spawned_cnt;
	}

	public static int SpawnDynamicEnemy(EnemyInfo _spawned_enemy)
	{
		if (s_active_enemy_cnt >= 100)
		{
			return -1;
		}
		s_active_enemy_array[s_active_enemy_cnt] = _spawned_enemy;
		s_active_enemy_cnt++;
		// Returns the new slot, which is the index DeactivateEnemy expects; the early return gives
		// -1 when all 100 slots are taken.
		return s_active_enemy_cnt - 1;
	}

	public static void DeactivateEnemy(int enemy_ix)
	{
		if (s_active_enemy_cnt <= 0)
		{
			MonoBehaviour.print("FATAL ERROR : static function DeactivateEnemy(enemy_ix : int)");
			s_active_enemy_cnt = 0;
			return;
		}
		// Swap-remove: the last live enemy moves into the freed slot and is told its new index, so
		// order is not kept; with 5 live, removing index 1 moves entry 4 into slot 1.
		if (enemy_ix != s_active_enemy_cnt - 1)
		{
			s_active_enemy_array[enemy_ix] = s_active_enemy_array[s_active_enemy_cnt - 1];
			s_active_enemy_array[enemy_ix].SetEnemyIx(enemy_ix);
		}
		else
		{
			s_active_enemy_array[enemy_ix] = null;
		}
		s_active_enemy_cnt--;
	}

	public static void UpdateInternalAll()
	{
		for (int i = 0; i < s_active_enemy_cnt; i++)
		{
			s_active_enemy_array[i].UpdateInternal();
		}
	}

	public virtual void Main()
	{
	}
}
