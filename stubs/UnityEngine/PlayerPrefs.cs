// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): a key/value store kept in the file that
// the environment variable PLAYERPREFS names (default PlayerPrefs.txt in the working folder),
// read at start and written on Save() and at quit. Tests use an empty store in memory.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();
		static string s_file;

		/// <summary>Reads the store from its file (the host calls this at start).</summary>
		public static void Open(string file)
		{
			s_values.Clear();
			s_file = file;
			if (file == null || !File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
			{
				string[] parts = line.Split(new[] { '\t' }, 3);
				if (parts.Length < 3) continue;
				string key = Unescape(parts[1]);
				string raw = Unescape(parts[2]);
				if (parts[0] == "i") s_values[key] = int.Parse(raw, CultureInfo.InvariantCulture);
				else if (parts[0] == "f") s_values[key] = float.Parse(raw, CultureInfo.InvariantCulture);
				else s_values[key] = raw;
			}
		}

		/// <summary>An empty store in memory, not kept in any file.</summary>
		public static void InMemory() { Open(null); }

		public static void Save()
		{
			if (s_file == null) return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> e in s_values)
			{
				string kind = e.Value is int ? "i" : e.Value is float ? "f" : "s";
				string raw = e.Value is float ? ((float)e.Value).ToString("R", CultureInfo.InvariantCulture)
					: System.Convert.ToString(e.Value, CultureInfo.InvariantCulture);
				sb.Append(kind).Append('\t').Append(Escape(e.Key)).Append('\t').Append(Escape(raw)).Append('\n');
			}
			File.WriteAllText(s_file, sb.ToString(), Encoding.UTF8);
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c);
				}
				else sb.Append(s[i]);
			}
			return sb.ToString();
		}

		public static bool HasKey(string key) { return s_values.ContainsKey(key); }
		public static void DeleteKey(string key) { s_values.Remove(key); }
		public static void DeleteAll() { s_values.Clear(); }

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return s_values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static void SetInt(string key, int value) { s_values[key] = value; }

		public static float GetFloat(string key) { return GetFloat(key, 0f); }

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return s_values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static void SetFloat(string key, float value) { s_values[key] = value; }

		public static string GetString(string key) { return GetString(key, ""); }

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return s_values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetString(string key, string value) { s_values[key] = value ?? ""; }
	}
}
