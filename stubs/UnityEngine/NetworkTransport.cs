// Stand-in for the Unity engine's legacy networking, its sockets (see Network.cs): TCP on this
// machine's loopback addresses. Background threads accept and read; what they read waits in a
// queue that the frame loop drains, so the game's scripts stay single-threaded. While a socket of
// the stand-in is open or a session is on, frames keep to real time (one FrameStep of the clock
// each), so that two hosts' frames run side by side.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace UnityEngine
{
	public static partial class Network
	{
		/// <summary>This host's own address (NET_LOCAL_IP): Network.player.ipAddress, where the
		/// server listens and where the LAN broadcasts of this host come from.</summary>
		internal static string s_localIP = "127.0.0.1";
		/// <summary>Added to every port the game asks for (NET_PORT_OFFSET).</summary>
		internal static int s_portOffset;

		static readonly ConcurrentQueue<KeyValuePair<NetPeer, byte[]>> s_inbox = new ConcurrentQueue<KeyValuePair<NetPeer, byte[]>>();
		static readonly List<IDisposable> s_sockets = new List<IDisposable>();
		static TcpListener s_listener;
		static long s_lastFrame;

		/// <summary>A socket of the stand-in (a peer, the listener, a LAN broadcast socket): closed
		/// at Reset, and frames keep to real time while one is open.</summary>
		internal static void Track(IDisposable socket) { lock (s_sockets) s_sockets.Add(socket); }

		internal static void Untrack(IDisposable socket) { lock (s_sockets) s_sockets.Remove(socket); }

		static void CloseAll()
		{
			List<IDisposable> open;
			lock (s_sockets) open = new List<IDisposable>(s_sockets);
			foreach (IDisposable s in open) s.Dispose();
			lock (s_sockets) s_sockets.Clear();
			KeyValuePair<NetPeer, byte[]> stale;
			while (s_inbox.TryDequeue(out stale)) { }
		}

		static void Pace()
		{
			long now = Stopwatch.GetTimestamp();
			bool open;
			lock (s_sockets) open = s_sockets.Count > 0 || s_peerType != NetworkPeerType.Disconnected;
			long due = s_lastFrame + (long)(Engine.FrameStep * Stopwatch.Frequency);
			if (open && now < due)
			{
				Thread.Sleep(TimeSpan.FromSeconds((due - now) / (double)Stopwatch.Frequency));
				now = Stopwatch.GetTimestamp();
			}
			s_lastFrame = now;
		}

		static bool Receive(out NetPeer peer, out byte[] data)
		{
			KeyValuePair<NetPeer, byte[]> e;
			while (s_inbox.TryDequeue(out e))
			{
				if (e.Key.m_dropped) continue;
				peer = e.Key;
				data = e.Value;
				return true;
			}
			peer = null;
			data = null;
			return false;
		}

		internal static IPAddress LocalAddress { get { return IPAddress.Parse(s_localIP); } }

		static string Listen(int port)
		{
			try
			{
				TcpListener listener = new TcpListener(LocalAddress, port + s_portOffset);
				listener.Server.ExclusiveAddressUse = true;
				listener.Start();
				s_listener = listener;
				Track(listener);
			}
			catch (Exception e) when (e is SocketException || e is FormatException)
			{
				return e.Message;
			}
			TcpListener accepting = s_listener;
			Background(() =>
			{
				try
				{
					while (true) Background(new NetPeer(accepting.AcceptTcpClient()).Read);
				}
				catch (Exception) { }
			});
			return null;
		}

		static void StopListening()
		{
			if (s_listener == null) return;
			s_listener.Dispose();
			Untrack(s_listener);
			s_listener = null;
		}

		static NetPeer ConnectTo(string ip, int port, byte[] hello)
		{
			NetPeer peer = new NetPeer(null);
			Background(() =>
			{
				try
				{
					TcpClient client = new TcpClient(new IPEndPoint(LocalAddress, 0));
					IPAddress address;
					if (IPAddress.TryParse(ip, out address)) client.Connect(address, port + s_portOffset);
					else client.Connect(ip, port + s_portOffset);
					peer.Attach(client);
				}
				catch (Exception)
				{
					s_inbox.Enqueue(new KeyValuePair<NetPeer, byte[]>(peer, null));
					return;
				}
				peer.Send(hello);
				peer.Read();
			});
			return peer;
		}

		static void Background(ThreadStart work) { new Thread(work) { IsBackground = true, Name = "Network" }.Start(); }

		/// <summary>One TCP link to another host; messages are framed by their length.</summary>
		internal sealed class NetPeer : IDisposable
		{
			TcpClient m_client;
			NetworkStream m_stream;
			/// <summary>Closed by this side: what it still reads is dropped.</summary>
			internal volatile bool m_dropped;
			internal NetworkPlayer m_player;

			internal NetPeer(TcpClient client)
			{
				if (client != null) Attach(client);
			}

			internal void Attach(TcpClient client)
			{
				client.NoDelay = true;
				m_client = client;
				m_stream = client.GetStream();
				Track(this);
				if (m_dropped) Dispose();
			}

			internal int RemotePort { get { return ((IPEndPoint)m_client.Client.RemoteEndPoint).Port; } }
			internal int LocalPort { get { return ((IPEndPoint)m_client.Client.LocalEndPoint).Port; } }

			internal void Send(byte[] message)
			{
				NetworkStream stream = m_stream;
				if (stream == null || m_dropped) return;
				try
				{
					lock (this)
					{
						stream.Write(BitConverter.GetBytes(message.Length), 0, 4);
						stream.Write(message, 0, message.Length);
					}
				}
				catch (Exception) { }
			}

			/// <summary>Reads messages into the queue until the link ends, then queues a null.</summary>
			internal void Read()
			{
				try
				{
					byte[] size = new byte[4];
					while (true)
					{
						ReadExactly(size);
						byte[] message = new byte[BitConverter.ToInt32(size, 0)];
						ReadExactly(message);
						s_inbox.Enqueue(new KeyValuePair<NetPeer, byte[]>(this, message));
					}
				}
				catch (Exception) { }
				s_inbox.Enqueue(new KeyValuePair<NetPeer, byte[]>(this, null));
			}

			void ReadExactly(byte[] buffer)
			{
				int read = 0;
				while (read < buffer.Length)
				{
					int n = m_stream.Read(buffer, read, buffer.Length - read);
					if (n <= 0) throw new EndOfStreamException();
					read += n;
				}
			}

			internal void Close()
			{
				m_dropped = true;
				Dispose();
			}

			public void Dispose()
			{
				m_dropped = true;
				if (m_client != null) m_client.Close();
				Untrack(this);
			}
		}
	}
}
