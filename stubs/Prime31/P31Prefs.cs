// Stand-in for the Prime31 prefs plugin (P31Prefs), a store that the device would keep (and sync):
// here it is kept in the engine stand-in's PlayerPrefs, under the same keys. It has the members
// the game calls, both the PascalCase ones (with defaults) and the lower-case ones.
using UnityEngine;

public static class P31Prefs
{
	public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }

	public static int GetInt(string key) { return PlayerPrefs.GetInt(key, 0); }
	public static int GetInt(string key, int defaultValue) { return PlayerPrefs.GetInt(key, defaultValue); }
	public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }

	public static float GetFloat(string key) { return PlayerPrefs.GetFloat(key, 0f); }
	public static float GetFloat(string key, float defaultValue) { return PlayerPrefs.GetFloat(key, defaultValue); }
	public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }

	public static bool getBool(string key) { return PlayerPrefs.GetInt(key, 0) != 0; }
	public static void setBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }

	public static void removeObjectForKey(string key) { PlayerPrefs.DeleteKey(key); }
}
