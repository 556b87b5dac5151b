/*
 * Drives survival mode by repeatedly spawning waves from attack_spline templates found on active
 * child objects. Start collects and sorts the templates, links numbered "_#" group members into
 * chains and restores checkpoint counters. Update then counts down a timer, picks a template that
 * is not cooling down, scales it by the wave count and starts its SpawnAll coroutine. Each
 * template's used_cnt acts as a cooldown that rises on every spawn and decays only when nothing is
 * free. AllAttackersDestroyed cuts the wait short, and OnLevelWin stops spawning and runs the
 * ending sequence.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class GameplaySurvival : MonoBehaviour
{
	/// <summary>
	/// Wave counter, set to 100 in Start or restored from the checkpoint; it scales shot count,
	/// attacker count and the gap between waves.
	/// </summary>
	private int m_waves_cnt;

	[NonSerialized]
	public static GameplaySurvival s_instance;

	private SurvivalAttackInfo[] m_attack_templates;

	private bool m_level_win;

	private bool m_spawning_enabled = true;

	private float m_next_attack_time = 3f;

	private attack_spline m_attack;

	/// <summary>
	/// Template queued for the next spawn, non-null only while a group chain is midway, which skips
	/// the random pick.
	/// </summary>
	private SurvivalAttackInfo m_attack_info;

	/// <summary>
	/// Index of the last spawned template, so the same attack or its group start is not picked
	/// twice in a row; -1 before any spawn.
	/// </summary>
	private int m_last_attack_ix = -1;
	
	public virtual void OnLevelWasLoaded(int level)
	{
		s_instance = null;
	}

	public virtual void Start()
	{
		// Outside survival mode the object switches itself off and clears the singleton, so
		// callers must check s_instance for null.
		if (globals.s_game_mode != (int)eGameMode.GM_SURVIVE)
		{
			s_instance = null;
			gameObject.active = false;
			return;
		}
		s_instance = this;
		SurvivalAttackInfo survivalAttackInfo = null;
		System.Collections.ArrayList template_list = new System.Collections.ArrayList();
		IEnumerator enumerator = transform.GetEnumerator();
		while (enumerator.MoveNext())
		{
			object objectValue = enumerator.Current;
			if (!(objectValue is Transform))
			{
				objectValue = Boo.Lang.Runtime.RuntimeServices.Coerce(objectValue, typeof(Transform));
			}
			Transform child = (Transform)objectValue;
			if (child.gameObject.active && child.GetComponent(typeof(attack_spline)) != null)
			{
				survivalAttackInfo = new SurvivalAttackInfo();
				survivalAttackInfo.attack_template = (attack_spline)child.GetComponent(typeof(attack_spline));
				UnityScript.Lang.UnityRuntimeServices.Update(enumerator, child);
				template_list.Add(survivalAttackInfo);
			}
		}
		if (template_list.Count != 0)
		{
			// Sorting by the name comparer puts group members side by side, so the "_#" linking
			// below can rely on the previous index.
			template_list.Sort(new SurvivalAttackNameComparer());
			m_attack_templates = (SurvivalAttackInfo[])new UnityScript.Lang.Array(template_list).ToBuiltin(typeof(SurvivalAttackInfo));
		}
		else
		{
			template_list = null;
			s_instance = null;
			gameObject.active = false;
			return;
		}
		attack_spline template = null;
		int template_ix = 0;
		int array_length = global::UnityScript.Lang.Extensions.get_length(m_attack_templates);
		while (template_ix < array_length)
		{
			template = m_attack_templates[template_ix].attack_template;
			// Keeps attackers undestroyable until at least a quarter second past their shoot
			// delay, e.g. shoot_delay 1 lifts undestroyable_time to 1.25.
			if (template.shoot_delay + 0.25f > template.undestroyable_time)
			{
				template.undestroyable_time = template.shoot_delay + 0.25f;
			}
			// Starting used_cnt at survival_delay_cnt holds the template back until that many
			// decay passes in Update bring it to zero.
			m_attack_templates[template_ix].used_cnt = template.survival_delay_cnt;
			int marker_pos = template.gameObject.name.IndexOf("_#");
			// A name like "X_#2" marks the second member of a group; index 0 is skipped because it
			// has no predecessor.
			if (marker_pos != -1 && template_ix != 0)
			{
				int group_member_no = global::UnityScript.Lang.UnityBuiltins.parseInt(template.gameObject.name.Substring(marker_pos + 2));
				if (group_member_no > 1)
				{
					m_attack_templates[template_ix - 1].use_next_attack = true;
					// The follow-up delay is the z gap divided by camera speed, so the next member
					// appears as the camera reaches its placed position; a negative gap becomes 0.
					m_attack_templates[template_ix - 1].next_attack_delay = Mathf.Max(0, (template.transform.position.z - m_attack_templates[template_ix - 1].attack_template.transform.position.z) / camera_movement.s_speed);
					// Points a member back to its group's first index, e.g. member 3 at index 7
					// gets start 5.
					m_attack_templates[template_ix].group_attack_start_ix = template_ix - group_member_no + 1;
				}
			}
			template_ix++;
		}
		m_waves_cnt = 100;
		if (globals.s_load_check_point)
		{
			OnLoadCheckPoint();
		}
		else if (gui_main_menu.s_initialized)
		{
			OnClearCheckPoint();
		}
	}

	public virtual void OnLoadCheckPoint()
	{
		// The wave-count key gates every per-template key, so OnClearCheckPoint deleting only it
		// makes the rest ignored.
		if (PlayerPrefs.HasKey("swavescnt"))
		{
			m_waves_cnt = PlayerPrefs.GetInt("swavescnt", m_waves_cnt);
			int template_ix = 0;
			int array_length = global::UnityScript.Lang.Extensions.get_length(m_attack_templates);
			while (template_ix < array_length)
			{
				if (PlayerPrefs.HasKey("sattucnt" + template_ix.ToString()))
				{
					m_attack_templates[template_ix].used_cnt = PlayerPrefs.GetInt("sattucnt" + template_ix.ToString(), m_attack_templates[template_ix].used_cnt);
				}
				if (PlayerPrefs.HasKey("sattaswt" + template_ix.ToString()))
				{
					m_attack_templates[template_ix].attack_template.weapon_type = (EnemyWeaponType)PlayerPrefs.GetInt("sattaswt" + template_ix.ToString(), (int)m_attack_templates[template_ix].attack_template.weapon_type);
				}
				if (PlayerPrefs.HasKey("sattwu" + template_ix.ToString()))
				{
					m_attack_templates[template_ix].was_used = PlayerPrefs.GetInt("sattwu" + template_ix.ToString(), m_attack_templates[template_ix].was_used);
				}
				template_ix++;
			}
		}
	}

	public virtual void OnSaveCheckPoint()
	{
		PlayerPrefs.SetInt("swavescnt", m_waves_cnt);
		int template_ix = 0;
		int array_length = global::UnityScript.Lang.Extensions.get_length(m_attack_templates);
		while (template_ix < array_length)
		{
			// Keys are the prefix plus the template index, so saved values only line up while the
			// sorted template order stays the same.
			PlayerPrefs.SetInt("sattucnt" + template_ix.ToString(), m_attack_templates[template_ix].used_cnt);
			PlayerPrefs.SetInt("sattaswt" + template_ix.ToString(), (int)m_attack_templates[template_ix].attack_template.weapon_type);
			PlayerPrefs.SetInt("sattwu" + template_ix.ToString(), m_attack_templates[template_ix].was_used);
			template_ix++;
		}
	}

	public static void OnClearCheckPoint()
	{
		PlayerPrefs.DeleteKey("swavescnt");
	}

	private bool IsGroupAttackUsed(int _attack_ix)
	{
		// True when the attack is a later group member whose group start is still cooling down.
		bool is_used = m_attack_templates[_attack_ix].group_attack_start_ix != -1;
		if (is_used)
		{
			is_used = m_attack_templates[m_attack_templates[_attack_ix].group_attack_start_ix].used_cnt > 0;
		}
		return is_used;
	}

	public virtual void Update()
	{
		if (player_controller.s_paused || m_level_win || !m_spawning_enabled)
		{
			return;
		}
		m_next_attack_time -= Time.deltaTime;
		if (!(m_next_attack_time > 0f))
		{
			int attack_ix;
			if (m_attack_info == null)
			{
				// A random pick that fails the checks (cooling down, repeated, group busy, or the
				// previous attack's group start) gets one more random try.
				attack_ix = UnityEngine.Random.Range(0, global::UnityScript.Lang.Extensions.get_length(m_attack_templates));
				if (m_attack_templates[attack_ix].used_cnt != 0 || attack_ix == m_last_attack_ix || IsGroupAttackUsed(attack_ix) || (m_last_attack_ix != -1 && m_attack_templates[m_last_attack_ix].group_attack_start_ix == attack_ix))
				{
					attack_ix = UnityEngine.Random.Range(0, global::UnityScript.Lang.Extensions.get_length(m_attack_templates));
				}
				if (m_attack_templates[attack_ix].used_cnt != 0 || attack_ix == m_last_attack_ix || IsGroupAttackUsed(attack_ix) || (m_last_attack_ix != -1 && m_attack_templates[m_last_attack_ix].group_attack_start_ix == attack_ix))
				{
					int free_ix = 0;
					while (free_ix < global::UnityScript.Lang.Extensions.get_length(m_attack_templates))
					{
						if (m_attack_templates[free_ix].used_cnt == 0 && m_attack_templates[free_ix].group_attack_start_ix == -1)
						{
							attack_ix = free_ix;
							break;
						}
						free_ix++;
					}
					// With nothing free, every cooldown drops by one and the first index other
					// than the last attack and its group start is taken, even if still cooling.
					if (free_ix == global::UnityScript.Lang.Extensions.get_length(m_attack_templates))
					{
						for (int decay_ix = 0; decay_ix < global::UnityScript.Lang.Extensions.get_length(m_attack_templates); decay_ix++)
						{
							m_attack_templates[decay_ix].used_cnt = Mathf.Max(0, m_attack_templates[decay_ix].used_cnt - 1);
						}
						for (int fallback_ix = 0; fallback_ix < global::UnityScript.Lang.Extensions.get_length(m_attack_templates); fallback_ix++)
						{
							if (fallback_ix != m_last_attack_ix && (m_last_attack_ix == -1 || m_attack_templates[m_last_attack_ix].group_attack_start_ix != fallback_ix))
							{
								attack_ix = fallback_ix;
								break;
							}
						}
					}
				}
				if (m_attack_templates[attack_ix].group_attack_start_ix != -1)
				{
					attack_ix = m_attack_templates[attack_ix].group_attack_start_ix;
				}
				m_attack_info = m_attack_templates[attack_ix];
				m_last_attack_ix = attack_ix;
			}
			m_attack_info.used_cnt++;
			m_attack = m_attack_info.attack_template;
			float spawn_z = camera_movement.s_camera_pos.z;
			if (PlatformUtils.IsLandscape())
			{
				spawn_z += camera_movement.s_landscape_z_offset;
			}
			Vector3 position = m_attack.transform.position;
			position.z = spawn_z;
			m_attack.transform.position = position;
			// Truncates 1 + waves/10, e.g. 100 waves gives 11 shots and 125 gives 13.
			m_attack.shoots_cnt = (int)(1f + (float)m_waves_cnt * 0.1f);
			// A reused template steps its weapon once per spawn; on first use it steps once at
			// difficulty 1 and twice above, only while weapon_type is below 7.
			if (m_attack_info.was_used != 0)
			{
				m_attack.SetNextSurvivalWeapon();
			}
			else
			{
				m_attack_info.was_used = 1;
				if (globals.s_difficulty > 0 && (int)m_attack.weapon_type < 7)
				{
					m_attack.SetNextSurvivalWeapon();
					if (globals.s_difficulty > 1)
					{
						m_attack.SetNextSurvivalWeapon();
					}
				}
			}
			// Caps attackers at 2 + waves/4, e.g. 27 at wave 100, never above the template's own
			// count.
			m_attack.SetAttackerCount(Mathf.Min(m_attack.attacker_count, 2f + (float)m_waves_cnt * 0.25f));
			m_attack.PrepareChildsAttacksForSurvival();
			m_attack.StartCoroutine_Auto(m_attack.SpawnAll());
			m_waves_cnt++;
			// Continues a group chain only if the next member is not cooling down; that member
			// then spawns after next_attack_delay without a new pick.
			if (m_attack_info.use_next_attack && m_attack_templates[m_last_attack_ix + 1].used_cnt == 0)
			{
				m_next_attack_time = m_attack_info.next_attack_delay;
				m_last_attack_ix++;
				m_attack_info = m_attack_templates[m_last_attack_ix];
				return;
			}
			// With the wave count starting at 100 the subtraction is always 3, e.g. a 10-second
			// attack leaves 7 seconds, and the gap never drops below 2.
			m_next_attack_time = Mathf.Max(2f, m_attack.GetTotalAttackTime() - Mathf.Min(3f, (float)m_waves_cnt * 0.25f));
			m_attack_info = null;
		}
	}

	public virtual void AllAttackersDestroyed(attack_spline _attack)
	{
		// Only ends the wait early when no chain member is queued, so group timing is kept; the
		// next Update then spawns at once.
		if (m_attack == _attack && m_attack_info == null)
		{
			m_next_attack_time = 0f;
			m_attack = null;
		}
	}

	public virtual IEnumerator OnLevelWin()
	{
		m_level_win = true;
		yield return new WaitForSeconds(2f);
		player_controller.s_instance.StartCoroutine_Auto(player_controller.s_instance.ShowInfoText("Mission Completed", false, null));
		yield return new WaitForSeconds(3f);
		globals.s_instance.StartCoroutine_Auto(globals.s_instance.CheckAchievementsInGame());
		yield return new WaitForSeconds(2f);
		if ((bool)BonusManager.s_instance)
		{
			BonusManager.s_instance.StartCoroutine_Auto(BonusManager.s_instance.SpawnMultiBonus(eBonusType.BONUS_BOSS_10, camera_movement.s_camera_pos + camera_movement.s_camera_transform.forward * ((!PlatformUtils.IsLandscape()) ? 100f : (100f + camera_movement.s_landscape_z_offset))));
		}
		yield return new WaitForSeconds(5f);
		if ((bool)player_controller.s_instance)
		{
			player_controller.s_instance.StartCoroutine_Auto(player_controller.s_instance.OnLevelWin());
		}
	}

	public virtual void SetSpawningEnabled(bool _spawning_enabled)
	{
		m_spawning_enabled = _spawning_enabled;
	}

	public virtual void OnSpawningEnable()
	{
		SetSpawningEnabled(true);
	}

	public virtual void OnSpawningDisable()
	{
		SetSpawningEnabled(false);
	}

	public virtual void Main()
	{
	}
}
