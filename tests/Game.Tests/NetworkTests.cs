using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The LAN session base: NetService, NetConnectionUnityNetwork, the car sync scripts.</summary>
[FreshProgram]
public class NetworkTests
{
	/// <summary>This test run's ports, apart from other runs on the machine.</summary>
	internal static readonly string PortOffset = (1000 + Process.GetCurrentProcess().Id % 30000).ToString();

	/// <summary>This host's address 127.0.0.1 and this run's ports, with NetService's statics as at start.</summary>
	internal static void FreshSession()
	{
		// The guest processes get the same two variables through their ProcessStartInfo, so host
		// and guests work from the same port offset.
		Environment.SetEnvironmentVariable("NET_LOCAL_IP", "127.0.0.1");
		Environment.SetEnvironmentVariable("NET_PORT_OFFSET", PortOffset);
		// Clearing both static fields by reflection keeps the previous test's NetService and
		// connection from carrying over; if a field were renamed, GetField would return null and
		// SetValue would throw.
		foreach (string field in new[] { "_instance", "_connection" })
			typeof(NetService).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		// minClientVersion is reset to the live version because the version tests expect it to
		// return there once the lowest client has gone.
		VersionInformation.minClientVersion = VersionInformation.currentLiveVersion;
		VersionInformation.serverVersion = string.Empty;
	}

	/// <summary>The NetService scene on a fresh session.</summary>
	static Player NetScene()
	{
		FreshSession();
		return new Player("NetService");
	}

	/// <summary>
	/// The cast throws InvalidCastException when the current session uses another connection type,
	/// such as the GameKit one.
	/// </summary>
	static NetConnectionUnityNetwork Connection { get { return (NetConnectionUnityNetwork)NetService.connection; } }

	/// <summary>
	/// The method carries the car message's name, so a message sent by that name reaches it, and
	/// the list keeps the payloads in arrival order.
	/// </summary>
	class Receiver : MonoBehaviour
	{
		public readonly List<string> got = new List<string>();
		void SetCarRaceProgress(string data) { got.Add(data); }
	}

	[Fact]
	public void MessagesStayLocalWithoutSession()
	{
		NetScene();
		Receiver r = new GameObject("Car").AddComponent<Receiver>();
		NetService.BroadcastMessageToEveryone(r, "SetCarRaceProgress", "1;3", true);
		NetService.SendMessageToServer(r, "SetCarRaceProgress", "1;4", true);
		NetService.SendMessageToOthers(r, "SetCarRaceProgress", "1;5", true);
		// With no session started, all three routes deliver to the local receiver, in the order of
		// the calls.
		Assert.Equal(new[] { "1;3", "1;4", "1;5" }, r.got);
	}

	/// <summary>This host searches, finds nobody and hosts; a second start host (another process)
	/// searches, finds it, joins, passes the version check, then leaves.</summary>
	[Fact]
	public void HostAndJoinOverLoopback()
	{
		Player host = NetScene();
		List<string> events = new List<string>();
		NetService.NetEventHandlerNoArgs initialized = () => events.Add("initialized");
		// On joining, the client has told its version and its view id.
		NetService.NetEventHandlerWithID joined = id => events.Add("joined " + id + " " + Connection.clientVersions.Count + " " + (Connection.GetConnectedNetworkViewID(id) != NetworkViewID.unassigned));
		NetService.NetEventHandlerWithID left = id => events.Add("left " + id);
		NetService.eventServerInitialized += initialized;
		NetService.eventServerPlayerConnected += joined;
		NetService.eventServerPlayerDisconnected += left;
		try
		{
			// The 75 frames give the search time to find nobody, so this host goes on to host and
			// raises the initialized event.
			host.Run("send NetService StartSession TCP Client", "frames 75");
			Assert.Equal(new[] { "initialized" }, events);
			Assert.True(NetService.isServer);

			string startDll = Path.Combine(AppContext.BaseDirectory, "Start.dll");
			ProcessStartInfo psi = new ProcessStartInfo("dotnet", "\"" + startDll + "\" NetService")
			{
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				UseShellExecute = false,
			};
			psi.Environment["NET_LOCAL_IP"] = "127.0.0.2";
			psi.Environment["NET_PORT_OFFSET"] = PortOffset;
			psi.Environment["PLAYERPREFS"] = Path.Combine(Path.GetTempPath(), "net-test-" + PortOffset + ".prefs");
			using (Process guest = Process.Start(psi))
			{
				// The whole script is written at once and stdin is closed, so the guest runs to
				// quit without further input; its 120 frames leave time to find the host and join.
				guest.StandardInput.Write("send NetService StartSession TCP Client\nframes 120\nsend NetService CloseSession\nframes 5\nquit\n");
				guest.StandardInput.Close();
				// Reading in the background keeps the guest's output pipe draining while this
				// thread steps the host.
				System.Threading.Tasks.Task<string> output = guest.StandardOutput.ReadToEndAsync();
				Stopwatch clock = Stopwatch.StartNew();
				while (!events.Contains("left 127.0.0.2") && clock.Elapsed.TotalSeconds < 40) host.Run("frames 1");
				// Result waits until the guest closes its output, that is, until it has quit.
				string guestLog = output.Result;
				Assert.Contains("OnServerAvailable. server IP = 127.0.0.1", guestLog);
				Assert.Contains("NetService:RecieveServerInfo: 127.0.0.1", guestLog);
				Assert.Contains("OnDisconnectedFromServer", guestLog);
			}
			Assert.Equal(new[] { "initialized", "joined 127.0.0.2 2 True", "left 127.0.0.2" }, events);
			Assert.Equal("1.7", VersionInformation.minClientVersion);
			Assert.Equal(NetworkViewID.unassigned, Connection.GetConnectedNetworkViewID("127.0.0.2"));
		}
		finally
		{
			NetService.eventServerInitialized -= initialized;
			NetService.eventServerPlayerConnected -= joined;
			NetService.eventServerPlayerDisconnected -= left;
		}
	}

	[Fact]
	public void FallbackHostGivesUpWhenItsServerCannotStart()
	{
		Player player = NetScene();
		// Holding 25137 plus the offset (26371 for an offset of 1234) keeps the server this player
		// falls back to from starting, so no initialized event comes and the peer stays
		// disconnected.
		TcpListener taken = new TcpListener(IPAddress.Loopback, 25137 + int.Parse(PortOffset));
		taken.Start();
		int initialized = 0;
		NetService.NetEventHandlerNoArgs count = () => initialized++;
		NetService.eventServerInitialized += count;
		try
		{
			player.Run("send NetService StartSession TCP Client", "frames 75");
			Assert.Contains("OnClientDecidedToStartServer", player.Log);
			Assert.Equal(0, initialized);
			Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
		}
		finally
		{
			NetService.eventServerInitialized -= count;
			taken.Stop();
		}
	}

	[Fact]
	public void NewSessionReplacesTheOldConnection()
	{
		Player player = NetScene();
		// Both sessions start in the same frame, yet only the GameKit connection component may
		// remain.
		player.Run("send NetService StartSession TCP Server", "send NetService StartSession GameKit Server", "frames 1");
		Assert.IsType<NetConnectionGameKit>(Assert.Single(GameObject.Find("NetService").GetComponents(typeof(NetConnection))));
	}

	/// <summary>The server takes the lowest version among its clients, ignores one it can't read,
	/// and goes back up when that client leaves.</summary>
	[Fact]
	public void VersionGateFollowsTheLowestClient()
	{
		Player player = NetScene();
		player.Run("send NetService StartSession TCP Server", "frames 2");
		// The arguments are a version and a client id: "1.6" lowers the gate, "one" cannot be read
		// and is ignored, "1.8" does not raise it, and removing "old" brings it back to 1.7.
		Connection.OnVerifyCompatibility("1.6", "old");
		Assert.Equal("1.6", VersionInformation.minClientVersion);
		Connection.OnVerifyCompatibility("one", "odd");
		Connection.OnVerifyCompatibility("1.8", "new");
		Assert.Equal("1.6", VersionInformation.minClientVersion);
		Connection.RemoveConnectedNetworkViewIDIfUnique("old");
		Assert.Equal("1.7", VersionInformation.minClientVersion);
	}

	/// <summary>A remote car's state as the owner's NetworkView sends it.</summary>
	static void ReceiveState(NetworkView view, double timestamp, float x)
	{
		MemoryStream bytes = new MemoryStream();
		BinaryWriter w = new BinaryWriter(bytes);
		// Seven floats, x, then five zeros and a 1, in the order NetworkRigidbody15 reads its
		// state.
		foreach (float f in new[] { x, 0f, 0f, 0f, 0f, 0f, 1f }) w.Write(f);
		bytes.Position = 0;
		Network.Serialize(view, new BitStream(new BinaryReader(bytes)), timestamp, new NetworkPlayer());
	}

	[Fact]
	public void TooOldPacketIsDropped()
	{
		Player player = NetScene();
		GameObject car = new GameObject("Car", typeof(Rigidbody), typeof(NetworkView), typeof(NetworkRigidbody15));
		NetworkRigidbody15 sync = car.GetComponent<NetworkRigidbody15>();
		// Marking the component remote makes it apply the received state instead of sending its
		// own, and making it the observed component lets Network.Serialize reach it.
		sync.isRemote = true;
		car.networkView.observed = sync;
		double now = Network.time;
		// Timestamps 0.3 s ago, 0.5 s ahead and 1.0 s ago: the last is older than both buffered
		// states and is dropped, so after a frame x lies between 1 and 2 and never reaches 9.
		ReceiveState(car.networkView, now - 0.3, 1f);
		ReceiveState(car.networkView, now + 0.5, 2f);
		ReceiveState(car.networkView, now - 1.0, 9f);
		Assert.Contains("Packet TOO OLD", player.Log);
		player.Run("frames 1");
		Assert.InRange(car.transform.position.x, 1f, 2f);
	}

	[Fact]
	public void PacketForUnregisteredCarIsSkipped()
	{
		Player player = NetScene();
		GameObject car = new GameObject("Car");
		// Adding the component while inactive lets netIDHash be set to 111 before the object
		// becomes active.
		car.active = false;
		car.AddComponent<NetCarSync>().netIDHash = 111;
		car.active = true;
		NetWriteBitStream packet = new NetWriteBitStream();
		// The packet is a tick followed by, for each car, its id, position and rotation.
		int tick = 1, unknown = 222, known = 111;
		packet.Serialize(ref tick);
		packet.Serialize(ref unknown);
		// The unregistered car's payload: position, rotation; its first word reads as car 111.
		Vector3 pos = new Vector3(BitConverter.Int32BitsToSingle(111), 7f, 7f);
		Quaternion rot = new Quaternion(7f, 7f, 7f, 7f);
		packet.Serialize(ref pos);
		packet.Serialize(ref rot);
		packet.Serialize(ref known);
		pos = new Vector3(5f, 0f, 0f);
		rot = Quaternion.identity;
		packet.Serialize(ref pos);
		packet.Serialize(ref rot);
		// Only the first packet.size bytes are copied, since the stream's buffer can be longer
		// than what was written.
		byte[] data = new byte[packet.size];
		Array.Copy(packet.bytes, data, packet.size);
		// Delivered as though it came from the guest at 127.0.0.2.
		NetService.RecieveNetSerializeData("127.0.0.2", data);
		player.Run("frames 1");
		Assert.NotEqual(7f, car.transform.position.y);
	}
}
