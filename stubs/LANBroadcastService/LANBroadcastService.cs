// Stand-in for the community script "LAN broadcast service" (absent here), written from its caller
// NetConnectionUnityNetwork: a host announces itself on the LAN, a player who wants to join searches
// for a host and is told either where one is or, when nobody answers within the search time, that it
// must start its own server. The LAN of this machine is its loopback addresses 127.0.0.1 to
// 127.0.0.16: a broadcast is a UDP datagram to each of them, on port 25138 (plus NET_PORT_OFFSET).
// A host answers searches from a background thread, so it is found even between its frames; what a
// search finds reaches the game in Update.
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;

public class LANBroadcastService : MonoBehaviour
{
    const int kBroadcastPort = 25138;
    const int kLanHosts = 16;
    /// <summary>Seconds a search waits for a host before it gives up and lets this player host.</summary>
    const float kSearchTime = 2f;
    /// <summary>Seconds between two search datagrams while the search goes on.</summary>
    const float kSearchRepeat = 0.5f;

    private string _localIP;
    private UdpClient _socket;
    private volatile bool _announcing;
    private bool _searching;
    private float _searchStarted;
    private float _lastSearchSent;
    private Action<string> _onFound;
    private Action _onMustStart;
    private readonly ConcurrentQueue<string> _hostsFound = new ConcurrentQueue<string>();
    /// <summary>Other players searching at the same time: the one with the highest address hosts.</summary>
    private readonly ConcurrentDictionary<string, bool> _otherSearchers = new ConcurrentDictionary<string, bool>();

    /// <summary>The address this host announces and searches from.</summary>
    public void setLocalIP(string ip)
    {
        _localIP = ip;
    }

    public void StartAnnounceBroadCasting()
    {
        if (!Open()) return;
        _announcing = true;
        Broadcast("server " + _localIP);
    }

    public void StartSearchBroadCasting(Action<string> onFound, Action onMustStart)
    {
        if (!Open()) return;
        _onFound = onFound;
        _onMustStart = onMustStart;
        _searching = true;
        _searchStarted = Time.time;
        _lastSearchSent = Time.time;
        Broadcast("search " + _localIP);
    }

    public void StopBroadCasting()
    {
        _announcing = false;
        _searching = false;
        if (_socket == null) return;
        _socket.Dispose();
        Network.Untrack(_socket);
        _socket = null;
    }

    void Update()
    {
        if (!_searching) return;
        string host;
        if (_hostsFound.TryDequeue(out host))
        {
            _searching = false;
            _onFound(host);
            return;
        }
        if (Time.time - _searchStarted < kSearchTime)
        {
            if (Time.time - _lastSearchSent >= kSearchRepeat)
            {
                _lastSearchSent = Time.time;
                Broadcast("search " + _localIP);
            }
            return;
        }
        foreach (string other in _otherSearchers.Keys)
        {
            if (Compare(other, _localIP) > 0)
            {
                // That player hosts: keep searching until its announcement comes.
                _searchStarted = Time.time;
                _otherSearchers.Clear();
                return;
            }
        }
        _searching = false;
        _onMustStart();
    }

    void OnDestroy()
    {
        StopBroadCasting();
    }

    bool Open()
    {
        StopBroadCasting();
        if (string.IsNullOrEmpty(_localIP)) _localIP = Network.player.ipAddress;
        while (_hostsFound.TryDequeue(out _)) { }
        _otherSearchers.Clear();
        try
        {
            _socket = new UdpClient(new IPEndPoint(IPAddress.Parse(_localIP), kBroadcastPort + Network.s_portOffset));
        }
        catch (Exception e) when (e is SocketException || e is FormatException)
        {
            Debug.LogError("LANBroadcastService: can't open the broadcast socket at " + _localIP + ": " + e.Message);
            return false;
        }
        Network.Track(_socket);
        UdpClient socket = _socket;
        new System.Threading.Thread(() => Listen(socket)) { IsBackground = true, Name = "LANBroadcastService" }.Start();
        return true;
    }

    void Listen(UdpClient socket)
    {
        while (true)
        {
            IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
            string[] words;
            try { words = Encoding.UTF8.GetString(socket.Receive(ref from)).Split(' '); }
            catch (SocketException e) when (e.SocketErrorCode == SocketError.ConnectionReset) { continue; }
            catch (Exception) { return; }
            if (words.Length != 2 || words[1] == _localIP) continue;
            if (words[0] == "server") _hostsFound.Enqueue(words[1]);
            else if (words[0] == "search" && _announcing) Send(socket, "server " + _localIP, from);
            else if (words[0] == "search") _otherSearchers[words[1]] = true;
        }
    }

    void Broadcast(string message)
    {
        for (int i = 1; i <= kLanHosts; i++)
            Send(_socket, message, new IPEndPoint(IPAddress.Parse("127.0.0." + i), kBroadcastPort + Network.s_portOffset));
    }

    static void Send(UdpClient socket, string message, IPEndPoint to)
    {
        byte[] data = Encoding.UTF8.GetBytes(message);
        try { socket.Send(data, data.Length, to); }
        catch (Exception) { }
    }

    /// <summary>Orders two dotted addresses by their numbers.</summary>
    static int Compare(string a, string b)
    {
        byte[] x = IPAddress.Parse(a).GetAddressBytes(), y = IPAddress.Parse(b).GetAddressBytes();
        for (int i = 0; i < Math.Min(x.Length, y.Length); i++)
            if (x[i] != y[i]) return x[i].CompareTo(y[i]);
        return 0;
    }
}
