// Scenes of the LAN networking: the NetService object as the racing menu holds it, and a scene
// with that object alone, from which two hosts can start a session.
using UnityEngine;

public static partial class Scenes
{
	static void RegisterNetScenes()
	{
		Engine.RegisterScene("NetService", () =>
		{
			MainCamera("Main Camera");
			NetServiceObject();
			// The receivers of the session's messages (SetMinClientVersion, switchFromSuperCar).
			Make("GameManager", null, typeof(GameManager));
			Make("MenuLogic", null);
		});
	}

	/// <summary>The object NetService sits on, with the NetworkView its connection sends RPCs
	/// through, the LAN broadcast service, and the Game Center facilitator on a child.</summary>
	public static GameObject NetServiceObject()
	{
		GameObject net = Make("NetService", null, typeof(NetService), typeof(NetworkView), typeof(LANBroadcastService));
		net.GetComponent<NetworkView>().stateSynchronization = NetworkStateSynchronization.Off;
		Make("MMRGameCenterFacilitator", net.transform, typeof(MMRGameCenterFacilitator));
		return net;
	}
}
