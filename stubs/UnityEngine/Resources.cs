// Stand-in for the Unity engine (UnityEngine.Resources): a name gives the prefab that the host
// registered under it (Engine.RegisterPrefab), else a blank placeholder asset of the asked type.
using System;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object prefab = Engine.LoadPrefab(path);
			if (prefab != null && systemTypeInstance.IsInstanceOfType(prefab)) return prefab;
			Type type = systemTypeInstance;
			if (type == typeof(Object) || type == typeof(Texture)) type = typeof(Texture2D);
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
			// A name with no registered prefab gives a blank asset here, where Unity returns null
			// for a missing path.
			Object asset = (Object)Activator.CreateInstance(type, true);
			asset.name = path.Substring(path.LastIndexOf('/') + 1);
			return asset;
		}

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			return (Object[])Array.CreateInstance(typeof(Object).IsAssignableFrom(systemTypeInstance) ? systemTypeInstance : typeof(Object), 0);
		}

		public static Object[] LoadAll(string path) { return new Object[0]; }

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
	}
}
