// Stand-in for the Unity engine (UnityEngine.QualitySettings): rendering quality settings, kept as
// set; nothing is rendered here.
namespace UnityEngine
{
	public enum BlendWeights { OneBone = 1, TwoBones = 2, FourBones = 4 }

	public static class QualitySettings
	{
		public static BlendWeights blendWeights = BlendWeights.TwoBones;
	}
}
