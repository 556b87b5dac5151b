// Stand-in for the Unity engine (UnityEngine.Application): scene loads go to Engine (the host's
// builders); Quit and OpenURL are recorded in Engine.Recorded, not acted on.
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4,
		WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, PS3 = 9, XBOX360 = 10, Android = 11,
		LinuxPlayer = 13, FlashPlayer = 15, NaCl = 12
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
		Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian,
		Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
		Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown = 42, Hungarian = 18
	}

	/// <summary>The device the player runs on: this machine.</summary>
	public static class SystemInfo
	{
		public static string deviceModel { get { return System.Environment.MachineName; } }
		public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
	}

	public static class Application
	{
		public static int loadedLevel { get; private set; }
		public static string loadedLevelName { get; private set; }
		public static int levelCount { get { return Engine.SceneNames.Count; } }
		/// <summary>
		/// This is always false in this stub, while Unity reports true while a level is still
		/// loading.
		/// </summary>
		public static bool isLoadingLevel { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static int targetFrameRate = -1;
		public static bool runInBackground;

		/// <summary>The platform the player reports; the host may set it.</summary>
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static string dataPath = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Data");
		public static string persistentDataPath = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Data");

		internal static void Reset()
		{
			loadedLevel = -1;
			loadedLevelName = "";
			platform = RuntimePlatform.LinuxPlayer;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		internal static void SetLoaded(int index, string name)
		{
			loadedLevel = index;
			loadedLevelName = name;
		}

		public static void LoadLevel(string name) { Engine.RequestLoad(name); }

		public static void LoadLevel(int index)
		{
			if (index < 0 || index >= Engine.SceneNames.Count)
			{
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			Engine.RequestLoad(Engine.SceneNames[index]);
		}

		/// <summary>
		/// Unity's Quit ends the player, but here the program keeps running: the call is only
		/// recorded, logged and the prefs saved.
		/// </summary>
		public static void Quit()
		{
			Engine.Recorded.Add("Quit");
			Engine.Log("[quit]");
			PlayerPrefs.Save();
		}

		/// <summary>
		/// Unity opens the address in the system browser; this stub opens nothing and only records
		/// and logs it.
		/// </summary>
		public static void OpenURL(string url)
		{
			Engine.Recorded.Add("OpenURL " + url);
			Engine.Log("[open url] " + url);
		}
	}
}
