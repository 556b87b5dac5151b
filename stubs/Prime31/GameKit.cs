// Stand-in for the Prime31 GameKit plugin (the device's peer-to-peer GameKit service): no peers
// are ever found. Each call the game makes is recorded in GameKitBinding.calls.
using System.Collections.Generic;
using UnityEngine;

public static class GameKitBinding
{
	/// <summary>What the game asked of the service, in order.</summary>
	public static readonly List<string> calls = new List<string>();

	public static void showPeerPicker(bool includeOnlineChooser)
	{
		calls.Add("showPeerPicker " + includeOnlineChooser);
	}

	public static void invalidateSession()
	{
		calls.Add("invalidateSession");
		GameKitManager.connectedPeers.Clear();
	}

	/// <summary>Sends bytes to every connected peer: there are none here, so none receive them.</summary>
	public static int sendRawDataToPeers(byte[] data)
	{
		calls.Add("sendRawData " + data.Length + " bytes to " + GameKitManager.connectedPeers.Count + " peers");
		return GameKitManager.connectedPeers.Count;
	}
}

public static class GameKitManager
{
	public static readonly List<string> connectedPeers = new List<string>();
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
