// Stand-in for the Unity engine's legacy networking (UnityEngine.NetworkView, Network, ...).
namespace UnityEngine
{
	public class NetworkView : Behaviour
	{
		public Component observed;
	}
}
