/*
 * Turns keyboard, gamepad and axis readings into per-frame menu and gameplay queries, all held in
 * static state. UpdateState is meant to run once per frame before the queries: it copies the
 * current axis-button and trigger values into the previous-state arrays, reduces new readings to
 * -1, 0 or 1, and on standalone builds re-detects the controller type. The Get*Key methods combine
 * Unity Input calls with s_mac_controller_type to choose which buttons count. GetAxisRaw feeds
 * both the reduced axis buttons and the raw-axis getters. ClearState zeroes all of this state and
 * resets Unity's axes.
 */
using System;
using UnityEngine;

[Serializable]
public class InputMy : MonoBehaviour
{

	[NonSerialized]
	public static int[] s_axis_button_h = new int[4];

	[NonSerialized]
	public static int[] s_axis_button_v = new int[4];

	[NonSerialized]
	public static string[] s_axis_name_h = new string[] { "Horizontal", "HorizontalJoystick", "HorizontalDPad", "HorizontalUnused" };

	[NonSerialized]
	public static string[] s_axis_name_v = new string[] { "Vertical", "VerticalJoystick", "VerticalDPad", "VerticalUnused" };

	[NonSerialized]
	public static int s_trigger_left;

	[NonSerialized]
	public static int s_trigger_left_prev_state;

	[NonSerialized]
	public static int s_trigger_right;

	[NonSerialized]
	public static int s_trigger_right_prev_state;

	[NonSerialized]
	public static int[] s_axis_button_h_prev_state = new int[4];

	[NonSerialized]
	public static int[] s_axis_button_v_prev_state = new int[4];

	[NonSerialized]
	public static string[] s_special_weapon_input_name = new string[] { "swTimewarp2", "swRockets2", "swLighting2", "swShield2" };

	[NonSerialized]
	public static string[] s_special_weapon_input_name_mac_generic = new string[] { "swTimewarpGamepad", "swRocketsGamepad", "swLightingGamepad", "swShieldGamepad" };

	[NonSerialized]
	public static KeyCode[] s_special_weapon_keycode_mac_xbox360 = new KeyCode[] { KeyCode.JoystickButton19, KeyCode.JoystickButton18, KeyCode.JoystickButton16, KeyCode.JoystickButton17 };

	[NonSerialized]
	public static KeyCode[] s_special_weapon_keycode_mac_ps3 = new KeyCode[] { KeyCode.JoystickButton12, KeyCode.JoystickButton15, KeyCode.JoystickButton14, KeyCode.JoystickButton13 };

	[NonSerialized]
	public static KeyCode[] s_special_weapon_keycode_dtv = new KeyCode[4] { KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.UpArrow };

	/// <summary>
	/// Only the first three axis names are read; the fourth entry never is.
	/// </summary>
	[NonSerialized]
	private static int s_axis_cnt = 3;

	[NonSerialized]
	private static bool s_locked;

	[NonSerialized]
	public static MacControllerType s_mac_controller_type = MacControllerType.MCT_NONE;

	[NonSerialized]
	private static float s_last_mac_controller_check_time;

	public static bool GetAcceptKey()
	{
		// Keyboard accepts on key down, while the controller mappings accept on release.
		return ((globals.s_sony_xperia && Input.GetKeyDown(KeyCode.JoystickButton0)) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space) || (s_mac_controller_type == MacControllerType.MCT_GENERIC && Input.GetButtonUp("Confirm")) || (s_mac_controller_type == MacControllerType.MCT_XBOX360 && Input.GetKeyUp(KeyCode.JoystickButton16)) || (s_mac_controller_type == MacControllerType.MCT_PS3 && Input.GetKeyUp(KeyCode.JoystickButton14))) ? true : false;
	}

	public static bool GetCancelKey()
	{
		// Follows the GetAcceptKey pattern: key down for keyboard and Xperia, button up for
		// controller mappings.
		return ((globals.s_sony_xperia && Input.GetKeyDown(KeyCode.JoystickButton3)) || Input.GetKeyDown(KeyCode.Escape) || (s_mac_controller_type == MacControllerType.MCT_GENERIC && Input.GetButtonUp("Cancel")) || (s_mac_controller_type == MacControllerType.MCT_XBOX360 && Input.GetKeyUp(KeyCode.JoystickButton17)) || (s_mac_controller_type == MacControllerType.MCT_PS3 && Input.GetKeyUp(KeyCode.JoystickButton13))) ? true : false;
	}

	public static bool GetPauseControllerButton()
	{
		// Pause fires on button down; with MCT_NONE or DTV it always returns false.
		return ((s_mac_controller_type == MacControllerType.MCT_GENERIC && Input.GetButtonDown("Pause")) || (s_mac_controller_type == MacControllerType.MCT_XBOX360 && (Input.GetKeyDown(KeyCode.JoystickButton9) || Input.GetKeyDown(KeyCode.JoystickButton10))) || s_mac_controller_type == MacControllerType.MCT_PS3 && (Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.JoystickButton3))) ? true : false;
	}

	public static bool GetBombKey()
	{
		// Triggers count only on the frame they cross from released to pressed.
		return ((!Input.GetButtonDown("Bomb1") && !Input.GetButtonDown("Bomb2") && ((s_mac_controller_type != MacControllerType.MCT_GENERIC || (!Input.GetButtonDown("BombGamepad1") && !Input.GetButtonDown("BombGamepad2"))) && ((s_mac_controller_type != MacControllerType.MCT_XBOX360 || !Input.GetKeyDown(KeyCode.JoystickButton13)) && ((s_mac_controller_type != MacControllerType.MCT_PS3 || (!Input.GetKeyDown(KeyCode.JoystickButton8) && !Input.GetKeyDown(KeyCode.JoystickButton9) && !Input.GetKeyDown(KeyCode.JoystickButton10))) && ((s_trigger_left == 0 || s_trigger_left_prev_state != 0) && (s_trigger_right == 0 || s_trigger_right_prev_state != 0))))))) ? false : true;
	}

	public static bool GetSpecialWeaponKey(eSpecialWeaponType _weapon_type)
	{
		// Weapon types above 3 always return false; the name and key tables hold four entries.
		return ((int)_weapon_type <= 3 && (Input.GetButtonDown(s_special_weapon_input_name[(int)_weapon_type]) || (s_mac_controller_type == MacControllerType.MCT_GENERIC && Input.GetButtonDown(s_special_weapon_input_name_mac_generic[(int)_weapon_type])) || (s_mac_controller_type == MacControllerType.MCT_XBOX360 && Input.GetKeyDown(s_special_weapon_keycode_mac_xbox360[(int)_weapon_type])) || (s_mac_controller_type == MacControllerType.MCT_PS3 && Input.GetKeyDown(s_special_weapon_keycode_mac_ps3[(int)_weapon_type])) || (s_mac_controller_type == MacControllerType.DTV && Input.GetKeyDown(s_special_weapon_keycode_dtv[(int)_weapon_type])))) ? true : false;
	}

	public static bool GetSelectWeaponKey()
	{
		// Reports the held state on every frame, while GetSelectWeaponKeyDown reports only the
		// frame of the press.
		return ((!Input.GetButton("swSelectKey") && ((s_mac_controller_type != MacControllerType.MCT_GENERIC || !Input.GetButton("swSelectGamepad")) && ((s_mac_controller_type != MacControllerType.MCT_XBOX360 || !Input.GetKey(KeyCode.JoystickButton14)) && (s_mac_controller_type != MacControllerType.MCT_PS3 || !Input.GetKey(KeyCode.JoystickButton11)))))) ? false : true;
	}

	public static bool GetSelectWeaponKeyDown()
	{
		return ((!Input.GetButtonDown("swSelectKey") && ((s_mac_controller_type != MacControllerType.MCT_GENERIC || !Input.GetButtonDown("swSelectGamepad")) && ((s_mac_controller_type != MacControllerType.MCT_XBOX360 || !Input.GetKeyDown(KeyCode.JoystickButton14)) && (s_mac_controller_type != MacControllerType.MCT_PS3 || !Input.GetKeyDown(KeyCode.JoystickButton11)))))) ? false : true;
	}

	public static bool GetUpKey()
	{
		// s_locked lets only one direction query return true until the next UpdateState or
		// ClearState. The axis buttons themselves report only on change, so holding a direction
		// fires once.
		if (!s_locked && GetAnyVerticalAxisButton() == 1)
		{
			// Later direction queries in the same frame now return false, even for a different
			// direction.
			s_locked = true;
			return true;
		}
		return false;
	}

	public static bool GetDownKey()
	{
		if (!s_locked && GetAnyVerticalAxisButton() == -1)
		{
			s_locked = true;
			return true;
		}
		return false;
	}

	public static bool GetLeftKey()
	{
		if (!s_locked && GetAnyHorizontalAxisButton() == -1)
		{
			s_locked = true;
			return true;
		}
		return false;
	}

	public static bool GetRightKey()
	{
		if (!s_locked && GetAnyHorizontalAxisButton() == 1)
		{
			s_locked = true;
			return true;
		}
		return false;
	}

	public static void ClearState()
	{
		// Also releases GUIMy.s_locked and restarts the one-second controller recheck timer.
		Input.ResetInputAxes();
		s_locked = false;
		int i = 0;
		for (; i < s_axis_cnt; i++)
		{
			s_axis_button_h_prev_state[i] = 0;
			s_axis_button_v_prev_state[i] = 0;
			s_axis_button_h[i] = 0;
			s_axis_button_v[i] = 0;
		}
		s_trigger_left = 0;
		s_trigger_left_prev_state = 0;
		s_trigger_right = 0;
		s_trigger_right_prev_state = 0;
		GUIMy.s_locked = false;
		s_last_mac_controller_check_time = Time.realtimeSinceStartup;
	}

	public static void UpdateState()
	{
		s_locked = false;
		float axis_value;
		for (int i = 0; i < s_axis_cnt; i++)
		{
			s_axis_button_h_prev_state[i] = s_axis_button_h[i];
			s_axis_button_v_prev_state[i] = s_axis_button_v[i];
			// Each axis index is read through GetAxisRaw, so axis 2 may come from buttons rather
			// than a named axis.
			axis_value = GetAxisRaw(i, AxisType.AT_VERTICAL);
			// Analog values beyond ±0.5 become 1 or -1; anything else counts as 0.
			if (!(Mathf.Abs(axis_value) <= 0.5f))
			{
				// For example 0.8 gives 1, -0.6 gives -1, and exactly 0.5 gives 0.
				s_axis_button_v[i] = ((!(0f >= axis_value)) ? 1 : (-1));
			}
			else
			{
				s_axis_button_v[i] = 0;
			}
			axis_value = GetAxisRaw(i, AxisType.AT_HORIZONTAL);
			if (!(Mathf.Abs(axis_value) <= 0.5f))
			{
				s_axis_button_h[i] = ((!(0f >= axis_value)) ? 1 : (-1));
			}
			else
			{
				s_axis_button_h[i] = 0;
			}
		}
		// The previous values are copied before the new reading, so GetBombKey sees a 0 to 1 step
		// only on the press frame.
		s_trigger_left_prev_state = s_trigger_left;
		s_trigger_right_prev_state = s_trigger_right;
		s_trigger_left = ((!(Mathf.Abs(Input.GetAxisRaw("BombTriggerLeft")) <= 0.5f)) ? 1 : 0);
		s_trigger_right = ((!(Mathf.Abs(Input.GetAxisRaw("BombTriggerRight")) <= 0.5f)) ? 1 : 0);
		if (PlatformUtils.IsDTV())
		{
			// On DTV builds this is reassigned on every call, before the timed check below.
			s_mac_controller_type = MacControllerType.DTV;
		}
		// The controller type is re-detected at most once a second, and only on standalone builds.
		if (!PlatformUtils.IsStandalone() || Time.realtimeSinceStartup - s_last_mac_controller_check_time <= 1f)
		{
			return;
		}
		// Reset to MCT_NONE first, so with no joysticks connected the keyboard-only mappings
		// apply.
		s_mac_controller_type = MacControllerType.MCT_NONE;
		s_last_mac_controller_check_time = Time.realtimeSinceStartup;
		if (Input.GetJoystickNames().Length != 0)
		{
			s_mac_controller_type = MacControllerType.MCT_GENERIC;
			// When this setting is off, any connected joystick stays MCT_GENERIC and uses the
			// named gamepad buttons.
			if (gui_settings.s_mac_use_default_gamepad_controlls)
			{
				string joystick_name = Input.GetJoystickNames()[0];
				// A joystick name shorter than two characters is treated as MCT_XBOX360. The PS3
				// match is a case-insensitive substring check.
				if (joystick_name.Length < 2)
				{
					s_mac_controller_type = MacControllerType.MCT_XBOX360;
				}
				else if (joystick_name.ToLower().IndexOf("playstation(r)3") != -1)
				{
					s_mac_controller_type = MacControllerType.MCT_PS3;
				}
			}
		}
	}

	public static int GetAnyHorizontalAxisButton()
	{
		int i = 0;
		for (; i < s_axis_cnt; i++)
		{
			// Reports a direction only when it changed, e.g. prev 0 and now 1 gives 1, prev 1 and
			// now 1 gives 0; the first changed axis wins.
			if (s_axis_button_h[i] != 0 && s_axis_button_h_prev_state[i] != s_axis_button_h[i])
			{
				return s_axis_button_h[i];
			}
		}
		return 0;
	}

	public static int GetAnyVerticalAxisButton()
	{
		int i = 0;
		for (; i < s_axis_cnt; i++)
		{
			if (s_axis_button_v[i] != 0 && s_axis_button_v_prev_state[i] != s_axis_button_v[i])
			{
				return s_axis_button_v[i];
			}
		}
		return 0;
	}

	public static float GetVerticalAxisRaw()
	{
		// Starts at 0, so the result is 0 only when every axis reads 0.
		float strongest = 0f;
		for (int i = 0; i < s_axis_cnt; i++)
		{
			float axis_value = GetAxisRaw(i, AxisType.AT_VERTICAL);
			// Keeps the reading with the largest magnitude across the axes; on a tie the earlier
			// axis wins.
			if (!(Mathf.Abs(axis_value) <= Mathf.Abs(strongest)))
			{
				strongest = axis_value;
			}
		}
		return strongest;
	}

	public static float GetHorizontalAxisRaw()
	{
		float strongest = 0f;
		for (int i = 0; i < s_axis_cnt; i++)
		{
			float axis_value = GetAxisRaw(i, AxisType.AT_HORIZONTAL);
			if (!(Mathf.Abs(axis_value) <= Mathf.Abs(strongest)))
			{
				strongest = axis_value;
			}
		}
		return strongest;
	}

	public static float GetAxisRaw(int _axis_ix, AxisType _axis_type)
	{
		// Stays 0 when neither mapped button is held.
		float result = 0f;
		// For PS3 and XBOX360 types, axis 2 is built from button presses instead of a named Input
		// axis.
		if (s_mac_controller_type == MacControllerType.MCT_PS3 && _axis_ix == 2)
		{
			if (_axis_type == AxisType.AT_HORIZONTAL)
			{
				// If both buttons are held, the one checked first wins, e.g. JoystickButton5 with
				// JoystickButton7 gives 1.
				if (Input.GetKey(KeyCode.JoystickButton5))
				{
					result = 1f;
				}
				else if (Input.GetKey(KeyCode.JoystickButton7))
				{
					result = -1f;
				}
			}
			else if (Input.GetKey(KeyCode.JoystickButton4))
			{
				result = 1f;
			}
			else if (Input.GetKey(KeyCode.JoystickButton6))
			{
				result = -1f;
			}
		}
		else if (s_mac_controller_type == MacControllerType.MCT_XBOX360 && _axis_ix == 2)
		{
			if (_axis_type == AxisType.AT_HORIZONTAL)
			{
				if (Input.GetKey(KeyCode.JoystickButton8))
				{
					result = 1f;
				}
				else if (Input.GetKey(KeyCode.JoystickButton7))
				{
					result = -1f;
				}
			}
			else if (Input.GetKey(KeyCode.JoystickButton5))
			{
				result = 1f;
			}
			else if (Input.GetKey(KeyCode.JoystickButton6))
			{
				result = -1f;
			}
		}
		else
		{
			// All other controller types and indices read the named Unity axis for that index.
			result = Input.GetAxisRaw((_axis_type != AxisType.AT_HORIZONTAL) ? s_axis_name_v[_axis_ix] : s_axis_name_h[_axis_ix]);
		}
		return result;
	}

	public virtual void Main()
	{
		// Sets DTV regardless of platform; on standalone builds UpdateState replaces it once the
		// one-second recheck runs.
		s_mac_controller_type = MacControllerType.DTV;
	}
}
