// Stand-in for the Unity engine (UnityEngine.Time): game time advanced by a fixed step a frame,
// scaled by timeScale, so that every run is reproducible.
namespace UnityEngine
{
	public static class Time
	{
		static float s_levelLoadTime;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		/// <summary>
		/// Unity smooths this value over recent frames; this stub returns deltaTime unchanged.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float maximumDeltaTime = 0.3333333f;
		public static float timeSinceLevelLoad { get { return time - s_levelLoadTime; } }
		public static float fixedTime { get { return time; } }
		internal static bool inFixedTimeStep;

		internal static void Reset()
		{
			time = 0f;
			deltaTime = 0f;
			unscaledDeltaTime = 0f;
			realtimeSinceStartup = 0f;
			frameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			s_levelLoadTime = 0f;
		}

		internal static void BeginFrame(float step)
		{
			frameCount++;
			unscaledDeltaTime = step;
			realtimeSinceStartup += step;
			// Unity caps deltaTime at maximumDeltaTime; this stub does not.
			deltaTime = step * timeScale;
			time += deltaTime;
		}

		internal static void OnLevelLoaded() { s_levelLoadTime = time; }
	}
}
