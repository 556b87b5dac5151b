// Stand-in for the Unity engine (UnityEngine.Input): fed by the host. A pressed key or button is
// down for exactly one frame, held during it, and up the next; axes hold their value until set
// again; a click puts the mouse down at a point, then up the next frame; touches are set by a test.
// Points are given in GUI coordinates (origin top left), as the host's screen prints them.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public class Gyroscope
	{
		public bool enabled;
		public float updateInterval;
		public Quaternion attitude = Quaternion.identity;
		public Vector3 userAcceleration;
		public Vector3 gravity = new Vector3(0f, -1f, 0f);
		public Vector3 rotationRate;
	}

	public static partial class Input
	{
		static readonly Queue<List<KeyValuePair<string, bool>>> s_queued = new Queue<List<KeyValuePair<string, bool>>>();
		static readonly HashSet<string> s_held = new HashSet<string>();
		static readonly HashSet<string> s_down = new HashSet<string>();
		static readonly HashSet<string> s_up = new HashSet<string>();
		static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
		static readonly List<Touch> s_touches = new List<Touch>();
		static Gyroscope s_gyro = new Gyroscope();

		public static Vector3 mousePosition { get; private set; }
		public static Vector3 acceleration = new Vector3(0f, 0f, -1f);
		public static DeviceOrientation deviceOrientation = DeviceOrientation.LandscapeLeft;
		public static bool multiTouchEnabled = true;
		public static Gyroscope gyro { get { return s_gyro; } }
		public static string[] joystickNames = new string[0];

		internal static void Reset()
		{
			s_queued.Clear();
			s_held.Clear();
			s_down.Clear();
			s_up.Clear();
			s_axes.Clear();
			s_touches.Clear();
			s_gyro = new Gyroscope();
			mousePosition = Vector3.zero;
			joystickNames = new string[0];
		}

		// ------------------------------------------------------------ fed by the host

		/// <summary>Presses a key (a KeyCode name such as "Escape", or a key or button name such as
		/// "escape", "Fire1", "Pause"): down in the next frame, up in the one after.</summary>
		public static void Press(string name)
		{
			string key = Normal(name);
			Enqueue(0, key, true);
			Enqueue(1, key, false);
		}

		public static void Press(KeyCode key) { Press(key.ToString()); }

		/// <summary>Holds an axis at a value until it is set again.</summary>
		public static void SetAxis(string name, float value) { s_axes[name] = value; }

		/// <summary>A click at a GUI point: mouse down in the next frame, up in the one after.</summary>
		public static void Click(float x, float y)
		{
			Enqueue(0, "mouse 0", true, new Vector3(x, Screen.height - y, 0f));
			Enqueue(1, "mouse 0", false, new Vector3(x, Screen.height - y, 0f));
		}

		/// <summary>A drag (a finger on the touch screen): mouse down at the first GUI point in the next
		/// frame, moved evenly to the second over the following frames, up the frame after.</summary>
		public static void Drag(float x0, float y0, float x1, float y1, int frames)
		{
			Enqueue(0, "mouse 0", true, new Vector3(x0, Screen.height - y0, 0f));
			for (int i = 1; i <= frames; i++)
			{
				float t = (float)i / frames;
				Enqueue(i, At(new Vector3(x0 + (x1 - x0) * t, Screen.height - (y0 + (y1 - y0) * t), 0f)), true);
			}
			Enqueue(frames + 1, "mouse 0", false, new Vector3(x1, Screen.height - y1, 0f));
		}

		static void Enqueue(int frameOffset, string key, bool down, Vector3? mouse = null)
		{
			while (s_queued.Count <= frameOffset) s_queued.Enqueue(new List<KeyValuePair<string, bool>>());
			List<KeyValuePair<string, bool>> frame = new List<List<KeyValuePair<string, bool>>>(s_queued)[frameOffset];
			frame.Add(new KeyValuePair<string, bool>(key, down));
			if (mouse.HasValue) frame.Add(new KeyValuePair<string, bool>(At(mouse.Value), down));
		}

		// A queued mouse move: "@x;y".
		static string At(Vector3 mouse)
		{
			return "@" + mouse.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";" + mouse.y.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		internal static void BeginFrame()
		{
			if (s_queued.Count == 0) return;
			foreach (KeyValuePair<string, bool> e in s_queued.Dequeue())
			{
				if (e.Key.StartsWith("@"))
				{
					string[] xy = e.Key.Substring(1).Split(';');
					mousePosition = new Vector3(float.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture), 0f);
					continue;
				}
				if (e.Value)
				{
					s_held.Add(e.Key);
					s_down.Add(e.Key);
				}
				else
				{
					s_held.Remove(e.Key);
					s_up.Add(e.Key);
				}
			}
		}

		internal static void EndFrame()
		{
			s_down.Clear();
			s_up.Clear();
		}

		// Key names as Unity's string forms: "escape", "return", "left", "[4]"; KeyCode names map to them.
		static string Normal(string name)
		{
			KeyCode code;
			if (name.Length > 0 && char.IsUpper(name[0]) && System.Enum.TryParse(name, out code)) return KeyName(code);
			return name;
		}

		static string KeyName(KeyCode code)
		{
			switch (code)
			{
				case KeyCode.Escape: return "escape";
				case KeyCode.Return: return "return";
				case KeyCode.Space: return "space";
				case KeyCode.UpArrow: return "up";
				case KeyCode.DownArrow: return "down";
				case KeyCode.LeftArrow: return "left";
				case KeyCode.RightArrow: return "right";
				case KeyCode.LeftShift: return "left shift";
				case KeyCode.RightShift: return "right shift";
				case KeyCode.Pause: return "pause";
				case KeyCode.Menu: return "menu";
				case KeyCode.Mouse0: return "mouse 0";
				case KeyCode.Mouse1: return "mouse 1";
				case KeyCode.Mouse2: return "mouse 2";
			}
			string s = code.ToString();
			if (s.StartsWith("JoystickButton")) return "joystick button " + s.Substring(14);
			if (s.StartsWith("Alpha")) return s.Substring(5);
			return s.ToLowerInvariant();
		}

		// ------------------------------------------------------------ read by the game

		public static bool GetKey(KeyCode key) { return s_held.Contains(KeyName(key)) || s_down.Contains(KeyName(key)); }
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(KeyName(key)); }
		public static bool GetKeyUp(KeyCode key) { return s_up.Contains(KeyName(key)); }
		public static bool GetKey(string name) { return s_held.Contains(name) || s_down.Contains(name); }
		public static bool GetKeyDown(string name) { return s_down.Contains(name); }
		public static bool GetKeyUp(string name) { return s_up.Contains(name); }
		public static bool GetButton(string name) { return GetKey(name) || GetAxisRaw(name) != 0f; }
		public static bool GetButtonDown(string name) { return s_down.Contains(name); }
		public static bool GetButtonUp(string name) { return s_up.Contains(name); }

		public static float GetAxis(string name)
		{
			float v;
			return s_axes.TryGetValue(name, out v) ? v : 0f;
		}

		public static float GetAxisRaw(string name) { return GetAxis(name); }

		public static bool GetMouseButton(int button) { return GetKey("mouse " + button); }
		public static bool GetMouseButtonDown(int button) { return s_down.Contains("mouse " + button); }
		public static bool GetMouseButtonUp(int button) { return s_up.Contains("mouse " + button); }

		public static bool anyKey { get { return s_held.Count > 0 || s_down.Count > 0; } }
		public static bool anyKeyDown { get { return s_down.Count > 0; } }

		public static int touchCount { get { return s_touches.Count; } }
		public static Touch GetTouch(int index) { return s_touches[index]; }
		public static Touch[] touches { get { return s_touches.ToArray(); } }

		public static string[] GetJoystickNames() { return joystickNames; }

		/// <summary>Sets the touches of the next frames (a test's device input).</summary>
		public static void SetTouches(params Touch[] touches)
		{
			s_touches.Clear();
			s_touches.AddRange(touches);
		}

		public static void ResetInputAxes()
		{
			s_held.Clear();
			s_down.Clear();
			s_axes.Clear();
		}
	}
}
