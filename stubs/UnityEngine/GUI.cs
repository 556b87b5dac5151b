// Stand-in for the Unity engine's immediate-mode GUI (UnityEngine.GUI and its styles): nothing is
// rendered; every Label, Box, Button, DrawTexture, ... is recorded for the frame with its screen
// rect (after GUI.matrix, groups and scroll views) and its text or texture name, so the host can
// print the screen (one drawn while GUI.enabled is false is marked disabled). A control returns
// true in the frame in which a click lands inside its rect.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum TextClipping { Overflow, Clip }
	public enum EventType { MouseDown, MouseUp, MouseMove, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout, DragUpdated, DragPerform, Ignore = 11, Used = 12 }

	/// <summary>One thing that OnGUI drew in a frame.</summary>
	public class GUIRecord
	{
		public string kind;
		public Rect rect;
		public string text;
		public string texture;

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder(kind);
			sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, " [{0:0},{1:0} {2:0}x{3:0}]", rect.x, rect.y, rect.width, rect.height);
			if (!string.IsNullOrEmpty(text)) sb.Append(" \"").Append(text).Append('"');
			if (!string.IsNullOrEmpty(texture)) sb.Append(" <").Append(texture).Append('>');
			return sb.ToString();
		}
	}

	public static class GUI
	{
		static List<GUIRecord> s_frame = new List<GUIRecord>();
		static readonly Stack<Vector2> s_offsets = new Stack<Vector2>();
		static Vector2 s_offset;
		static Vector2? s_click;
		static GUISkin s_defaultSkin;

		/// <summary>What the last frame's OnGUI calls drew, in order.</summary>
		public static List<GUIRecord> LastFrame = new List<GUIRecord>();

		public static Color color = Color.white;
		public static Color contentColor = Color.white;
		public static Color backgroundColor = Color.white;
		public static bool enabled = true;
		public static bool changed;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static GUISkin skin;
		public static string tooltip = "";

		internal static int s_depth;
		public static int depth
		{
			get { return s_depth; }
			set { s_depth = value; }
		}

		internal static void Reset()
		{
			s_frame = new List<GUIRecord>();
			LastFrame = new List<GUIRecord>();
			s_click = null;
			skin = null;
		}

		internal static void BeginFrame()
		{
			s_frame = new List<GUIRecord>();
			s_offsets.Clear();
			s_offset = Vector2.zero;
			Vector3 m = Input.mousePosition;
			// A control counts as clicked when the left button is released inside its rect in this
			// frame, whether or not the press started there. Unity's Button needs both the press
			// and the release to fall on the same control.
			s_click = Input.GetMouseButtonUp(0) ? new Vector2(m.x, Screen.height - m.y) : (Vector2?)null;
			Event.current = new Event();
			Event.current.mousePosition = new Vector2(m.x, Screen.height - m.y);
			// Only MouseDown, MouseUp or Repaint is ever set here, never Layout, key or drag
			// events, and each OnGUI sees only this one event.
			Event.current.type = Input.GetMouseButtonDown(0) ? EventType.MouseDown : Input.GetMouseButtonUp(0) ? EventType.MouseUp : EventType.Repaint;
		}

		internal static void BeginScript()
		{
			matrix = Matrix4x4.identity;
			color = Color.white;
			contentColor = Color.white;
			backgroundColor = Color.white;
			enabled = true;
			s_depth = 0;
			if (s_defaultSkin == null) s_defaultSkin = ScriptableObject.CreateInstance<GUISkin>();
			skin = s_defaultSkin;
		}

		internal static void EndFrame() { LastFrame = s_frame; }

		static Rect ToScreen(Rect r)
		{
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.x + s_offset.x, r.y + s_offset.y, 0f));
			Vector3 b = matrix.MultiplyPoint3x4(new Vector3(r.x + s_offset.x + r.width, r.y + s_offset.y + r.height, 0f));
			return new Rect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Abs(b.x - a.x), Mathf.Abs(b.y - a.y));
		}

		static Rect Record(string kind, Rect position, string text, Texture image)
		{
			Rect screen = ToScreen(position);
			s_frame.Add(new GUIRecord { kind = enabled ? kind : kind + "[disabled]", rect = screen, text = text, texture = image == null ? null : image.name });
			return screen;
		}

		static bool Clicked(Rect screen)
		{
			if (!enabled || s_click == null || !screen.Contains(s_click.Value)) return false;
			s_click = null;
			changed = true;
			return true;
		}

		static string Text(GUIContent c) { return c == null ? null : c.text; }
		static Texture Image(GUIContent c) { return c == null ? null : c.image; }

		public static void Label(Rect position, string text) { Record("Label", position, text, null); }
		public static void Label(Rect position, Texture image) { Record("Label", position, null, image); }
		public static void Label(Rect position, GUIContent content) { Record("Label", position, Text(content), Image(content)); }
		/// <summary>
		/// The style argument is ignored, so its font, colors and alignment leave no trace in the
		/// record.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, null); }
		public static void Label(Rect position, Texture image, GUIStyle style) { Record("Label", position, null, image); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Record("Label", position, Text(content), Image(content)); }

		public static void Box(Rect position, string text) { Record("Box", position, text, null); }
		public static void Box(Rect position, Texture image) { Record("Box", position, null, image); }
		public static void Box(Rect position, GUIContent content) { Record("Box", position, Text(content), Image(content)); }
		public static void Box(Rect position, string text, GUIStyle style) { Record("Box", position, text, StyleImage(style)); }
		public static void Box(Rect position, Texture image, GUIStyle style) { Record("Box", position, null, image); }
		public static void Box(Rect position, GUIContent content, GUIStyle style) { Record("Box", position, Text(content), Image(content)); }

		static Texture StyleImage(GUIStyle style) { return style == null || style.normal == null ? null : style.normal.background; }

		public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, null, image); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { Record("Texture", position, null, image); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { Record("Texture", position, null, image); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { Record("Texture", position, null, image); }

		public static bool Button(Rect position, string text) { return Clicked(Record("Button", position, text, null)); }
		public static bool Button(Rect position, Texture image) { return Clicked(Record("Button", position, null, image)); }
		public static bool Button(Rect position, GUIContent content) { return Clicked(Record("Button", position, Text(content), Image(content))); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Clicked(Record("Button", position, text, StyleImage(style))); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Clicked(Record("Button", position, null, image)); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Clicked(Record("Button", position, Text(content), Image(content))); }

		public static bool Toggle(Rect position, bool value, string text) { return Toggle(position, value, new GUIContent(text), null); }
		public static bool Toggle(Rect position, bool value, Texture image) { return Toggle(position, value, new GUIContent(image), null); }
		public static bool Toggle(Rect position, bool value, GUIContent content) { return Toggle(position, value, content, null); }
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return Toggle(position, value, new GUIContent(text), style); }
		public static bool Toggle(Rect position, bool value, Texture image, GUIStyle style) { return Toggle(position, value, new GUIContent(image), style); }

		public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style)
		{
			Rect screen = Record(value ? "Toggle[on]" : "Toggle[off]", position, Text(content), Image(content));
			return Clicked(screen) ? !value : value;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			return HorizontalSlider(position, value, leftValue, rightValue, null, null);
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			Rect screen = Record("Slider", position, value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture), null);
			if (!enabled || s_click == null || !screen.Contains(s_click.Value)) return value;
			float t = screen.width <= 0f ? 0f : (s_click.Value.x - screen.x) / screen.width;
			s_click = null;
			changed = true;
			return Mathf.Lerp(leftValue, rightValue, t);
		}

		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) { return SelectionGrid(position, selected, GUIContent.Temp(texts), xCount, null); }
		public static int SelectionGrid(Rect position, int selected, Texture[] images, int xCount) { return SelectionGrid(position, selected, GUIContent.Temp(images), xCount, null); }
		public static int SelectionGrid(Rect position, int selected, GUIContent[] content, int xCount) { return SelectionGrid(position, selected, content, xCount, null); }
		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount, GUIStyle style) { return SelectionGrid(position, selected, GUIContent.Temp(texts), xCount, style); }
		public static int SelectionGrid(Rect position, int selected, Texture[] images, int xCount, GUIStyle style) { return SelectionGrid(position, selected, GUIContent.Temp(images), xCount, style); }

		public static int SelectionGrid(Rect position, int selected, GUIContent[] contents, int xCount, GUIStyle style)
		{
			int count = contents.Length;
			if (count == 0) return selected;
			int columns = Mathf.Max(1, xCount);
			int rows = (count + columns - 1) / columns;
			float w = position.width / columns, h = position.height / rows;
			int result = selected;
			for (int i = 0; i < count; i++)
			{
				Rect cell = new Rect(position.x + (i % columns) * w, position.y + (i / columns) * h, w, h);
				Rect screen = Record(i == selected ? "Grid[selected]" : "Grid", cell, Text(contents[i]), Image(contents[i]));
				if (Clicked(screen)) result = i;
			}
			return result;
		}

		public static string TextField(Rect position, string text) { return TextField(position, text, -1, null); }
		public static string TextField(Rect position, string text, int maxLength) { return TextField(position, text, maxLength, null); }
		public static string TextField(Rect position, string text, GUIStyle style) { return TextField(position, text, -1, style); }

		/// <summary>Text typed by the player for the next text field that is drawn (the host's input).</summary>
		public static string TypedText;

		public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
		{
			Record("TextField", position, text, null);
			if (TypedText == null) return text;
			string typed = TypedText;
			TypedText = null;
			changed = true;
			return maxLength > 0 && typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
		}

		public static void BeginGroup(Rect position)
		{
			s_offsets.Push(s_offset);
			s_offset += new Vector2(position.x, position.y);
		}

		public static void EndGroup() { s_offset = s_offsets.Count > 0 ? s_offsets.Pop() : Vector2.zero; }

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			return BeginScrollView(position, scrollPosition, viewRect, false, false);
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			return BeginScrollView(position, scrollPosition, viewRect, alwaysShowHorizontal, alwaysShowVertical, null, null);
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar)
		{
			return BeginScrollView(position, scrollPosition, viewRect, false, false, horizontalScrollbar, verticalScrollbar);
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar)
		{
			// Nothing is clipped to the view, and no scrollbar or wheel can move it: the scroll
			// position comes back exactly as it was passed. In Unity, dragging a scrollbar or
			// turning the wheel changes it.
			Record("ScrollView", position, null, null);
			s_offsets.Push(s_offset);
			s_offset += new Vector2(position.x - scrollPosition.x, position.y - scrollPosition.y);
			return scrollPosition;
		}

		public static void EndScrollView() { EndGroup(); }
	}

	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public string tooltip = "";

		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
		public GUIContent(GUIContent src) { text = src.text; image = src.image; tooltip = src.tooltip; }

		public static GUIContent none { get { return new GUIContent(); } }

		internal static GUIContent[] Temp(string[] texts)
		{
			GUIContent[] c = new GUIContent[texts.Length];
			for (int i = 0; i < texts.Length; i++) c[i] = new GUIContent(texts[i]);
			return c;
		}

		internal static GUIContent[] Temp(Texture[] images)
		{
			GUIContent[] c = new GUIContent[images.Length];
			for (int i = 0; i < images.Length; i++) c[i] = new GUIContent(images[i]);
			return c;
		}
	}

	public class RectOffset
	{
		public int left, right, top, bottom;

		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }

		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	[System.Serializable]
	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public GUIStyleState focused = new GUIStyleState();
		public GUIStyleState onNormal = new GUIStyleState();
		public GUIStyleState onHover = new GUIStyleState();
		public GUIStyleState onActive = new GUIStyleState();
		public GUIStyleState onFocused = new GUIStyleState();
		public RectOffset border = new RectOffset();
		public RectOffset margin = new RectOffset();
		public RectOffset padding = new RectOffset();
		public RectOffset overflow = new RectOffset();
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;
		public bool richText;
		public TextClipping clipping;
		public Vector2 contentOffset;
		public float fixedWidth;
		public float fixedHeight;
		public bool stretchWidth = true;
		public bool stretchHeight;

		public GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			if (other == null) return;
			name = other.name;
			normal = Copy(other.normal); hover = Copy(other.hover); active = Copy(other.active); focused = Copy(other.focused);
			onNormal = Copy(other.onNormal); onHover = Copy(other.onHover); onActive = Copy(other.onActive); onFocused = Copy(other.onFocused);
			border = Copy(other.border); margin = Copy(other.margin); padding = Copy(other.padding); overflow = Copy(other.overflow);
			font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment;
			wordWrap = other.wordWrap; richText = other.richText; clipping = other.clipping; contentOffset = other.contentOffset;
			fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight; stretchWidth = other.stretchWidth; stretchHeight = other.stretchHeight;
		}

		static GUIStyleState Copy(GUIStyleState s) { return new GUIStyleState { background = s.background, textColor = s.textColor }; }
		static RectOffset Copy(RectOffset r) { return new RectOffset(r.left, r.right, r.top, r.bottom); }

		public static GUIStyle none { get { return new GUIStyle(); } }

		/// <summary>A style named by string is the current skin's style of that name, as in Unity.</summary>
		public static implicit operator GUIStyle(string str)
		{
			GUISkin skin = GUI.skin ?? ScriptableObject.CreateInstance<GUISkin>();
			return skin.GetStyle(str);
		}

		public Vector2 CalcSize(GUIContent content)
		{
			// The size is an estimate, not measured from a font: each character counts as half the
			// font size wide, and a font size of 0 counts as 14. For example, ten characters with
			// no padding give 70 by 14.
			float size = fontSize > 0 ? fontSize : 14f;
			int chars = content == null || content.text == null ? 0 : content.text.Length;
			return new Vector2(chars * size * 0.5f + padding.horizontal, size + padding.vertical);
		}

		public float CalcHeight(GUIContent content, float width)
		{
			Vector2 one = CalcSize(content);
			// With word wrap and a width of 30, the ten characters from above (70 wide) take
			// CeilToInt(70 / 30) = 3 lines, so the height is 3 × 14 = 42 plus the vertical
			// padding.
			int lines = wordWrap && width > 0f ? Mathf.Max(1, Mathf.CeilToInt(one.x / width)) : 1;
			return lines * (fontSize > 0 ? fontSize : 14f) + padding.vertical;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

		/// <summary>
		/// Only the constructor runs here; unlike Unity, no Awake or OnEnable is sent to the new
		/// object.
		/// </summary>
		public static ScriptableObject CreateInstance(System.Type type) { return (ScriptableObject)System.Activator.CreateInstance(type, true); }
	}

	/// <summary>A skin holds its styles; a style that the skin lacks is answered with a blank one of
	/// that name (missing art is a blank placeholder).</summary>
	public class GUISkin : ScriptableObject
	{
		public Font font;
		public GUIStyle box = new GUIStyle { name = "box" };
		public GUIStyle button = new GUIStyle { name = "button" };
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle toggle = new GUIStyle { name = "toggle" };
		public GUIStyle textField = new GUIStyle { name = "textfield" };
		public GUIStyle textArea = new GUIStyle { name = "textarea" };
		public GUIStyle window = new GUIStyle { name = "window" };
		public GUIStyle horizontalSlider = new GUIStyle { name = "horizontalslider" };
		public GUIStyle horizontalSliderThumb = new GUIStyle { name = "horizontalsliderthumb" };
		public GUIStyle verticalScrollbar = new GUIStyle { name = "verticalscrollbar" };
		public GUIStyle horizontalScrollbar = new GUIStyle { name = "horizontalscrollbar" };
		public GUIStyle[] customStyles = new GUIStyle[0];

		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle found = FindStyle(styleName);
			if (found != null) return found;
			// Unity logs a warning for a style it cannot find and returns the skin's error style.
			// Here a blank style with that name is added to customStyles and returned, so a later
			// lookup of the same name finds it.
			GUIStyle blank = new GUIStyle { name = styleName };
			List<GUIStyle> list = new List<GUIStyle>(customStyles);
			list.Add(blank);
			customStyles = list.ToArray();
			return blank;
		}

		public GUIStyle FindStyle(string styleName)
		{
			foreach (GUIStyle s in new[] { box, button, label, toggle, textField, textArea, window, horizontalSlider, horizontalSliderThumb, verticalScrollbar, horizontalScrollbar })
				if (s != null && string.Equals(s.name, styleName, System.StringComparison.OrdinalIgnoreCase)) return s;
			foreach (GUIStyle s in customStyles)
				if (s != null && string.Equals(s.name, styleName, System.StringComparison.OrdinalIgnoreCase)) return s;
			return null;
		}
	}

	public class Event
	{
		public static Event current;
		public EventType type = EventType.Repaint;
		public Vector2 mousePosition;
		public Vector2 delta;
		public int button;
		public KeyCode keyCode;
		public char character;
		public int clickCount;

		public void Use() { type = EventType.Used; }
	}

	public static class GUIUtility
	{
		public static int hotControl;
		public static int keyboardControl;

		/// <summary>
		/// Both conversions return the point unchanged, ignoring GUI.matrix, groups and scroll
		/// views, all of which Unity applies.
		/// </summary>
		public static Vector2 ScreenToGUIPoint(Vector2 screenPoint) { return screenPoint; }
		public static Vector2 GUIToScreenPoint(Vector2 guiPoint) { return guiPoint; }

		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector3 pivot = new Vector3(pivotPoint.x, pivotPoint.y, 0f);
			GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.Euler(0f, 0f, angle), Vector3.one) * Matrix4x4.TRS(Vector3.zero - pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}
}
