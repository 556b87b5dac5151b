using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A special weapon of the player, in a HUD slot. upgrade holds its charges (bought in the shop,
/// picked up as bonuses, saved at checkpoints). This base class is the timed kind (timewarp,
/// shield): one charge keeps the weapon's flag raised for active_time seconds; the timewarp slows
/// the world meanwhile, the shield makes the player immune (player_controller reads the flags).
/// The subclasses in PlayerSpecialWeapons.cs are the toggled and one-shot kinds.
/// </summary>
[Serializable]
public class PlayerSpecialWeapon : MonoBehaviour
{
	public eSpecialWeaponType weapon_type;

	public eSpecialWeaponType weapon_slot;

	/// <summary>
	/// PlayerPrefs key of the charges ("" = not saved).
	/// </summary>
	public string game_state_name = string.Empty;

	public int upgrade;

	public float active_time = 8f;

	/// <summary>
	/// Time.timeScale while a timewarp is active.
	/// </summary>
	public float timewarp_time_scale = 0.4f;

	/// <summary>
	/// Shown while the weapon is active (the shield bubble).
	/// </summary>
	public GameObject active_object;

	public GUITexture gui_mac_icon;

	public GUITexture gui_mac_active_icon;

	public GUIQuadObj gui_quad_icon;

	public GUIQuadObj gui_quad_counter;

	public GUIQuadObj gui_quad_active_icon;

	public GUIQuadObj gui_quad_xperia_icon;

	/// <summary>
	/// One bit per weapon type (1 &lt;&lt; weapon_type) while it is active.
	/// </summary>
	[NonSerialized]
	public static int s_special_weapons_flags;

	public const int SW_FLAG_TIMEWARP = 1 << (int)eSpecialWeaponType.SW_TIMEWARP;

	public const int SW_FLAG_SHIELD = 1 << (int)eSpecialWeaponType.SW_SHIELD;

	/// <summary>
	/// The weapons that take the main cannon's place while they are on.
	/// </summary>
	private const int SW_FLAGS_NO_CANNON = (1 << (int)eSpecialWeaponType.SW_LIGHTING) | (1 << (int)eSpecialWeaponType.SW_SPHERE) | (1 << (int)eSpecialWeaponType.SW_TRAIL);

	protected int m_weapon_flag;

	public virtual void Awake()
	{
		m_weapon_flag = 1 << (int)weapon_type;
		s_special_weapons_flags &= ~m_weapon_flag;
		if (active_object)
		{
			active_object.SetActiveRecursively(false);
		}
	}

	public static bool IsCannonEnabled()
	{
		return (s_special_weapons_flags & SW_FLAGS_NO_CANNON) == 0;
	}

	public virtual bool IsWeaponActive()
	{
		return (s_special_weapons_flags & m_weapon_flag) != 0;
	}

	/// <summary>
	/// A charge left, or on (so that it can be switched off).
	/// </summary>
	public virtual bool IsActivable()
	{
		return upgrade > 0 || IsWeaponActive();
	}

	public virtual void UpgradeWeapon()
	{
		upgrade = Mathf.Min(upgrade + 1, player_controller.s_max_sw_upgrade);
		player_controller.s_instance.UpdateSpecialWeaponTextures();
	}

	public virtual void InitWeapon()
	{
		s_special_weapons_flags &= ~m_weapon_flag;
		if (active_object)
		{
			active_object.SetActiveRecursively(false);
		}
	}

	public virtual void ActivateWeapon()
	{
		if (IsWeaponActive() || upgrade <= 0)
		{
			return;
		}
		PlatformUtils.LockFingerId();
		PlatformUtils.ClearDoubleTapTimer();
		upgrade--;
		StartCoroutine_Auto(ActiveTime());
	}

	private IEnumerator ActiveTime()
	{
		s_special_weapons_flags |= m_weapon_flag;
		if (active_object)
		{
			active_object.SetActiveRecursively(true);
		}
		if (weapon_type == eSpecialWeaponType.SW_TIMEWARP)
		{
			Time.timeScale = timewarp_time_scale;
		}
		player_controller.s_instance.UpdateSpecialWeaponTextures();
		// Counted in the player's time: the timewarp slows the world, not its own clock; a pause
		// stops it.
		float timer = active_time;
		while (timer > 0f)
		{
			if (Time.timeScale != 0f)
			{
				timer -= Time.deltaTime / Time.timeScale;
			}
			yield return null;
		}
		while (player_controller.s_paused)
		{
			yield return null;
		}
		s_special_weapons_flags &= ~m_weapon_flag;
		if (active_object)
		{
			active_object.SetActiveRecursively(false);
		}
		if (weapon_type == eSpecialWeaponType.SW_TIMEWARP)
		{
			Time.timeScale = 1f;
		}
		player_controller.s_instance.UpdateSpecialWeaponTextures();
	}

	public virtual void SidePlanesDestroyed()
	{
	}

	public virtual void SidePlanesActivated()
	{
	}

	public virtual void HideGui()
	{
		if (gui_quad_icon)
		{
			gui_quad_icon.Visible = false;
		}
		if (gui_quad_counter)
		{
			gui_quad_counter.Visible = false;
		}
		if (gui_quad_active_icon)
		{
			gui_quad_active_icon.Visible = false;
		}
		if (gui_quad_xperia_icon)
		{
			gui_quad_xperia_icon.Visible = false;
		}
	}

	/// <summary>
	/// The slot's HUD button: the icon (the active icon while on), dimmed without a charge, and the
	/// counter of charges (digits atlas, 32 units a digit).
	/// </summary>
	public virtual void UpdateGui()
	{
		bool active = IsWeaponActive();
		if (gui_quad_icon)
		{
			gui_quad_icon.Visible = !active || !gui_quad_active_icon;
			gui_quad_icon.Alpha = IsActivable() ? 1f : 0.3f;
		}
		if (gui_quad_active_icon)
		{
			gui_quad_active_icon.Visible = active;
		}
		if (gui_quad_counter)
		{
			gui_quad_counter.Visible = true;
			gui_quad_counter.UV = new Vector2(32f * Mathf.Clamp(upgrade, 0, 9), gui_quad_counter.UV.y);
		}
		if (gui_quad_xperia_icon)
		{
			gui_quad_xperia_icon.Visible = globals.s_sony_xperia;
		}
	}
}
