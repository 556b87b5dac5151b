// Stand-in for the smart-TV vendor's extension of the Unity engine (UnityEngine.DTV, also spelled
// CYROFEN in one file): the remote's on-screen pointer, its pairing and the device kind. Plain
// state that the code sets and reads back; no TV is here, so the target device is a plain TV and
// no remote pairs.
namespace UnityEngine
{
	public static class DTV
	{
		/// <summary>Which player's remote drives the mouse pointer (-1: none).</summary>
		public static int pointerAsMouse;
		public static readonly System.Collections.Generic.Dictionary<int, string> pointerTextures = new System.Collections.Generic.Dictionary<int, string>();
		public static int calibrations;

		public static void SetPointerAsMouse(int player) { pointerAsMouse = player; }

		public static void SetPointerTexture(string textureName, Vector2 hotspot) { pointerTextures[-1] = textureName; }

		public static void SetPointerTextureForDevice(int device, string textureName, Vector2 hotspot) { pointerTextures[device] = textureName; }

		public static void Calibrate(int device) { calibrations++; }

		public static class Leon
		{
			public enum LeonTargetDevice { TV, LOCKER }

			public static LeonTargetDevice targetDevice = LeonTargetDevice.TV;
			public static bool homeButtonDisabled;
			public static bool pairing;

			public static void StartPairingMultiMMR() { pairing = true; }

			public static void CompletePairingMultiMMR() { pairing = false; }
		}
	}

	/// <summary>The TV's stereoscopic 3D output: a mode and a switch, read back as set.</summary>
	public static class Stereo3d
	{
		public enum Stereo3dMode { None, RGmode, SideBySide, TopBottom }

		public static Stereo3dMode mode;
		public static bool enabled;
	}

	public static partial class Input
	{
		static readonly Gyroscope[] s_deviceGyros = { new Gyroscope(), new Gyroscope() };

		/// <summary>The motion sensor of a paired remote (0: player A's, 1: player B's).</summary>
		public static Gyroscope GetGyro(int device) { return s_deviceGyros[Mathf.Clamp(device, 0, s_deviceGyros.Length - 1)]; }
	}
}
