/*
 * Maps a 320×480 virtual GUI layout onto the real screen and tracks touch or mouse input in static
 * state shared by every caller. GetGuiMaxSizeX picks and caches the on-screen width of the virtual
 * layout; the GuiRect family scales virtual coordinates by that width over 320 and centres the
 * area, shifted by the offsets that SetGuiOffsetY and GuiAdsOffset set. On iPhone and Android
 * players UpdateTouches and UpdateMovingTouch read Input touches each frame into the finger-id
 * fields; elsewhere they fall back to the mouse. GetDeviceID makes a random hex id once and keeps
 * it in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.IO;

public class PlatformUtils : MonoBehaviour 
{
	private static Vector2 s_touch_began_pos = Vector2.zero;
	private static int s_touch_began_finger_id = -1;
	private static int s_locked_finger_id = -1;
	private static int s_moving_finger_id = -1;
	private static int s_touch_began_from_weapon_button_finger_id = -1;
	/// <summary>
	/// Starting moving-touch position (160, 20); InitTouch sets both moving positions back to it.
	/// </summary>
	private static Vector2 s_moving_touch_pos = new Vector2((320.0f/2), 320.0f/16);
	/// <summary>
	/// Seconds since the last touch that opened a double-tap window; UpdateTouches adds
	/// Time.deltaTime each mobile frame.
	/// </summary>
	private static float s_double_tap_timer = 0.0f;
	private static bool s_double_tap = false;
	private static bool s_second_tap = false;
	private static int s_double_tap_finger_id = -1;

	private static float s_inv_320 = 0.003125f; // 1.0f/320.0f

	private static Vector2 s_touch_2_began_pos = Vector2.zero;
	private static int s_touch_2_began_finger_id = -1;
	private static int s_moving_2_finger_id = -1;
	private static Vector2 s_moving_2_touch_pos = new Vector2((320.0f/2), 320.0f/16);

	/// <summary>
	/// Squared pixel distance (50 px) a locked finger may travel from its start before
	/// UpdateTouches releases the lock.
	/// </summary>
	private static float s_weapon_button_size_sq = 50 * 50;

	public static bool IsStandalone()
	{
		return false;
	}

	public static bool IsPortraitLandscapeChangeEnabled()
	{
		return false;
	}

	public static bool IsPerformanceOptionEnabled()
	{
		return false;
	}

	public static bool IsOnlineScoreEnabled()
	{
		return false;
	}

	public static bool IsIPhoneOrIPad()
	{
		return false;
	}

	public static bool IsIPhone()
	{
		return false;
	}

	public static bool IsDTV()
	{
		return true;
	}

	public static bool IsLandscape()
	{
		return Screen.width > Screen.height;
	}

	public static int GetScreenWidth()
	{
		return Screen.width;
	}

	public static int GetScreenHeight()
	{
		return Screen.height;
	}

	private static bool s_is_ipad_resolved = false;
	private static bool s_is_ipad = false;

	public static bool IsiPad()
	{
		const float epsilon = 0.01f;
		if (!s_is_ipad_resolved)
		{
			// Needs width over 600 and a width/height ratio within 0.01 of 0.75; a 768×1024 screen
			// gives exactly 0.75, while 1024×768 gives 1.333 and fails. The result is worked out
			// once and kept, so later rotation does not change it.
			if (Screen.width > 600 && Mathf.Abs((1.0f*Screen.width)/Screen.height - (768.0f/1024.0f)) < epsilon)
			{
				s_is_ipad = true;
			}
			else
			{
				s_is_ipad = false;
			}
			s_is_ipad_resolved = true;
		}
		return s_is_ipad;
	}

	public static bool IsAndroid()
	{
		return false;
	}

	private static int s_gui_max_size_x = 320;
	private static bool s_gui_max_size_x_resolved = false;

	public static int GetGuiLandscapeSizeX()
	{
		// Landscape GUI width is 300/480 of the screen height, so a 1080-high screen gives 675.
		return GetScreenHeight() * 300 / 480;
	}

	private static int GetWideGuiSizeX()
	{
		// Uses the smaller of the height and a 16:9 height derived from the width, in integer
		// maths: 1920×1080 gives min(1080, 1080)·300/480 = 675.
		return Mathf.Min(GetScreenHeight(), (GetScreenWidth() * 9/16)) * 300/480;
	}

	/// <summary>
	/// Chooses the on-screen width of the 320-unit layout once and keeps it until SetWideGui(false)
	/// clears the cache.
	/// </summary>
	public static int GetGuiMaxSizeX()
	{
		if (s_gui_max_size_x_resolved)
		{
			return s_gui_max_size_x;
		}

		s_gui_max_size_x = GetScreenWidth();
		if (IsLandscape())
		{
			s_gui_max_size_x = GetGuiLandscapeSizeX();
		}
		else if (GetScreenWidth() > 512)
		{
			// Wide portrait screens use 2/3 of the width but at least 512, so 768 wide gives 512.
			s_gui_max_size_x = Mathf.Max(512, GetScreenWidth() * 512/768);
		}
		else
		{
	    	// Narrow portrait screens are capped by a 320:480 share of the height, so 480×800
	    	// gives min(533, 480) = 480.
	    	s_gui_max_size_x = Mathf.Min((GetScreenHeight() * 320/480), GetScreenWidth());
		}
		s_gui_max_size_x_resolved = true;

		return s_gui_max_size_x;
	}

	public static void SetWideGui(bool _wide)
	{
		// Wide mode overwrites the cached width directly; leaving it clears the cache and
		// recomputes through GetGuiMaxSizeX.
		if (_wide)
		{
			s_gui_max_size_x = GetWideGuiSizeX();
			s_gui_max_size_x_resolved = true;
		}
		else
		{
			s_gui_max_size_x_resolved = false;
			GetGuiMaxSizeX();
		}
	}

	public static bool IsGuiScaled()
	{
		// True whenever the layout width differs from the real screen width.
		return GetScreenWidth() != GetGuiMaxSizeX();
	}

	private static float s_gui_offset_y = 0.0f;
	private static float s_gui_adds_offset_y = 0.0f;

	// Returns false if there is not enough space for the ads
	public static bool GuiAdsOffset()
	{
		// Clearing the ads shift first makes GuiRect measure the top margin without it, which
		// still includes s_gui_offset_y.
		s_gui_adds_offset_y = 0.0f;
		float current_gui_y = GuiRect(0,0,1,1).y;
		// The top margin must fit a band of 4.5% of the height; on 1920×1080 the margin is 33.75
		// against 48.6, so this returns false and leaves no shift.
		if (current_gui_y < GetScreenHeight() * 0.045f)
		{
			return false;
		}
		s_gui_adds_offset_y = GetScreenHeight() * 0.045f;
		return true;
	}

	public static void SetGuiOffsetY(float _offset_y)
	{
		s_gui_offset_y = _offset_y;
	}

	public static void GuiAdsOffsetReset()
	{
		s_gui_adds_offset_y = 0.0f;
	}

	/// <summary>
	/// Scales virtual units by width/320 and centres a width × 1.5·width area. Worked case for
	/// 1920×1080 landscape: width 675, height 1012.5, scale 2.109375, origin (622.5, 33.75), so
	/// GuiRect(0,0,320,480) covers the centred 675×1012.5 area.
	/// </summary>
	public static Rect GuiRect(float _x, float _y, float _width, float _height)
	{
		float max_size_x_f = GetGuiMaxSizeX();
		float max_size_y_f = 1.5f * max_size_x_f;
		float screen_ratio = max_size_x_f * s_inv_320;
		float abs_x = (GetScreenWidth()  - max_size_x_f) * 0.5f;
		float abs_y = (GetScreenHeight() - max_size_y_f) * 0.5f + s_gui_offset_y + s_gui_adds_offset_y;
		return new Rect(abs_x + _x * screen_ratio, abs_y + _y * screen_ratio, _width * screen_ratio, _height * screen_ratio);
	}

	public static Rect GuiRectWide(float _x, float _y, float _width, float _height)
	{
		float max_size_x_f = GetWideGuiSizeX();
		float max_size_y_f = 1.5f * max_size_x_f;
		float screen_ratio = max_size_x_f * s_inv_320;
		// Centres a 16:9 band whose height is the wide layout height; for 1920×1080 the band is
		// 1800 wide, giving x origin 60.
		float abs_x = (GetScreenWidth() - 16.0f * max_size_y_f/9.0f) * 0.5f;
		float abs_y = (GetScreenHeight() - max_size_y_f) * 0.5f + s_gui_offset_y + s_gui_adds_offset_y;
		return new Rect(abs_x + _x * screen_ratio, abs_y + _y * screen_ratio, _width * screen_ratio, _height * screen_ratio);
	}

	/// <summary>
	/// Turns a y given in 480-per-screen-height units into virtual layout units, using the centring
	/// margin but neither y offset.
	/// </summary>
	public static float GetGuiInvYPos(float _y)
	{
		float max_size_x_f = GetGuiMaxSizeX();
		float max_size_y_f = 1.5f * max_size_x_f;
		float screen_ratio = max_size_x_f * s_inv_320;
		float gui_delta_y = (GetScreenHeight() - max_size_y_f) * 0.5f;
	
		float current_height = _y * GetScreenHeight() / 480.0f;
		return (current_height - gui_delta_y) / screen_ratio; 
	}

	public static Rect GuiRectNS(float _x, float _y, float _width, float _height)
	{
		float max_size_x_f = GetGuiMaxSizeX();
		float max_size_y_f = 1.5f * max_size_x_f;
		float screen_ratio = max_size_x_f * s_inv_320;
		// Below a scale of 1 this matches GuiRect; otherwise the size stays in raw pixels and the
		// rect is moved by half the growth, so it stays centred where the scaled rect would be.
		if (screen_ratio < 1.0f)
		{
			return GuiRect(_x, _y, _width, _height);
		}
		float abs_x = (GetScreenWidth()  - max_size_x_f) * 0.5f;
		float abs_y = (GetScreenHeight() - max_size_y_f) * 0.5f + s_gui_offset_y + s_gui_adds_offset_y;
		return new Rect(abs_x + _x * screen_ratio + _width * 0.5f * (screen_ratio-1.0f), abs_y + _y * screen_ratio + _height * 0.5f * (screen_ratio - 1.0f), _width, _height);
	}

	public static Rect GuiRectFull()
	{
		return new Rect(0.0f, 0.0f, GetScreenWidth(), GetScreenHeight());
	}

	public static Rect GuiRectFull(bool _ads_enabled)
	{
		if (_ads_enabled)
		{
			// With ads, the top 9% of the screen height is kept out of the rect.
			return new Rect(0.0f, GetScreenHeight()*0.09f, GetScreenWidth(), GetScreenHeight() - GetScreenHeight()*0.09f);
		}
		else
		{
			return new Rect(0.0f, 0.0f, GetScreenWidth(), GetScreenHeight());
		}
	}

	public static Rect GuiRectFullY(float _x, float _y, float _width, float _height)
	{
		float max_size_x_f = GetGuiMaxSizeX();
		// Vertical scale is screen height/480, so y positions span the full height from the top
		// plus the offsets, while width and height still use the horizontal scale.
		float max_size_y_f = GetScreenHeight() * 320/480;
		float screen_ratio = max_size_x_f * s_inv_320;
		float screen_ratio_y = max_size_y_f * s_inv_320;
		float abs_x = (GetScreenWidth() - max_size_x_f) * 0.5f;
		float abs_y = s_gui_offset_y + s_gui_adds_offset_y;
		return new Rect(abs_x + _x * screen_ratio, abs_y + _y * screen_ratio_y, _width * screen_ratio, _height * screen_ratio);
	}

	public static void EnableScreenSaver(bool _enable)
	{
	}

	public static void SetGameObjectStatic(GameObject game_obj, bool _static)
	{
		game_obj.isStatic = _static;
	}

	public static bool GetAccelerationInput(ref Vector3 _acc_input)
	{
		return false;
	}

	public static void FileWriteAllBytes(string file_path, byte[] bytes_data)
	{
		System.IO.File.WriteAllBytes(file_path, bytes_data);
	}

	static public bool GetTouchBegan()
	{
		if (Input.GetMouseButtonDown(0))
		{
			return true;
		}
		return false;
	}

	static public bool GetTouchBeganFromWeaponButton()
	{
		return false;
	}

	static public bool GetTouchLocked()
	{
		return false;
	}

	static public void UpdateTouches() 
	{
		// Both ids are per-frame results, so they are cleared before this frame's touches are
		// read.
		s_touch_began_finger_id = -1;
		s_touch_began_from_weapon_button_finger_id = -1;

		if ((Application.platform == RuntimePlatform.IPhonePlayer) || (Application.platform == RuntimePlatform.Android))
		{
			s_double_tap = false;
			s_second_tap = false;

			int touch_count = Input.touchCount;
			if (touch_count == 0)
			{
				s_moving_finger_id = -1;
				s_locked_finger_id = -1;
			}
			// Only the first Began touch of a frame is recorded as the began touch; later ones can
			// still set the double- and second-tap flags.
			for (int t = 0; t != touch_count; t++) 
	   		{
				Touch touch = Input.GetTouch(t);

				if (touch.phase == TouchPhase.Began)
			   	{	
					// A new press with the same finger id within 0.5 s of the window opening
					// counts as a double tap.
					if ((s_double_tap_timer < 0.5f) && (touch.fingerId == s_double_tap_finger_id))
					{
						s_double_tap = true;
					}
					// A new press from another finger while one is tracked as moving counts as a
					// second tap.
					if ((s_moving_finger_id != -1) && (touch.fingerId != s_moving_finger_id))
					{
						s_second_tap = true;
					}
					if (s_touch_began_finger_id == -1)
					{
						s_touch_began_pos = touch.position;
						s_touch_began_finger_id = touch.fingerId;

						s_double_tap_finger_id = touch.fingerId;
						// The window restarts only after 0.5 s have passed, so a rapid tap does
						// not keep moving its own start.
						if (s_double_tap_timer > 0.5f)
						{
							s_double_tap_timer = 0.0f;
						}
					}
				}
				if (touch.fingerId == s_locked_finger_id)
				{
					// The lock is released when the locked finger lifts, is cancelled, or moves
					// past the weapon-button radius from its start.
					if ((touch.phase == TouchPhase.Ended) || (touch.phase == TouchPhase.Canceled) || ((touch.phase == TouchPhase.Moved) && (((touch.position - s_touch_began_pos).sqrMagnitude) > s_weapon_button_size_sq)))
					{
						// When that finger is the only touch, nothing else began or is moving and
						// it left by moving, its current spot becomes the new began position and
						// the finger is marked as coming from the weapon button.
						if ((s_touch_began_finger_id == -1) && (s_moving_finger_id == -1) && (touch_count == 1) && (touch.phase == TouchPhase.Moved))
						{
							s_touch_began_pos = touch.position;
							s_touch_began_from_weapon_button_finger_id = touch.fingerId;
						}
						s_locked_finger_id = -1;
					}
				}		
			}
			s_double_tap_timer += Time.deltaTime;
		}
		else
		{
			if (Input.GetMouseButtonDown(0))
			{
				s_touch_began_pos = Input.mousePosition;
			}
		}
	}

	public static void UpdateMovingTouch() 
	{
		if ((Application.platform == RuntimePlatform.IPhonePlayer) || (Application.platform == RuntimePlatform.Android))
		{
			for (int t = 0, l = Input.touchCount; t != l; t++) 
	   		{
				Touch touch = Input.GetTouch(t);
				// The first live touch that is not the locked finger becomes the moving finger;
				// UpdateTouches clears it when no touches remain.
				if ((s_moving_finger_id == -1) && (touch.phase != TouchPhase.Ended) && (touch.phase != TouchPhase.Canceled) &&
					(touch.fingerId != s_locked_finger_id))
				{
					s_moving_finger_id = touch.fingerId;
				}
				if (touch.fingerId == s_moving_finger_id)
				{
					if ((touch.phase == TouchPhase.Ended) || (touch.phase == TouchPhase.Canceled))
					{
						s_moving_finger_id = -1;
					}
					else
					{
						s_moving_touch_pos = touch.position;
					}
					// Stops after the moving finger is handled, so later touches this frame are
					// not looked at.
					break;
				}
			}
		}
		else
		{
			s_moving_touch_pos = Input.mousePosition;
		}
	}

	public static int GetTouchFingerId()
	{
		return (Input.GetMouseButton(0) ? 0 : -1);
	}

	public static IEnumerator WaitDoubleTap()
	{
		yield break;
	}

	public static void ClearDoubleTapTimer()
	{
		// Setting the timer past 0.5 s makes the next press open a new window instead of counting
		// as a double tap.
		s_double_tap_timer = 1.0f;
	}

	static public Vector2 GetMovingTouchPos()
	{
		return s_moving_touch_pos;
	}

	static public Vector2 GetMoving2TouchPos()
	{
		return s_moving_2_touch_pos;
	}

	static public void LockFingerId()
	{
		// Locks whichever finger began this frame, or -1 if none did; this call only has effect
		// after UpdateTouches in the same frame.
		s_locked_finger_id = s_touch_began_finger_id;
		s_second_tap = false;
	}

	static public Vector2 GetBeganTouchPos()
	{
		return s_touch_began_pos;
	}

	static public Vector2 GetBegan2TouchPos()
	{
		return s_touch_2_began_pos;
	}

	public static void TouchInternalReset()
	{
		// Clears ids, flags and began positions but leaves the moving positions as they were;
		// InitTouch resets those too.
		s_touch_began_pos = Vector2.zero;
		s_touch_began_finger_id = -1;
		s_touch_began_from_weapon_button_finger_id = -1;
		s_locked_finger_id = -1;
		s_moving_finger_id = -1;
		s_double_tap_timer = 0.0f;
		s_double_tap = false;
		s_double_tap_finger_id = -1;
		s_second_tap = false;

		s_touch_2_began_pos = Vector2.zero;
		s_touch_2_began_finger_id = -1;
		s_moving_2_finger_id = -1;
	}

	public static void InitTouch()
	{
		TouchInternalReset();
		s_moving_touch_pos = new Vector2((320.0f/2), 320.0f/16);
		s_moving_2_touch_pos = new Vector2((320.0f/2), 320.0f/16);
		if (PlatformUtils.IsIPhone())
		{
			s_weapon_button_size_sq = PlatformUtils.GetScreenWidth() * 30.0f/320.0f;
			s_weapon_button_size_sq *= s_weapon_button_size_sq;	
		}
	}

	public static bool TouchCompilerWarning()
	{
		return (s_touch_began_finger_id == -1) && (s_moving_finger_id == -1) && (s_locked_finger_id == -1) && (s_touch_began_from_weapon_button_finger_id == -1) && 
				(s_double_tap_timer == 0.0f) && s_double_tap && (s_double_tap_finger_id == -1) && 
				(s_touch_2_began_finger_id == -1) && (s_moving_2_finger_id == -1) && s_second_tap;
	}

	public static bool IsSecondaryTouchPadVisible()
	{
		return false;
	}

	public static bool GetSecondaryTouchJoypadLeft(ref Vector3 _joypad_pos)
	{
		return false;
	}

	public static IEnumerator CheckSecondaryTouchPad()
	{
		yield break;
	}

	public static bool GetTouchDoubleTap()
	{
		return false;
	}

	public static bool GetTouchSecondTap()
	{
		return false;
	}

	public static void AdjustScreenOrientation()
	{
	}

	public static void LoadingBarShow()
	{
	}

	public static void LoadingBarHide()
	{
	}

	private static string s_device_id = string.Empty;

	public static string GetDeviceID()
	{
		// An empty cache means load from PlayerPrefs or make a new id.
		if (s_device_id == string.Empty)
		{
			if (PlayerPrefs.HasKey("aig_device_id"))
			{
				s_device_id = PlayerPrefs.GetString("aig_device_id");
			}
			else
			{
				s_device_id = string.Empty;
				byte[] buff = new byte[32];
				// Sixteen random bytes as two hex digits each give a 32-character id, so the
				// 64-character cap on the next line does not shorten it.
				for (int i = 0; i < 16; ++i)
				{
					buff[i] = (byte)Random.Range(0, 255);
					s_device_id += buff[i].ToString("X").PadLeft(2, '0');
				}
				s_device_id = s_device_id.Substring(0, Mathf.Min(s_device_id.Length, 64));
				PlayerPrefs.SetString("aig_device_id", s_device_id);
			}
		}
		return s_device_id;
	}

}
