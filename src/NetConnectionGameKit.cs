/*
 * Carries NetService's session over GameKit peer links. StartSession subscribes to
 * GameKitManager's peer and data events and opens the peer picker. Peer events set the connected
 * flag and the server id, then report to NetService. Incoming data is sorted by its first four
 * bytes: a message goes by SendMessage to the object at its path, and anything else goes into
 * NetService's stream. CloseSession and OnDestroy drop the subscriptions.
 */
using System;
using System.Text;
using UnityEngine;

/// <summary>
/// The GameKit (peer-to-peer) transport of NetService. Peers join through the GameKit peer picker.
/// NetService's entity stream goes to them as raw bytes, and so do messages, which begin with
/// kMessageMarker where a stream begins with its tick (never negative). A client talks to the
/// server only; the server passes a message meant for everyone on to its other peers.
/// </summary>
public class NetConnectionGameKit : NetConnection
{
    /// <summary>
    /// Written and read with BitConverter, so both ends use the platform's byte order.
    /// </summary>
    private const int kMessageMarker = -1;

    private string _serverNetID = string.Empty;
    private bool _acceptingPeers;

    public override string netID
    {
        get { return GameKitManager.localPeerId; }
    }

    public override string serverNetID
    {
        get { return _serverNetID; }
    }

    /// <summary>GameKit has no online modes.</summary>
    public override bool StartSession(SessionMode smode)
    {
        if (smode == SessionMode.OnlineAutoMatch || smode == SessionMode.OnlineInvite)
        {
            return false;
        }

        _sessionMode = smode;
        _isConnected = false;
        _acceptingPeers = true;
        // A client has no server id until its first peer connects (see OnPeerConnected).
        _serverNetID = smode == SessionMode.Server ? netID : string.Empty;
        // Dropping the handlers first keeps a repeated StartSession from subscribing them twice,
        // which would handle every event twice.
        Unsubscribe();
        GameKitManager.peerConnected += OnPeerConnected;
        GameKitManager.peerDisconnected += OnPeerDisconnected;
        GameKitManager.receivedRawData += OnReceivedRawData;
        GameKitBinding.showPeerPicker(false);

        if (smode == SessionMode.Server)
        {
            NetService.OnServerInitialized();
        }
        return true;
    }

    public override void CloseSession()
    {
        Unsubscribe();
        GameKitBinding.invalidateSession();
        // NetService hears of the disconnect only if a peer had joined, so closing an empty
        // session raises nothing.
        bool wasConnected = _isConnected;
        _isConnected = false;
        _serverNetID = string.Empty;
        if (wasConnected)
        {
            NetService.OnDisconnectedFromServer();
        }
    }

    public override void BlockIncomingConnections()
    {
        _acceptingPeers = false;
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    private void Unsubscribe()
    {
        GameKitManager.peerConnected -= OnPeerConnected;
        GameKitManager.peerDisconnected -= OnPeerDisconnected;
        GameKitManager.receivedRawData -= OnReceivedRawData;
    }

    private void OnPeerConnected(string peerID)
    {
        // After BlockIncomingConnections a new peer changes no state and NetService is not told.
        if (!_acceptingPeers)
        {
            return;
        }

        if (isServer)
        {
            _isConnected = true;
            NetService.OnServerPlayerConnected(peerID);
        }
        else if (_serverNetID == string.Empty)
        {
            // Only the first peer a client sees becomes its server; later peers are ignored here.
            _serverNetID = peerID;
            _isConnected = true;
            NetService.OnClientConnectedToServer(peerID);
        }
    }

    private void OnPeerDisconnected(string peerID)
    {
        if (isServer)
        {
            NetService.OnServerPlayerDisconnected(peerID);
        }
        else if (peerID == _serverNetID)
        {
            // A client ignores other peers leaving; only losing the server ends its connection.
            _isConnected = false;
            _serverNetID = string.Empty;
            NetService.OnDisconnectedFromServer();
        }
    }

    private void OnReceivedRawData(string senderID, byte[] data)
    {
        // For example, a stream at tick 0 begins with four zero bytes, so it goes to NetService.
        if (data.Length < 4 || BitConverter.ToInt32(data, 0) != kMessageMarker)
        {
            NetService.RecieveNetSerializeData(senderID, data);
            return;
        }

        // relay flag, object path, function, data
        string[] parts = Encoding.UTF8.GetString(data, 4, data.Length - 4).Split(new[] { '\n' }, 4);
        // The server forwards the unchanged bytes, marker included, to every peer but the sender,
        // then delivers the message itself; a client never forwards.
        if (isServer && parts[0] == "1")
        {
            foreach (string peer in GameKitManager.connectedPeers)
            {
                if (peer != senderID) GameKitBinding.sendRawDataToPeer(peer, data, true);
            }
        }
        // The path begins with "/", as SendToPeers builds it, so Find looks it up from the scene
        // root.
        GameObject dest = GameObject.Find(parts[1]);
        if (dest != null)
        {
            dest.SendMessage(parts[2], parts[3], SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>Sends the first length bytes to one peer.</summary>
    public static void _gameKitSendRawDataToRemoteNetService(string receiverNetID, byte[] bytes, int length, bool reliable)
    {
        // Copies into an exact-size array because the caller's buffer may be longer than length.
        byte[] data = new byte[length];
        Buffer.BlockCopy(bytes, 0, data, 0, length);
        GameKitBinding.sendRawDataToPeer(receiverNetID, data, reliable);
    }

    private static void SendToPeers(Component destObject, string functionName, string data, bool relay, bool reliable, string onlyPeer)
    {
        string path = string.Empty;
        // Prepends each ancestor's name: an object Car0 under Cars gives "/Cars/Car0".
        for (Transform t = destObject.transform; t != null; t = t.parent) path = "/" + t.name + path;
        byte[] textBytes = Encoding.UTF8.GetBytes((relay ? "1" : "0") + "\n" + path + "\n" + functionName + "\n" + data);
        byte[] message = new byte[4 + textBytes.Length];
        Buffer.BlockCopy(BitConverter.GetBytes(kMessageMarker), 0, message, 0, 4);
        Buffer.BlockCopy(textBytes, 0, message, 4, textBytes.Length);
        foreach (string peer in GameKitManager.connectedPeers)
        {
            // A null onlyPeer sends to every connected peer.
            if (onlyPeer == null || peer == onlyPeer) GameKitBinding.sendRawDataToPeer(peer, message, reliable);
        }
    }

    public override void BroadcastMessageToEveryone(Component destObject, string functionName, string data, bool reliable)
    {
        destObject.SendMessage(functionName, data, SendMessageOptions.DontRequireReceiver);
        // The relay flag makes the server pass a client's broadcast on to the other clients.
        if (_isConnected) SendToPeers(destObject, functionName, data, true, reliable, null);
    }

    public override void SendMessageToServer(Component destObject, string functionName, string data, bool reliable)
    {
        // On the server, or without a connection, the message runs locally.
        if (_isConnected && !isServer) SendToPeers(destObject, functionName, data, false, reliable, _serverNetID);
        else destObject.SendMessage(functionName, data, SendMessageOptions.DontRequireReceiver);
    }

    public override void SendMessageToOthers(Component destObject, string functionName, string data, bool reliable)
    {
        // From a client this reaches the server, which relays it and also runs it itself;
        // unconnected, it runs locally.
        if (_isConnected) SendToPeers(destObject, functionName, data, true, reliable, null);
        else destObject.SendMessage(functionName, data, SendMessageOptions.DontRequireReceiver);
    }
}
