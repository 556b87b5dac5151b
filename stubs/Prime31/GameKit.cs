// Stand-in for the Prime31 GameKit plugin (the device's peer-to-peer GameKit service): no peers
// are ever found. Each call the game makes is printed as a "[gamekit] ..." line.
using System.Collections.Generic;
using UnityEngine;

public static class GameKitBinding
{
	/// <summary>Prints what the game asked of the service.</summary>
	static void Report(string call)
	{
		Engine.Log("[gamekit] " + call);
	}

	public static void showPeerPicker(bool includeOnlineChooser)
	{
		Report("peer picker shown" + (includeOnlineChooser ? ", with the online chooser" : ""));
	}

	public static void invalidateSession()
	{
		Report("session invalidated");
		GameKitManager.connectedPeers.Clear();
	}

	/// <summary>Sends bytes to every connected peer: there are none here, so none receive them.</summary>
	public static int sendRawDataToPeers(byte[] data)
	{
		Report("raw send of " + data.Length + " bytes to " + GameKitManager.connectedPeers.Count + " peers");
		return GameKitManager.connectedPeers.Count;
	}

	/// <summary>Sends bytes to one connected peer: false, as no peer is ever connected here.</summary>
	public static bool sendRawDataToPeer(string peerId, byte[] data, bool reliable)
	{
		Report("raw send of " + data.Length + " bytes to " + peerId);
		return GameKitManager.connectedPeers.Contains(peerId);
	}
}

public static class GameKitManager
{
	public static readonly List<string> connectedPeers = new List<string>();

	/// <summary>This device's id in a GameKit session.</summary>
	public static readonly string localPeerId = "GameKitPeer-" + System.Guid.NewGuid().ToString("N").Substring(0, 8);

	// What the service tells of its session; no peer ever connects here, so none is ever raised.
	public static event System.Action<string> peerConnected;
	public static event System.Action<string> peerDisconnected;
	public static event System.Action<string, byte[]> receivedRawData;
}

/// <summary>Stand-in for the plugin's demo object that the raw-send test screen calls.</summary>
public class GameKitTestObject : MonoBehaviour
{
	public void sendRawBytes()
	{
		byte[] data = System.Text.Encoding.UTF8.GetBytes("raw bytes from " + name + " at " + Time.time.ToString(System.Globalization.CultureInfo.InvariantCulture));
		GameKitBinding.sendRawDataToPeers(data);
	}
}
