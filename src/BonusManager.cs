using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns the pick-ups (bonus_prefabs holds one template per eBonusType) at the player's flying
/// height, hands each to the player when the plane flies over it (the item's OnPickUp, then
/// player_controller.OnBonusPickUp) and drops those the camera has left behind. Boss kills drop a
/// shower of them. The bonus drop counter is kept at checkpoints.
/// </summary>
[Serializable]
public class BonusManager : MonoBehaviour
{
	[NonSerialized]
	public static BonusManager s_instance;

	public bonus[] bonus_prefabs;

	public float pick_radius = 8f;

	/// <summary>
	/// What a boss drops, one picked at random for each item.
	/// </summary>
	public eBonusType[] multi_bonus_types = new eBonusType[] { eBonusType.BONUS_COIN_50, eBonusType.BONUS_COIN_100, eBonusType.BONUS_HEALTH, eBonusType.BONUS_WEAPON };

	public float multi_bonus_delay = 0.2f;

	public float scatter_radius = 15f;

	private List<bonus> m_bonuses = new List<bonus>();

	private List<eBonusType> m_bonus_types = new List<eBonusType>();

	public virtual void Awake()
	{
		s_instance = this;
	}

	public virtual void SpawnBonus(eBonusType _bonus_type, Vector3 _pos, bool _ground, bool _scatter)
	{
		bonus prefab = ((int)_bonus_type < bonus_prefabs.Length) ? bonus_prefabs[(int)_bonus_type] : null;
		if (!prefab)
		{
			return;
		}
		bonus item = null;
		for (int i = 0; i < m_bonuses.Count; i++)
		{
			if ((bool)m_bonuses[i] && !m_bonuses[i].gameObject.active && m_bonus_types[i] == _bonus_type)
			{
				item = m_bonuses[i];
				break;
			}
		}
		if (!item)
		{
			item = (bonus)UnityEngine.Object.Instantiate(prefab);
			item.transform.parent = null;
			m_bonuses.Add(item);
			m_bonus_types.Add(_bonus_type);
		}
		if (_scatter)
		{
			_pos += new Vector3(UnityEngine.Random.Range(-scatter_radius, scatter_radius), 0f, UnityEngine.Random.Range(-scatter_radius, scatter_radius));
		}
		// Ground objects drop their bonus from below: it comes up to the plane like any other.
		_pos.y = player_controller.s_player_height;
		item.transform.position = _pos;
		item.gameObject.SetActiveRecursively(true);
	}

	public virtual IEnumerator SpawnMultiBonus(eBonusType _bonus_type, Vector3 _pos)
	{
		int cnt = (_bonus_type != eBonusType.BONUS_BOSS_5) ? 10 : 5;
		for (int i = 0; i < cnt; i++)
		{
			SpawnBonus(multi_bonus_types[UnityEngine.Random.Range(0, multi_bonus_types.Length)], _pos, false, true);
			yield return new WaitForSeconds(multi_bonus_delay);
		}
	}

	public virtual void LateUpdate()
	{
		if (player_controller.s_paused || !player_controller.s_instance)
		{
			return;
		}
		Vector3 player_pos = player_controller.s_player_pos;
		for (int i = 0; i < m_bonuses.Count; i++)
		{
			bonus item = m_bonuses[i];
			if (!item || !item.gameObject.active)
			{
				continue;
			}
			Vector3 delta = item.transform.position - player_pos;
			delta.y = 0f;
			if (delta.sqrMagnitude < pick_radius * pick_radius)
			{
				item.OnPickUp();
				player_controller.s_instance.OnBonusPickUp(m_bonus_types[i]);
				item.gameObject.SetActiveRecursively(false);
			}
			else if (item.transform.position.z < camera_movement.s_camera_pos.z - 60f)
			{
				item.gameObject.SetActiveRecursively(false);
			}
		}
	}

	public virtual void OnSaveCheckPoint()
	{
		PlayerPrefs.SetInt("bonus_cnt" + globals.GetGMSufix(), globals.s_house_bonus_cnt);
	}

	/// <summary>
	/// Back at a checkpoint: the drop counter as it was, and no pick-up of the later play left.
	/// </summary>
	public virtual void OnLoadCheckPoint()
	{
		globals.s_house_bonus_cnt = PlayerPrefs.GetInt("bonus_cnt" + globals.GetGMSufix(), globals.s_house_bonus_freq);
		for (int i = 0; i < m_bonuses.Count; i++)
		{
			if ((bool)m_bonuses[i])
			{
				m_bonuses[i].gameObject.SetActiveRecursively(false);
			}
		}
	}
}
