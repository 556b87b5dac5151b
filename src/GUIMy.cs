using System;
using UnityEngine;

/// <summary>
/// The game's OnGUI helper. Each screen adds one (or more) to its object for a group of buttons
/// that the keyboard or a gamepad can walk: BeginKeys, the group's Buttons, EndKeys; up/down (or
/// left/right when horizontal) move the focus and the accept key presses the focused button. The
/// statics hold the HUD scale of the screen, a software cursor, the drawing helpers and the loader
/// of the landscape and Chinese textures.
/// </summary>
[Serializable]
public class GUIMy : MonoBehaviour
{
	[NonSerialized]
	public static float s_wide_scale = 1f;

	[NonSerialized]
	public static float s_aspect_ratio = 1f;

	/// <summary>
	/// Set when a key press was used by a GUI control, so one press moves or fires one control
	/// only. InputMy.ClearState releases it; a new frame does too.
	/// </summary>
	[NonSerialized]
	public static bool s_locked;

	[NonSerialized]
	private static int s_locked_frame = -1;

	[NonSerialized]
	private static bool s_cursor_visible;

	[NonSerialized]
	private static Texture s_cursor_texture;

	[NonSerialized]
	private static Texture2D s_white_texture;

	[NonSerialized]
	private static int s_last_event_frame = -1;

	private int m_focus_ix;

	private int m_button_ix;

	private int m_buttons_cnt;

	private bool m_horizontal;

	/// <summary>
	/// HUD scale factors of the screen: the aspect ratio (width / height), and in landscape the
	/// shrink of the HUD on screens wider than 3:2.
	/// </summary>
	public static void UpdateByScreenResolution()
	{
		s_aspect_ratio = (float)PlatformUtils.GetScreenWidth() / PlatformUtils.GetScreenHeight();
		s_wide_scale = PlatformUtils.IsLandscape() ? Mathf.Min(1f, 1.5f / s_aspect_ratio) : 1f;
	}

	/// <summary>
	/// True for the first OnGUI event of each frame only, so a screen can count frames.
	/// </summary>
	public static bool IsEventOfThisFrame()
	{
		if (s_last_event_frame == Time.frameCount)
		{
			return false;
		}
		s_last_event_frame = Time.frameCount;
		return true;
	}

	/// <summary>
	/// The landscape (or Chinese) version of a texture, by the portrait texture's name; null when
	/// the build needs none.
	/// </summary>
	public static Texture LoadGUITexture(string _name)
	{
		string folder = globals.s_chinese_version ? "chinese/" : (PlatformUtils.IsLandscape() ? "landscape/" : null);
		if (folder == null)
		{
			return null;
		}
		return Resources.Load(folder + _name, typeof(Texture)) as Texture;
	}

	private static bool UseKey(bool _down)
	{
		if (!_down)
		{
			return false;
		}
		if (s_locked && s_locked_frame == Time.frameCount)
		{
			return false;
		}
		s_locked = true;
		s_locked_frame = Time.frameCount;
		return true;
	}

	private static string Localized(string _text)
	{
		return globals.s_chinese_version ? TextsLibrary.LocalizeText(_text) : _text;
	}

	public static void Label(Rect _rect, string _text)
	{
		GUI.Label(_rect, Localized(_text));
	}

	public static void Label(Rect _rect, string _text, GUIStyle _style)
	{
		GUI.Label(_rect, Localized(_text), _style);
	}

	public static void Box(Rect _rect, string _text, GUIStyle _style)
	{
		GUI.Box(_rect, Localized(_text), _style);
	}

	public static void BoxColored(Rect _rect, Color _color)
	{
		if (!s_white_texture)
		{
			s_white_texture = new Texture2D(1, 1);
			s_white_texture.name = "white";
		}
		Color color = GUI.color;
		GUI.color = _color;
		GUI.DrawTexture(_rect, s_white_texture);
		GUI.color = color;
	}

	/// <summary>
	/// A 2-pixel white frame around the rect (selection highlight, panel border).
	/// </summary>
	public static void Rectangle(Rect _rect)
	{
		Color white = new Color(1f, 1f, 1f, 1f);
		BoxColored(new Rect(_rect.x, _rect.y, _rect.width, 2f), white);
		BoxColored(new Rect(_rect.x, _rect.yMax - 2f, _rect.width, 2f), white);
		BoxColored(new Rect(_rect.x, _rect.y, 2f, _rect.height), white);
		BoxColored(new Rect(_rect.xMax - 2f, _rect.y, 2f, _rect.height), white);
	}

	public static bool ButtonStatic(Rect _rect, string _text, string _style)
	{
		return GUI.Button(_rect, Localized(_text), _style);
	}

	/// <summary>
	/// A toggle-like button: the style's "_selected" variant marks the chosen one.
	/// </summary>
	public static bool Button(Rect _rect, string _text, string _style, bool _selected)
	{
		return GUI.Button(_rect, Localized(_text), _selected ? (_style + "_selected") : _style);
	}

	public static void ShowCursor()
	{
		s_cursor_visible = true;
	}

	public static void HideCursor()
	{
		s_cursor_visible = false;
	}

	public static void HideSystemCursor()
	{
		Screen.showCursor = false;
	}

	/// <summary>
	/// Draws the software cursor at the pointer, last in OnGUI so it stays on top.
	/// </summary>
	public static void RenderCursor()
	{
		if (!s_cursor_visible)
		{
			return;
		}
		if (!s_cursor_texture)
		{
			s_cursor_texture = Resources.Load("cursor", typeof(Texture)) as Texture;
		}
		float size = 32f * PlatformUtils.GetScreenHeight() / 700f;
		Vector3 pointer = Input.mousePosition;
		GUI.DrawTexture(new Rect(pointer.x, PlatformUtils.GetScreenHeight() - pointer.y, size, size), s_cursor_texture);
	}

	public virtual void InitFocus(int _focus_ix)
	{
		m_focus_ix = _focus_ix;
	}

	public virtual void SetHorizontal(bool _horizontal)
	{
		m_horizontal = _horizontal;
	}

	public virtual bool GetKeyDown(KeyCode _key)
	{
		return UseKey(Input.GetKeyDown(_key));
	}

	public virtual bool GetAcceptKeyDown()
	{
		return UseKey(InputMy.GetAcceptKey());
	}

	public virtual bool GetCancelKeyDown()
	{
		return UseKey(InputMy.GetCancelKey());
	}

	/// <summary>
	/// Starts a group of focusable buttons; the keys move the focus over the buttons that the
	/// group had last time.
	/// </summary>
	public virtual void BeginKeys()
	{
		m_button_ix = 0;
		if (m_buttons_cnt == 0)
		{
			return;
		}
		if (GetKeyDown(m_horizontal ? KeyCode.RightArrow : KeyCode.DownArrow))
		{
			m_focus_ix = (m_focus_ix + 1) % m_buttons_cnt;
		}
		else if (GetKeyDown(m_horizontal ? KeyCode.LeftArrow : KeyCode.UpArrow))
		{
			m_focus_ix = (m_focus_ix + m_buttons_cnt - 1) % m_buttons_cnt;
		}
	}

	public virtual void EndKeys()
	{
		m_buttons_cnt = m_button_ix;
		if (m_buttons_cnt != 0 && m_focus_ix >= m_buttons_cnt)
		{
			m_focus_ix = m_buttons_cnt - 1;
		}
	}

	/// <summary>
	/// A button of the group: pressed by a click or, when it has the focus, by the accept key. The
	/// focused one is drawn in the style's "_selected" variant.
	/// </summary>
	public virtual bool Button(Rect _rect, string _text, string _style)
	{
		bool focused = m_button_ix++ == m_focus_ix;
		bool clicked = GUI.Button(_rect, Localized(_text), focused ? (_style + "_selected") : _style);
		return clicked || (focused && GetAcceptKeyDown());
	}

	public virtual bool Button(Rect _rect, string _text)
	{
		return Button(_rect, _text, "button");
	}

	public virtual bool Button(Rect _rect, GUIContent _content)
	{
		bool focused = m_button_ix++ == m_focus_ix;
		return GUI.Button(_rect, _content) || (focused && GetAcceptKeyDown());
	}

	public virtual bool ButtonAccept(Rect _rect, string _text)
	{
		return GUI.Button(_rect, Localized(_text)) || GetAcceptKeyDown();
	}

	public virtual bool ButtonCancel(Rect _rect, string _text)
	{
		return ButtonCancel(_rect, _text, "button");
	}

	public virtual bool ButtonCancel(Rect _rect, string _text, string _style)
	{
		return GUI.Button(_rect, Localized(_text), _style) || GetCancelKeyDown();
	}
}
