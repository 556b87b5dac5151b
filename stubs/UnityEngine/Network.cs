// Stand-in for the Unity engine's legacy networking (UnityEngine.Network, NetworkView, NetworkPlayer,
// NetworkViewID, BitStream, NetworkMessageInfo, RPCMode, ...). Peers are start hosts on this
// machine: a server listens on TCP at its own loopback address and the port the game asks for; a
// client connects to it (NetworkTransport.cs). RPCs go to the NetworkView with the same view id on
// the other peers, through the server, which keeps buffered RPCs for late joiners; an owner sends
// the state of its observed scripts at sendRate. What the scripts see (messages, RPC calls, state)
// is delivered on the frame loop (Pump, at the start of each frame).
// Settings: NET_LOCAL_IP is this host's address (default 127.0.0.1; a second host on the same
// machine takes another, e.g. 127.0.0.2); NET_PORT_OFFSET is added to every port the game asks for.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Game.Tests")]

namespace UnityEngine
{
	public enum RPCMode { Server = 0, Others = 1, All = 2, OthersBuffered = 5, AllBuffered = 6 }

	public enum NetworkPeerType { Disconnected = 0, Server = 1, Client = 2, Connecting = 3 }

	public enum NetworkConnectionError
	{
		NoError = 0, ConnectionFailed = 15, AlreadyConnectedToServer = 16, TooManyConnectedPlayers = 18,
		AlreadyConnectedToAnotherServer = -1, CreateSocketOrThreadFailure = -2
	}

	public enum NetworkDisconnection { Disconnected = 19, LostConnection = 20 }

	public enum NetworkStateSynchronization { Off = 0, ReliableDeltaCompressed = 1, Unreliable = 2 }

	/// <summary>A peer of the session: its index (0 is the server), guid and address.</summary>
	public struct NetworkPlayer
	{
		internal int m_index;
		internal string m_guid;
		internal string m_ip;
		internal int m_port;

		internal NetworkPlayer(int index, string guid, string ip, int port)
		{
			m_index = index;
			m_guid = guid;
			m_ip = ip;
			m_port = port;
		}

		public string ipAddress { get { return m_ip ?? ""; } }
		/// <summary>No NAT lies between the hosts of this machine: the external address is the local one.</summary>
		public string externalIP { get { return ipAddress; } }
		public int port { get { return m_port; } }
		public string guid { get { return m_guid ?? ""; } }

		public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.m_index == b.m_index; }
		public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a.m_index != b.m_index; }
		public override bool Equals(object other) { return other is NetworkPlayer && ((NetworkPlayer)other).m_index == m_index; }
		public override int GetHashCode() { return m_index; }
		public override string ToString() { return m_index.ToString(); }
	}

	/// <summary>The id of a NetworkView, the same on every peer; 0 is unassigned.</summary>
	public struct NetworkViewID
	{
		internal int m_id;
		internal int m_owner;

		internal NetworkViewID(int id, int owner)
		{
			m_id = id;
			m_owner = owner;
		}

		public static NetworkViewID unassigned { get { return new NetworkViewID(); } }

		public static bool operator ==(NetworkViewID a, NetworkViewID b) { return a.m_id == b.m_id; }
		public static bool operator !=(NetworkViewID a, NetworkViewID b) { return a.m_id != b.m_id; }
		public override bool Equals(object other) { return other is NetworkViewID && ((NetworkViewID)other).m_id == m_id; }
		public override int GetHashCode() { return m_id; }
		public override string ToString() { return m_id == 0 ? "Unassigned" : "ViewID " + m_id + " (owner " + m_owner + ")"; }
	}

	public struct NetworkMessageInfo
	{
		internal double m_timestamp;
		internal NetworkPlayer m_sender;
		internal NetworkView m_view;

		internal NetworkMessageInfo(double timestamp, NetworkPlayer sender, NetworkView view)
		{
			m_timestamp = timestamp;
			m_sender = sender;
			m_view = view;
		}

		public double timestamp { get { return m_timestamp; } }
		public NetworkPlayer sender { get { return m_sender; } }
		public NetworkView networkView { get { return m_view; } }
	}

	/// <summary>The state of an observed script, written by its owner and read on the other peers.</summary>
	public sealed class BitStream
	{
		readonly BinaryWriter m_writer;
		readonly BinaryReader m_reader;

		internal BitStream(BinaryWriter writer) { m_writer = writer; }
		internal BitStream(BinaryReader reader) { m_reader = reader; }

		public bool isWriting { get { return m_writer != null; } }
		public bool isReading { get { return m_reader != null; } }

		/// <summary>
		/// Private in this stub, so observed scripts can only pass Vector3 and Quaternion values.
		/// Unity's BitStream also has public Serialize overloads for float, bool, char, short, int,
		/// NetworkPlayer and NetworkViewID.
		/// </summary>
		void Serialize(ref float value)
		{
			if (m_writer != null) m_writer.Write(value);
			else value = m_reader.ReadSingle();
		}

		public void Serialize(ref Vector3 value)
		{
			Serialize(ref value.x);
			Serialize(ref value.y);
			Serialize(ref value.z);
		}

		public void Serialize(ref Quaternion value)
		{
			Serialize(ref value.x);
			Serialize(ref value.y);
			Serialize(ref value.z);
			Serialize(ref value.w);
		}
	}

	public class NetworkView : Behaviour
	{
		public Component observed;
		public NetworkStateSynchronization stateSynchronization = NetworkStateSynchronization.ReliableDeltaCompressed;
		internal NetworkViewID m_viewID;
		internal bool m_viewIDSet;

		/// <summary>Set by the game (an allocated id); else the view's scene id, which comes from
		/// its place in the scene and so is the same on every peer that loaded that scene.</summary>
		public NetworkViewID viewID
		{
			get
			{
				if (!m_viewIDSet && m_viewID.m_id == 0) m_viewID = Network.SceneViewID(this);
				return m_viewID;
			}
			set
			{
				m_viewID = value;
				m_viewIDSet = true;
			}
		}

		public void RPC(string name, RPCMode mode, params object[] args) { Network.SendRPC(this, name, (int)mode, -1, args); }

		public void RPC(string name, NetworkPlayer target, params object[] args) { Network.SendRPC(this, name, -1, target.m_index, args); }
	}

	public static partial class Network
	{
		/// <summary>How often a second an owner sends the state of its observed scripts.</summary>
		public static float sendRate = 15f;
		/// <summary>How many clients the server lets in; -1 lets no new one in.</summary>
		public static int maxConnections = 32;

		static readonly string s_guid = Guid.NewGuid().ToString("N").Substring(0, 16);
		static NetworkPeerType s_peerType;
		internal static int s_myIndex = -1;
		static int s_myPort;
		static NetworkPlayer s_serverPlayer;
		static bool s_serverInitPending;
		static int s_nextPlayer = 1;
		static int s_nextViewID = 1;
		static double s_lastStateSend;
		static readonly List<NetPeer> s_clients = new List<NetPeer>();
		static NetPeer s_server;
		static readonly List<Message> s_buffer = new List<Message>();

		public static NetworkPlayer player { get { return new NetworkPlayer(s_myIndex, s_guid, s_localIP, s_myPort); } }
		public static NetworkPeerType peerType { get { return s_peerType; } }
		public static bool isServer { get { return s_peerType == NetworkPeerType.Server; } }
		public static bool isClient { get { return s_peerType == NetworkPeerType.Client; } }

		/// <summary>Seconds on this machine's clock, which every host here shares.</summary>
		public static double time { get { return System.Diagnostics.Stopwatch.GetTimestamp() / (double)System.Diagnostics.Stopwatch.Frequency; } }

		public static NetworkPlayer[] connections
		{
			get
			{
				if (s_peerType == NetworkPeerType.Client) return new[] { s_serverPlayer };
				return s_clients.ConvertAll(c => c.m_player).ToArray();
			}
		}

		/// <summary>
		/// The useNat argument is ignored here. In Unity, true makes the server register for NAT
		/// punchthrough through the facilitator.
		/// </summary>
		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			if (s_peerType != NetworkPeerType.Disconnected)
			{
				Debug.LogError("Failed to initialize network interface: already " + s_peerType);
				return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			}
			string error = Listen(listenPort);
			if (error != null)
			{
				Debug.LogError("Failed to initialize network interface. Is the listen port already in use? " + error);
				return NetworkConnectionError.CreateSocketOrThreadFailure;
			}
			s_peerType = NetworkPeerType.Server;
			s_myIndex = 0;
			s_myPort = listenPort;
			s_nextPlayer = 1;
			maxConnections = connections;
			s_serverInitPending = true;
			return NetworkConnectionError.NoError;
		}

		public static NetworkConnectionError Connect(string IP, int remotePort)
		{
			if (s_peerType != NetworkPeerType.Disconnected)
			{
				Debug.LogError("Failed to connect: already " + s_peerType);
				return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			}
			s_peerType = NetworkPeerType.Connecting;
			s_server = ConnectTo(IP, remotePort, Encode(Hello, w => { w.Write(s_guid); w.Write(s_localIP); }));
			return NetworkConnectionError.NoError;
		}

		public static void Disconnect() { Disconnect(200); }

		/// <summary>
		/// The timeout is ignored. Bye is sent to each peer and Clear closes the peers straight
		/// after. Unity instead waits up to that many milliseconds for its disconnect notices to go
		/// out.
		/// </summary>
		public static void Disconnect(int timeout)
		{
			if (s_peerType == NetworkPeerType.Disconnected) return;
			bool wasConnected = s_peerType != NetworkPeerType.Connecting;
			byte[] bye = Encode(Bye, w => { });
			foreach (NetPeer c in s_clients) c.Send(bye);
			if (s_server != null) s_server.Send(bye);
			Clear();
			if (wasConnected) Engine.SendToAll("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
		}

		public static NetworkViewID AllocateViewID()
		{
			// In Unity a client takes view ids from a pool that the server hands it. Here each
			// peer makes its own: its index plus one in the upper 16 bits and a running count
			// below. For example, the client with index 2 first gets (3 << 16) | 1 = 196609, with
			// owner 2.
			return new NetworkViewID(((s_myIndex + 1) << 16) | s_nextViewID++, s_myIndex);
		}

		/// <summary>Drops the buffered RPCs that the player sent, so that later joiners don't get them.</summary>
		public static void RemoveRPCs(NetworkPlayer playerID)
		{
			if (s_peerType == NetworkPeerType.Server) s_buffer.RemoveAll(m => m.sender.m_index == playerID.m_index);
			else if (s_peerType == NetworkPeerType.Client) s_server.Send(Encode(Remove, w => w.Write(playerID.m_index)));
		}

		// ------------------------------------------------------------ the engine's calls

		/// <summary>Forgets the session and closes every socket: a new start of the player.</summary>
		internal static void Reset()
		{
			Clear();
			CloseAll();
			sendRate = 15f;
			maxConnections = 32;
			s_nextViewID = 1;
			s_localIP = Environment.GetEnvironmentVariable("NET_LOCAL_IP") ?? "127.0.0.1";
			int offset;
			s_portOffset = int.TryParse(Environment.GetEnvironmentVariable("NET_PORT_OFFSET"), out offset) ? offset : 0;
		}

		static void Clear()
		{
			foreach (NetPeer c in s_clients) c.Close();
			if (s_server != null) s_server.Close();
			StopListening();
			s_clients.Clear();
			s_server = null;
			s_buffer.Clear();
			s_peerType = NetworkPeerType.Disconnected;
			s_myIndex = -1;
			s_serverInitPending = false;
		}

		/// <summary>At the start of each frame: what arrived since the last one, then the state of
		/// the views this peer owns when it is due.</summary>
		internal static void Pump()
		{
			Pace();
			if (s_serverInitPending)
			{
				s_serverInitPending = false;
				Engine.SendToAll("OnServerInitialized", null);
			}
			NetPeer peer;
			byte[] data;
			while (Receive(out peer, out data))
			{
				if (s_peerType == NetworkPeerType.Server && peer != s_server) OnServerReceived(peer, data);
				else if (peer == s_server && s_server != null) OnClientReceived(data);
			}
			SendStates();
		}

		internal static NetworkViewID SceneViewID(NetworkView view)
		{
			string path = "";
			for (Transform t = view.transform; t != null; t = t.parent) path = "/" + t.name + path;
			uint hash = 2166136261;
			foreach (char ch in path) hash = (hash ^ ch) * 16777619;
			return new NetworkViewID((int)(0x40000000 | (hash & 0x3FFFFFFF)), 0);
		}

		// ------------------------------------------------------------ messages between peers

		const byte Hello = 1, Welcome = 2, Refuse = 3, Rpc = 4, State = 5, Remove = 6, Bye = 7;
		const int ToNobody = -1;

		/// <summary>A message as it travels: its bytes and, for an RPC, what routes it.</summary>
		sealed class Message
		{
			public byte[] bytes;
			public int viewID;
			public string name;
			public int mode;
			public int target;
			public NetworkPlayer sender;
			public object[] args;
		}

		static void OnServerReceived(NetPeer peer, byte[] data)
		{
			if (data == null || data[0] == Bye)
			{
				if (!s_clients.Remove(peer)) return;
				peer.Close();
				Engine.SendToAll("OnPlayerDisconnected", peer.m_player);
				return;
			}
			BinaryReader r = Reader(data);
			byte kind = r.ReadByte();
			if (kind == Hello && !s_clients.Contains(peer))
			{
				if (s_clients.Count >= maxConnections)
				{
					peer.Send(Encode(Refuse, w => w.Write((int)NetworkConnectionError.TooManyConnectedPlayers)));
					peer.Close();
					return;
				}
				peer.m_player = new NetworkPlayer(s_nextPlayer++, r.ReadString(), r.ReadString(), peer.RemotePort);
				s_clients.Add(peer);
				peer.Send(Encode(Welcome, w => { w.Write(peer.m_player.m_index); WritePlayer(w, player); }));
				foreach (Message m in s_buffer) peer.Send(m.bytes);
				Engine.SendToAll("OnPlayerConnected", peer.m_player);
			}
			else if (kind == Rpc && s_clients.Contains(peer))
			{
				Message m = ReadRpc(r, data);
				if (m.target == ToNobody || m.target == 0) Invoke(m);
				if (m.target == ToNobody && m.mode != (int)RPCMode.Server)
				{
					if (m.mode == (int)RPCMode.AllBuffered || m.mode == (int)RPCMode.OthersBuffered) s_buffer.Add(m);
					foreach (NetPeer c in s_clients) if (c != peer) c.Send(data);
				}
				else foreach (NetPeer c in s_clients) if (c.m_player.m_index == m.target) c.Send(data);
			}
			else if (kind == State && s_clients.Contains(peer))
			{
				ReceiveState(r);
				foreach (NetPeer c in s_clients) if (c != peer) c.Send(data);
			}
			else if (kind == Remove)
			{
				int index = r.ReadInt32();
				s_buffer.RemoveAll(m => m.sender.m_index == index);
			}
		}

		static void OnClientReceived(byte[] data)
		{
			if (data == null || data[0] == Bye || data[0] == Refuse)
			{
				bool connecting = s_peerType == NetworkPeerType.Connecting;
				NetworkConnectionError error = data != null && data[0] == Refuse ? (NetworkConnectionError)Reader(data, 1).ReadInt32() : NetworkConnectionError.ConnectionFailed;
				Clear();
				if (connecting) Engine.SendToAll("OnFailedToConnect", error);
				else Engine.SendToAll("OnDisconnectedFromServer", data == null ? NetworkDisconnection.LostConnection : NetworkDisconnection.Disconnected);
				return;
			}
			BinaryReader r = Reader(data);
			byte kind = r.ReadByte();
			if (kind == Welcome && s_peerType == NetworkPeerType.Connecting)
			{
				s_myIndex = r.ReadInt32();
				s_serverPlayer = ReadPlayer(r);
				s_myPort = s_server.LocalPort;
				s_peerType = NetworkPeerType.Client;
				Engine.SendToAll("OnConnectedToServer", null);
			}
			else if (kind == Rpc && s_peerType == NetworkPeerType.Client) Invoke(ReadRpc(r, data));
			else if (kind == State && s_peerType == NetworkPeerType.Client) ReceiveState(r);
		}

		// ------------------------------------------------------------ RPCs

		internal static void SendRPC(NetworkView view, string name, int mode, int target, object[] args)
		{
			if (s_peerType != NetworkPeerType.Server && s_peerType != NetworkPeerType.Client)
			{
				Debug.LogError("Can't send RPC function since no connection was started");
				return;
			}
			NetworkViewID id = view.viewID;
			Message m = new Message { viewID = id.m_id, name = name, mode = mode, target = target, sender = player, args = args ?? new object[0] };
			try
			{
				m.bytes = Encode(Rpc, w =>
				{
					w.Write(m.viewID);
					w.Write(name);
					w.Write(mode);
					w.Write(target);
					WritePlayer(w, m.sender);
					w.Write(m.args.Length);
					foreach (object a in m.args) WriteArg(w, a);
				});
			}
			catch (ArgumentException e)
			{
				Debug.LogError("RPC " + name + ": " + e.Message);
				return;
			}
			bool toMe = target == s_myIndex || mode == (int)RPCMode.All || mode == (int)RPCMode.AllBuffered || (mode == (int)RPCMode.Server && isServer);
			if (toMe) Invoke(m);
			if (target == s_myIndex || (mode == (int)RPCMode.Server && isServer)) return;
			if (isClient)
			{
				s_server.Send(m.bytes);
				return;
			}
			if (mode == (int)RPCMode.AllBuffered || mode == (int)RPCMode.OthersBuffered) s_buffer.Add(m);
			foreach (NetPeer c in s_clients)
				if (target == ToNobody || c.m_player.m_index == target) c.Send(m.bytes);
		}

		static Message ReadRpc(BinaryReader r, byte[] data)
		{
			Message m = new Message { bytes = data, viewID = r.ReadInt32(), name = r.ReadString(), mode = r.ReadInt32(), target = r.ReadInt32(), sender = ReadPlayer(r) };
			m.args = new object[r.ReadInt32()];
			for (int i = 0; i < m.args.Length; i++) m.args[i] = ReadArg(r);
			return m;
		}

		/// <summary>Calls the [RPC] method of that name on every script of the view's object.</summary>
		static void Invoke(Message m)
		{
			NetworkView view = FindView(m.viewID);
			if (view == null)
			{
				Debug.LogWarning("Could't invoke RPC function '" + m.name + "' because the networkView 'ViewID " + m.viewID + "' doesn't exist");
				return;
			}
			bool found = false;
			foreach (Component c in view.gameObject.GetComponents(typeof(MonoBehaviour)))
			{
				MethodInfo method = RpcMethod(c.GetType(), m.name, m.args.Length);
				if (method == null) continue;
				found = true;
				object[] args = m.args;
				if (method.GetParameters().Length > args.Length)
				{
					args = new object[args.Length + 1];
					m.args.CopyTo(args, 0);
					args[m.args.Length] = new NetworkMessageInfo(time, m.sender, view);
				}
				try { method.Invoke(c, args); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
				catch (ArgumentException e) { Debug.LogError("RPC " + m.name + " called with wrong arguments: " + e.Message); }
			}
			if (!found) Debug.LogError("RPC call failed because the function '" + m.name + "' does not exist in any script attached to '" + view.gameObject.name + "'");
		}

		static MethodInfo RpcMethod(Type type, string name, int argCount)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || !m.IsDefined(typeof(RPC), true)) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == argCount || (ps.Length == argCount + 1 && ps[argCount].ParameterType == typeof(NetworkMessageInfo))) return m;
				}
			return null;
		}

		static NetworkView FindView(int id)
		{
			foreach (GameObject go in Engine.LiveObjects)
				foreach (Component c in go.m_components)
					if (c is NetworkView && !c.m_destroyed && ((NetworkView)c).viewID.m_id == id) return (NetworkView)c;
			return null;
		}

		// ------------------------------------------------------------ state synchronization

		static void SendStates()
		{
			bool linked = (isServer && s_clients.Count > 0) || isClient;
			if (!linked || sendRate <= 0f || time - s_lastStateSend < 1.0 / sendRate) return;
			s_lastStateSend = time;
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.m_active) continue;
				foreach (Component c in go.m_components.ToArray())
				{
					NetworkView view = c as NetworkView;
					if (view == null || !view.enabled || view.stateSynchronization == NetworkStateSynchronization.Off || !view.observed) continue;
					if (view.viewID.m_owner != s_myIndex) continue;
					// Both synchronization modes are handled alike here: the whole state goes out
					// over the same connection at every send interval. In Unity,
					// ReliableDeltaCompressed sends only what changed, and Unreliable uses an
					// unreliable channel.
					MemoryStream state = new MemoryStream();
					double now = time;
					if (!Serialize(view, new BitStream(new BinaryWriter(state)), now, player) || state.Length == 0) continue;
					byte[] bytes = Encode(State, w =>
					{
						w.Write(view.viewID.m_id);
						WritePlayer(w, player);
						w.Write(now);
						w.Write((int)state.Length);
						w.Write(state.ToArray());
					});
					if (isClient) s_server.Send(bytes);
					else foreach (NetPeer p in s_clients) p.Send(bytes);
				}
			}
		}

		static void ReceiveState(BinaryReader r)
		{
			NetworkView view = FindView(r.ReadInt32());
			NetworkPlayer sender = ReadPlayer(r);
			double timestamp = r.ReadDouble();
			byte[] state = r.ReadBytes(r.ReadInt32());
			if (view == null || !view.observed) return;
			Serialize(view, new BitStream(new BinaryReader(new MemoryStream(state))), timestamp, sender);
		}

		/// <summary>Calls OnSerializeNetworkView of the view's observed script; true if it has one.</summary>
		internal static bool Serialize(NetworkView view, BitStream stream, double timestamp, NetworkPlayer sender)
		{
			// Unity synchronizes an observed Transform, Rigidbody or Animation by itself. This
			// stub has no such path: it only looks for a method named OnSerializeNetworkView on
			// the observed component's type and its bases.
			for (Type t = view.observed.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod("OnSerializeNetworkView", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new[] { typeof(BitStream), typeof(NetworkMessageInfo) }, null);
				if (m == null) continue;
				try { m.Invoke(view.observed, new object[] { stream, new NetworkMessageInfo(timestamp, sender, view) }); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
				return true;
			}
			return false;
		}

		// ------------------------------------------------------------ encoding

		static byte[] Encode(byte kind, Action<BinaryWriter> body)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ms);
			w.Write(kind);
			body(w);
			w.Flush();
			return ms.ToArray();
		}

		static BinaryReader Reader(byte[] data) { return Reader(data, 0); }

		static BinaryReader Reader(byte[] data, int start) { return new BinaryReader(new MemoryStream(data, start, data.Length - start)); }

		static void WritePlayer(BinaryWriter w, NetworkPlayer p)
		{
			w.Write(p.m_index);
			w.Write(p.guid);
			w.Write(p.ipAddress);
			w.Write(p.m_port);
		}

		static NetworkPlayer ReadPlayer(BinaryReader r) { return new NetworkPlayer(r.ReadInt32(), r.ReadString(), r.ReadString(), r.ReadInt32()); }

		/// <summary>The argument types that an RPC carries.</summary>
		static void WriteArg(BinaryWriter w, object a)
		{
			if (a is int) { w.Write((byte)1); w.Write((int)a); }
			else if (a is float) { w.Write((byte)2); w.Write((float)a); }
			else if (a is string) { w.Write((byte)3); w.Write((string)a); }
			else if (a is Vector3) { Vector3 v = (Vector3)a; w.Write((byte)4); w.Write(v.x); w.Write(v.y); w.Write(v.z); }
			else if (a is Quaternion) { Quaternion q = (Quaternion)a; w.Write((byte)5); w.Write(q.x); w.Write(q.y); w.Write(q.z); w.Write(q.w); }
			else if (a is NetworkViewID) { NetworkViewID v = (NetworkViewID)a; w.Write((byte)6); w.Write(v.m_id); w.Write(v.m_owner); }
			else if (a is NetworkPlayer) { w.Write((byte)7); WritePlayer(w, (NetworkPlayer)a); }
			else throw new ArgumentException("an argument of type " + (a == null ? "null" : a.GetType().Name) + " can't be sent");
		}

		static object ReadArg(BinaryReader r)
		{
			switch (r.ReadByte())
			{
				case 1: return r.ReadInt32();
				case 2: return r.ReadSingle();
				case 3: return r.ReadString();
				case 4: return new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
				case 5: return new Quaternion(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
				case 6: return new NetworkViewID(r.ReadInt32(), r.ReadInt32());
				default: return ReadPlayer(r);
			}
		}
	}
}
