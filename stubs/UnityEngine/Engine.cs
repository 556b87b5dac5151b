// Stand-in for the Unity engine's player loop: not a Unity class. It keeps the scene's objects,
// sends the MonoBehaviour messages in Unity's order, runs coroutines and Invoke, loads scenes
// through the builders that the host registers, and gives the host the calls it needs (a frame,
// a scene load, prefabs for Resources.Load, the blank fill of inspector fields).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		const int WaitNextFrame = 0, WaitTime = 1, WaitFixed = 2, WaitEndOfFrame = 3, WaitRoutine = 4, WaitUntil = 5;

		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<string> s_sceneNames = new List<string>();
		static readonly List<string[]> s_builds = new List<string[]>();
		static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<Object>> s_prefabBuilders = new Dictionary<string, Func<Object>>();
		static readonly Dictionary<string, Object> s_prefabs = new Dictionary<string, Object>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		static int s_deferAwake;
		static int s_buildingPrefab;
		static string s_pendingLevel;
		static float s_fixedAccumulator;

		/// <summary>Seconds of game time that one frame advances (before Time.timeScale).</summary>
		public static float FrameStep = 1f / 30f;

		/// <summary>Called with each line that Debug writes; the host prints them.</summary>
		public static Action<string> Log = Console.WriteLine;

		/// <summary>Applications.Quit and OpenURL calls, in order, as the player made them.</summary>
		public static readonly List<string> Recorded = new List<string>();

		internal static bool BuildingPrefab { get { return s_buildingPrefab > 0; } }

		/// <summary>Forgets every object, scene, prefab and timer: a new start of the player.</summary>
		public static void Reset()
		{
			s_objects.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_destroyQueue.Clear();
			s_sceneNames.Clear();
			s_builds.Clear();
			s_scenes.Clear();
			s_prefabBuilders.Clear();
			s_prefabs.Clear();
			s_deferAwake = 0;
			s_buildingPrefab = 0;
			s_pendingLevel = null;
			s_fixedAccumulator = 0f;
			Recorded.Clear();
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			Application.Reset();
			Physics.Reset();
			Random.Reset();
			GameKitManager.connectedPeers.Clear();
			GameCenterBinding.calls.Clear();
			EtceteraBinding.calls.Clear();
			Network.Reset();
		}

		/// <summary>Adds a scene to the build settings: its index is the order of registration.</summary>
		public static void RegisterScene(string name, Action build)
		{
			if (!s_scenes.ContainsKey(name)) s_sceneNames.Add(name);
			s_scenes[name] = build;
		}

		/// <summary>A title's build settings: its scenes in build-index order. While one of them is
		/// loaded, the level indices and the level count are those of this list.</summary>
		public static void RegisterBuild(params string[] names) { s_builds.Add(names); }

		static IList<string> BuildOf(string name)
		{
			foreach (string[] build in s_builds)
				if (Array.IndexOf(build, name) >= 0) return build;
			return s_sceneNames;
		}

		public static IList<string> SceneNames { get { return BuildOf(Application.loadedLevelName); } }

		/// <summary>Registers what Resources.Load(name) gives: built once, on first load, as a prefab.</summary>
		public static void RegisterPrefab(string name, Func<Object> build) { s_prefabBuilders[name] = build; }

		internal static Object LoadPrefab(string name)
		{
			Object prefab;
			if (s_prefabs.TryGetValue(name, out prefab)) return prefab;
			Func<Object> build;
			if (!s_prefabBuilders.TryGetValue(name, out build)) return null;
			s_buildingPrefab++;
			try { prefab = build(); }
			finally { s_buildingPrefab--; }
			s_prefabs[name] = prefab;
			return prefab;
		}

		/// <summary>Loads a scene now, as the player does at start.</summary>
		public static void LoadScene(string name)
		{
			s_pendingLevel = null;
			DoLoad(name);
		}

		internal static void RequestLoad(string name) { s_pendingLevel = name; }

		internal static int SceneIndex(string name) { return BuildOf(name).IndexOf(name); }

		static void DoLoad(string name)
		{
			Action build;
			if (!s_scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in SceneObjects())
				if (go.transform.parent == null && !go.m_keepOnLoad) DestroyNow(go);
			s_destroyQueue.RemoveAll(e => !e.Key);
			Application.SetLoaded(BuildOf(name).IndexOf(name), name);
			Time.OnLevelLoaded();
			Log("[level] " + name);
			int firstNew = s_objects.Count;
			s_deferAwake++;
			try { build(); }
			finally { s_deferAwake--; }
			AwakeNew(firstNew);
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.gameObject.active) Call(mb, "OnLevelWasLoaded", Application.loadedLevel);
		}

		/// <summary>Runs what a builder made so far as if the scene had loaded it: Awake and OnEnable.</summary>
		static void AwakeNew(int firstNew)
		{
			List<GameObject> made = s_objects.Skip(firstNew).ToList();
			foreach (GameObject go in made)
				if (go.m_active && !go.m_destroyed)
					foreach (Component c in go.m_components.ToList())
					{
						if (!(c is MonoBehaviour)) c.Awoken();
						Wake(c as MonoBehaviour);
					}
		}

		static void Wake(MonoBehaviour mb)
		{
			if (mb == null || mb.m_destroyed || !mb.gameObject.m_active) return;
			if (!mb.m_awoken)
			{
				mb.m_awoken = true;
				Call(mb, "Awake", null);
			}
			if (mb.m_enabled && !mb.m_enableSent && mb.gameObject.m_active && !mb.m_destroyed)
			{
				mb.m_enableSent = true;
				Call(mb, "OnEnable", null);
			}
		}

		static void Sleep(MonoBehaviour mb)
		{
			if (mb == null || !mb.m_enableSent) return;
			mb.m_enableSent = false;
			Call(mb, "OnDisable", null);
		}

		internal static void Register(GameObject go)
		{
			if (!go.m_isPrefab) s_objects.Add(go);
		}

		/// <summary>The scene's objects, in the order they were made.</summary>
		public static List<GameObject> Objects() { return SceneObjects(); }

		/// <summary>A copy of the scene's objects, for loops whose work may make or destroy objects.</summary>
		internal static List<GameObject> SceneObjects()
		{
			return s_objects.Where(o => !o.m_destroyed).ToList();
		}

		/// <summary>The scene's own list, for the finds that only read it (no copy per call).</summary>
		internal static List<GameObject> LiveObjects { get { return s_objects; } }

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in s_objects.ToList())
				if (!go.m_destroyed)
					foreach (Component c in go.m_components)
						if (c is MonoBehaviour && !c.m_destroyed) list.Add((MonoBehaviour)c);
			return list;
		}

		internal static Type FindType(string className)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(className, false);
				if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
			}
			throw new ArgumentException("AddComponent: no script named '" + className + "'");
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = go;
			go.m_components.Add(c);
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (needed != null && go.GetComponent(needed) == null) AddComponent(go, needed);
			if (s_deferAwake == 0 && !go.m_isPrefab && go.m_active) Wake(c as MonoBehaviour);
			return c;
		}

		static void TickComponents(float dt)
		{
			foreach (GameObject go in s_objects.ToList())
				if (go.m_active && !go.m_destroyed)
					foreach (Component c in go.m_components.ToList())
						if (!(c is MonoBehaviour) && !(c is Transform) && (!(c is Behaviour) || ((Behaviour)c).m_enabled)) c.Tick(dt);
		}

		internal static void OnActiveChanged(GameObject go)
		{
			if (go.m_isPrefab || s_deferAwake > 0) return;
			foreach (Component c in go.m_components.ToList())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				if (go.m_active) Wake(mb);
				else
				{
					Sleep(mb);
					StopCoroutines(mb, x => true);
				}
			}
		}

		internal static void OnEnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || b.m_gameObject == null || b.m_gameObject.m_isPrefab || s_deferAwake > 0 || !mb.m_awoken) return;
			if (!b.m_gameObject.m_active) return;
			if (b.m_enabled) Wake(mb);
			else Sleep(mb);
		}

		// ---------------------------------------------------------------- messages

		static MethodInfo[] Methods(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!s_methods.TryGetValue(type, out byName)) s_methods[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !list.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
						list.Add(m);
			found = list.ToArray();
			byName[name] = found;
			return found;
		}

		internal static bool HasMethod(Component c, string name) { return Methods(c.GetType(), name).Length > 0; }

		/// <summary>Calls the named method of a component, with one argument or none, as Unity's
		/// messages do. Logs and swallows what it throws. Returns what the method returned.</summary>
		internal static object CallByName(Component target, string name, object arg, bool needResult)
		{
			MethodInfo[] methods = Methods(target.GetType(), name);
			if (methods.Length == 0) return null;
			MethodInfo best = null;
			object[] args = null;
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
				{
					best = m;
					args = new[] { arg };
					break;
				}
				if (ps.Length == 1 && arg != null && IsConvertible(arg, ps[0].ParameterType))
				{
					best = m;
					args = new[] { Convert.ChangeType(arg, ps[0].ParameterType) };
				}
				if (ps.Length == 0 && best == null)
				{
					best = m;
					args = new object[0];
				}
			}
			if (best == null)
			{
				Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": wrong argument");
				return null;
			}
			try
			{
				object result = best.Invoke(target, args);
				// Any message whose method returns an IEnumerator is started as a coroutine here,
				// including Update and OnGUI. Unity does this only for messages such as Start, and
				// reports an error for an Update that is a coroutine.
				if (result is IEnumerator && !needResult && target is MonoBehaviour)
					StartCoroutine((MonoBehaviour)target, (IEnumerator)result, name);
				return result;
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		static bool IsConvertible(object arg, Type to)
		{
			return arg is IConvertible && (to.IsPrimitive || to == typeof(string)) && !(arg is string && to != typeof(string));
		}

		internal static void Call(MonoBehaviour mb, string name, object arg)
		{
			if (mb == null || mb.m_destroyed) return;
			CallByName(mb, name, arg, false);
		}

		/// <summary>SendMessage to one object: every script on it with that method, active objects only.</summary>
		internal static bool Deliver(GameObject go, string name, object arg)
		{
			if (go == null || !go.m_active) return false;
			bool received = false;
			foreach (Component c in go.m_components.ToList())
			{
				if (c.m_destroyed || !(c is MonoBehaviour) || !HasMethod(c, name)) continue;
				received = true;
				CallByName(c, name, arg, false);
			}
			return received;
		}

		// ---------------------------------------------------------------- coroutines and Invoke

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			Coroutine c = new Coroutine { m_owner = owner, m_routine = routine, m_methodName = methodName };
			if (owner.m_destroyed || !owner.gameObject.m_active)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				c.m_done = true;
				return c;
			}
			s_coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			bool more;
			try { more = c.m_routine.MoveNext(); }
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more)
			{
				c.m_done = true;
				s_coroutines.Remove(c);
				return;
			}
			object y = c.m_routine.Current;
			c.m_frame = Time.frameCount;
			c.m_waitingOn = null;
			c.m_until = null;
			if (y is WaitForSeconds)
			{
				c.m_wait = WaitTime;
				c.m_resumeAt = Time.time + ((WaitForSeconds)y).m_seconds;
			}
			else if (y is WaitForFixedUpdate) c.m_wait = WaitFixed;
			else if (y is WaitForEndOfFrame) c.m_wait = WaitEndOfFrame;
			else if (y is Coroutine)
			{
				c.m_wait = WaitRoutine;
				c.m_waitingOn = (Coroutine)y;
			}
			else if (y is IEnumerator)
			{
				c.m_wait = WaitRoutine;
				c.m_waitingOn = StartCoroutine(c.m_owner, (IEnumerator)y, null);
			}
			else if (y is IAsyncWait)
			{
				c.m_wait = WaitUntil;
				IAsyncWait w = (IAsyncWait)y;
				c.m_until = () => w.isDone;
			}
			else c.m_wait = WaitNextFrame;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in s_coroutines.Where(x => x.m_owner == (object)owner && which(x)).ToList())
			{
				c.m_done = true;
				s_coroutines.Remove(c);
			}
		}

		static void RunCoroutines(int kind)
		{
			foreach (Coroutine c in s_coroutines.ToList())
			{
				if (c.m_done || !s_coroutines.Contains(c)) continue;
				if (c.m_owner.m_destroyed || !c.m_owner.gameObject.m_active)
				{
					c.m_done = true;
					s_coroutines.Remove(c);
					continue;
				}
				bool ready;
				switch (c.m_wait)
				{
					case WaitNextFrame: ready = kind == WaitNextFrame && c.m_frame < Time.frameCount; break;
					case WaitTime: ready = kind == WaitNextFrame && c.m_frame < Time.frameCount && Time.time >= c.m_resumeAt - 1e-5f; break;
					case WaitFixed: ready = kind == WaitFixed; break;
					case WaitEndOfFrame: ready = kind == WaitEndOfFrame; break;
					case WaitRoutine: ready = kind == WaitNextFrame && (c.m_waitingOn == null || c.m_waitingOn.m_done); break;
					default: ready = kind == WaitNextFrame && c.m_until(); break;
				}
				if (ready) Step(c);
			}
		}

		class InvokeEntry
		{
			public MonoBehaviour owner;
			public string name;
			public float at;
			public float repeat;
		}

		internal static void AddInvoke(MonoBehaviour owner, string name, float time, float repeat)
		{
			s_invokes.Add(new InvokeEntry { owner = owner, name = name, at = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string name)
		{
			s_invokes.RemoveAll(e => e.owner == (object)owner && (name == null || e.name == name));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string name)
		{
			return s_invokes.Any(e => e.owner == (object)owner && (name == null || e.name == name));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_invokes.ToList())
			{
				if (!s_invokes.Contains(e)) continue;
				if (e.owner.m_destroyed)
				{
					s_invokes.Remove(e);
					continue;
				}
				if (Time.time < e.at - 1e-5f || !e.owner.gameObject.m_active) continue;
				if (e.repeat > 0f) e.at += e.repeat;
				else s_invokes.Remove(e);
				if (!HasMethod(e.owner, e.name))
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called.");
				else Call(e.owner, e.name, null);
			}
		}

		// ---------------------------------------------------------------- the frame

		/// <summary>Runs one frame in Unity's order.</summary>
		public static void Frame()
		{
			Time.BeginFrame(FrameStep);
			Input.BeginFrame();
			Network.Pump();
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.m_awoken && !mb.m_started && mb.m_enabled && mb.gameObject.m_active && !mb.m_destroyed)
				{
					mb.m_started = true;
					Call(mb, "Start", null);
				}
			s_fixedAccumulator += Time.deltaTime;
			while (s_fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
			{
				s_fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedTimeStep = true;
				SendToEnabled("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Time.inFixedTimeStep = false;
				RunCoroutines(WaitFixed);
			}
			SendToEnabled("Update");
			TickComponents(Time.deltaTime);
			RunInvokes();
			RunCoroutines(WaitNextFrame);
			SendToEnabled("LateUpdate");
			GUI.BeginFrame();
			// Each script's OnGUI runs once per frame here, with the single event that
			// GUI.BeginFrame sets. Unity calls OnGUI at least twice a frame, once for Layout and
			// once for Repaint, and again for each input event.
			foreach (MonoBehaviour mb in Behaviours().Where(b => HasMethod(b, "OnGUI")).OrderBy(b => b.m_guiDepth).ToList())
				if (mb.m_started && mb.m_enabled && mb.gameObject.m_active && !mb.m_destroyed)
				{
					GUI.BeginScript();
					GUI.s_depth = mb.m_guiDepth;
					Call(mb, "OnGUI", null);
					mb.m_guiDepth = GUI.s_depth;
				}
			GUI.EndFrame();
			RunCoroutines(WaitEndOfFrame);
			RunDestroyQueue();
			Input.EndFrame();
			if (s_pendingLevel != null)
			{
				string level = s_pendingLevel;
				s_pendingLevel = null;
				DoLoad(level);
			}
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++) Frame();
		}

		static void SendToEnabled(string message)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.m_started && mb.m_enabled && mb.gameObject.m_active && !mb.m_destroyed)
					Call(mb, message, null);
		}

		/// <summary>Sends a message to every active script that has it (network and pause messages).</summary>
		public static void SendToAll(string message, object arg)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.gameObject.m_active && !mb.m_destroyed && HasMethod(mb, message))
					Call(mb, message, arg);
		}

		// ---------------------------------------------------------------- destruction

		internal static void QueueDestroy(Object obj, float t)
		{
			s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void RunDestroyQueue()
		{
			foreach (KeyValuePair<Object, float> e in s_destroyQueue.ToList())
				if (Time.time >= e.Value - 1e-5f)
				{
					s_destroyQueue.Remove(e);
					DestroyNow(e.Key);
				}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.Children()) DestroyNow(child.gameObject);
				foreach (Component c in go.m_components.ToList()) DestroyComponent(c, true);
				go.m_destroyed = true;
				go.transform.SetParentRaw(null);
				s_objects.Remove(go);
				return;
			}
			Component comp = obj as Component;
			// Destroying a Transform is ignored here without any message, whereas Unity logs an
			// error that points to destroying the game object instead.
			if (comp is Transform) return;
			if (comp != null) DestroyComponent(comp, false);
			else obj.m_destroyed = true;
		}

		static void DestroyComponent(Component c, bool withObject)
		{
			if (c.m_destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.m_awoken)
			{
				Sleep(mb);
				Call(mb, "OnDestroy", null);
			}
			if (mb != null)
			{
				StopCoroutines(mb, x => true);
				CancelInvoke(mb, null);
			}
			c.m_destroyed = true;
			if (!withObject && !(c is Transform)) c.m_gameObject.m_components.Remove(c);
		}

		// ---------------------------------------------------------------- Instantiate

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null)
			{
				// An object that is neither a GameObject nor a component is copied member by
				// member. Fields that hold objects, arrays or lists stay shared with the original,
				// and the copy keeps the original's name. Unity copies the serialized data instead
				// and names the copy with "(Clone)".
				Object copy = (Object)ShallowCopy(original);
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			int firstNew = s_objects.Count;
			GameObject clone = CloneHierarchy(source, null, map);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			if (position.HasValue) clone.transform.position = position.Value;
			if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			if (s_deferAwake == 0 && !clone.m_isPrefab) AwakeNew(firstNew);
			return original is GameObject ? (Object)clone : map[original];
		}

		static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.m_active = source.m_active;
			go.tag = source.tag;
			go.layer = source.layer;
			go.isStatic = source.isStatic;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.SetParentRaw(parent);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_gameObject = go;
				if (c is Behaviour) ((Behaviour)copy).m_enabled = ((Behaviour)c).m_enabled;
				go.m_components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.m_children)
				CloneHierarchy(child.gameObject, go.transform, map);
			return go;
		}

		static bool IsEngineBase(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
		}

		static IEnumerable<FieldInfo> CopiedFields(Type type)
		{
			bool engineType = type.Assembly == typeof(Engine).Assembly;
			for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					if (engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) yield return f;
				}
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in CopiedFields(from.GetType()))
				f.SetValue(to, CloneValue(f.GetValue(from), map, 0));
		}

		static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || depth > 8) return v;
			Object uo = v as Object;
			if (uo != null)
			{
				Object mapped;
				return map.TryGetValue(uo, out mapped) ? mapped : v;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || v is string || t.IsEnum) return v;
			if (v is Array)
			{
				Array a = (Array)v;
				// Unity does not serialize arrays of more than one dimension, so its clone would
				// not receive this field's contents; here the clone gets a shallow copy of the
				// array.
				if (a.Rank != 1) return a.Clone();
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object o in (IList)v) list.Add(CloneValue(o, map, depth + 1));
				return list;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && (t.IsClass || t.IsValueType) && !t.IsAbstract && t.Assembly != typeof(Engine).Assembly)
			{
				object copy = ShallowCopy(v);
				// Every field that is not readonly is copied here, including private and
				// [NonSerialized] ones. In Unity, the copy of a serializable class carries only
				// its public and [SerializeField] fields, and the other fields keep their initial
				// values.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsInitOnly) f.SetValue(copy, CloneValue(f.GetValue(v), map, depth + 1));
				return copy;
			}
			// Any other value, such as a dictionary or an object of a class without
			// [Serializable], ends up shared by the original and the clone. Unity does not
			// serialize such a field, so its clone keeps the value that its constructor or
			// initializer gives.
			return v;
		}

		static readonly MethodInfo s_memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static object ShallowCopy(object v) { return s_memberwiseClone.Invoke(v, null); }

		// ---------------------------------------------------------------- inspector values

		/// <summary>Fills every still-null public or [SerializeField] field of an engine object type
		/// (GameObject, a component of the engine, Texture, AudioClip, Material, GUISkin, ...) with a
		/// blank placeholder, as missing art is. Arrays and data values are left to the builder.</summary>
		public static void FillBlanks(Component target)
		{
			foreach (FieldInfo f in CopiedFields(target.GetType()))
			{
				if (f.GetValue(target) != null) continue;
				object blank = Blank(f.FieldType, f.Name);
				if (blank != null) f.SetValue(target, blank);
			}
		}

		internal static object Blank(Type type, string name)
		{
			if (type == typeof(GameObject)) return new GameObject(name);
			if (!typeof(Object).IsAssignableFrom(type) || type.Assembly != typeof(Engine).Assembly) return null;
			if (typeof(Component).IsAssignableFrom(type))
			{
				if (type.IsAbstract || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) return null;
				GameObject holder = new GameObject(name);
				return type == typeof(Transform) ? holder.transform : holder.AddComponent(type);
			}
			if (type == typeof(Object)) type = typeof(Texture2D);
			if (type == typeof(Texture)) type = typeof(Texture2D);
			if (type.IsAbstract) return null;
			Object asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}

		internal interface IAsyncWait
		{
			bool isDone { get; }
		}
	}
}
