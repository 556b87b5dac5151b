/*
 * Static hub between game scripts and the active connection component. StartSession puts a
 * Unity-network or GameKit connection on the single NetService object, and that connection reports
 * back through the static On* methods, which fire the events. Network entities register into a
 * local or a remote list by their ID hash. In GameKit mode, FixedUpdate serializes them each
 * physics step into one packet per receiver, and RecieveNetSerializeData passes incoming packets
 * to the matching remote entities. The message helpers go through the connection when one exists
 * and otherwise fall back to a local SendMessage.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetService : MonoBehaviour
{
    public delegate void NetEventHandlerNoArgs();
    public delegate void NetEventHandlerWithID(string netID);

    /// <summary>
    /// The events are static, so subscriptions outlive sessions. The On* methods below raise them
    /// only when they have a subscriber.
    /// </summary>
    public static event NetEventHandlerNoArgs eventServerInitialized;    
    public static event NetEventHandlerWithID eventServerPlayerConnected;    
    public static event NetEventHandlerWithID eventServerPlayerDisconnected;    
    public static event NetEventHandlerWithID eventClientConnectedToServer;
    public static event NetEventHandlerNoArgs eventDisconnectedFromServer;

    public enum ConnectionMode { TCP, GameKit, OnlineAutoMatch, OnlineInvite}
    
    private static NetConnection _connection;
    private static List<NetMonoBehaviour> _localNetworkEntities;
    private static List<NetMonoBehaviour> _remoteNetworkEntities;
    /// <summary>
    /// Defaults to TCP. StartSession maps TCP, like every mode except GameKit, to the Unity-network
    /// connection.
    /// </summary>
    private static ConnectionMode _connectionMode = ConnectionMode.TCP;
    /// <summary>
    /// Shared buffers: each send resets the output stream and each receive reassigns the input
    /// stream, so their content lasts only until the next call.
    /// </summary>
    private static NetWriteBitStream _outputNetStream;
    private static NetReadBitStream _inputNetStream;
    private static NetMessageInfo _inputNetMessageInfo;
    private static NetMessageInfo _outputNetMessageInfo;
    /// <summary>
    /// Counts FixedUpdate steps and is written as the leading timestamp of every outgoing packet.
    /// </summary>
    public static int _fixedUpdateTick;

    public static ConnectionMode connectionMode
    {
        get { return _connectionMode; }
    }
    
    /// <summary>
    /// Without a connection, these properties report defaults: Server mode, empty ids, hash 0, not
    /// server, not connected.
    /// </summary>
    public static NetConnection.SessionMode sessionMode
    {
        get { return _connection != null ? _connection.sessionMode : NetConnection.SessionMode.Server; }
    }

    public static string netID
    {
        get { return _connection != null ? _connection.netID : string.Empty; }
    }

    public static int netIDHash
    {
        // Hash of the id string. Entities compare their netIDHash against it to decide whether
        // they are local or remote, so its value changes once the connection's netID is set.
        get { return _connection != null ? _connection.netID.GetHashCode() : 0; }
    }

    public static string serverNetID
    {
        get { return _connection != null ? _connection.serverNetID : string.Empty; }
    }

    public static bool isServer
    {
        get { return _connection != null ? _connection.isServer : false; }
    }

    public static bool isConnected
    {
        get { return _connection != null ? _connection.isConnected : false; }
    }

    public static NetConnection connection
    {
        get { return _connection; }
    }




    public static void OnServerInitialized()
    {
        if (eventServerInitialized != null) eventServerInitialized();
    }

    public static void OnDisconnectedFromServer()
    {
        if (eventDisconnectedFromServer != null) eventDisconnectedFromServer();
    }

    public static void OnServerPlayerConnected(string netID)
    {
        Debug.Log("OnServerPlayerConnected");
        if (eventServerPlayerConnected != null) eventServerPlayerConnected(netID);
    }

    public static void OnServerPlayerDisconnected(string netID)
    {
        if (eventServerPlayerDisconnected != null) eventServerPlayerDisconnected(netID);
    }

    public static void OnClientConnectedToServer(string netID)
    {
        if (eventClientConnectedToServer != null) eventClientConnectedToServer(netID);
    }

    private static NetService _instance;

    /// <summary>
    /// Only the first instance sets up the shared lists and streams. StartSession relies on
    /// _instance, so a NetService must be awake before a session starts.
    /// </summary>
    private void Awake()
    {
        Debug.Log("NetService is awake");

        if (_instance == null)
        {
            _instance = this;
            _fixedUpdateTick = 0;
            _localNetworkEntities = new List<NetMonoBehaviour>();
            _remoteNetworkEntities = new List<NetMonoBehaviour>();
            
            _outputNetStream = new NetWriteBitStream();
            _inputNetStream = new NetReadBitStream();
            _inputNetMessageInfo = new NetMessageInfo();
            _outputNetMessageInfo = new NetMessageInfo();
        }
    }

    private void StartNetworkUpdate()
    {
        Debug.Log("NetService:StartNetworkUpdate");
    }

    private void OnDestroy()
    {
        Debug.Log("NetService:StopNetworkUpdate");
    }

    
    public static bool StartSession(ConnectionMode cmode, NetConnection.SessionMode smode)
    {
        Debug.Log("Starting Session");
        _connectionMode = cmode;
        
        // The old connection component goes, whichever kind the new one is.
        Destroy(_connection);
        // Only GameKit has its own connection type. TCP and both online modes use
        // NetConnectionUnityNetwork, which chooses between online and LAN from the session mode.
        if (_connectionMode == ConnectionMode.GameKit)
        {
            _connection = _instance.gameObject.AddComponent(typeof(NetConnectionGameKit)) as NetConnection;
        }
        else
        {
            _connection = _instance.gameObject.AddComponent(typeof(NetConnectionUnityNetwork)) as NetConnection;
        }

        return _connection.StartSession(smode);
    }

    public static void CloseSession()
    {
        if (_connection != null) _connection.CloseSession();
    }

    /// <summary>
    /// Requires a started session, since _connection is used without a null check.
    /// </summary>
    public static void BlockIncomingConnections()
    {
        _connection.BlockIncomingConnections();
    }

    /// <summary>
    /// An entity whose hash equals this peer's netIDHash is local and gets sent; any other is
    /// remote and receives. Example: with no connection netIDHash is 0, so an entity with hash 0 is
    /// filed as local.
    /// </summary>
    public static void RegisterNetEntity(NetMonoBehaviour netEntity)
    {
        List<NetMonoBehaviour> netEntities = _remoteNetworkEntities;

		if (netEntity.netIDHash == netIDHash)
		{
			Debug.Log("RegisterNetEntity as local " + netEntity.netIDHash);
			netEntities = _localNetworkEntities;
		}
		else
		{
			Debug.Log("RegisterNetEntity as remote " + netEntity.netIDHash);
		}

        // For safety sake, we don't want to store the same netEntity multiple times.
        foreach (NetMonoBehaviour entity in netEntities) { if (entity == netEntity) return; }
        netEntities.Add(netEntity);
    }

    public static void UnregisterNetEntity(NetMonoBehaviour netEntity)
    {
        List<NetMonoBehaviour> netEntities = _remoteNetworkEntities;

        if (netEntity.netIDHash == netIDHash) 
            netEntities = _localNetworkEntities;

        // The lists exist only after Awake, so unregistering earlier does nothing.
        if (netEntities != null)
            netEntities.Remove(netEntity);
    }

    public static void BroadcastMessageToEveryone(Component destObject, string functionName, string data, bool reliable)
    {
        // Without a connection, only the local object receives the message. The connection uses
        // the same fallback when offline.
        if (_connection)
            _connection.BroadcastMessageToEveryone(destObject, functionName, data, reliable);
        else
            destObject.SendMessage(functionName, data, SendMessageOptions.DontRequireReceiver);
    }

    public static void SendMessageToServer(Component destObject, string functionName, string data, bool reliable)
    {
        if (_connection)
            _connection.SendMessageToServer(destObject, functionName, data, reliable);
        else
            destObject.SendMessage(functionName, data, SendMessageOptions.DontRequireReceiver);
    }

    public static void SendMessageToOthers(Component destObject, string functionName, string data, bool reliable)
    {
        if (_connection)
            _connection.SendMessageToOthers(destObject, functionName, data, reliable);
        else
            destObject.SendMessage(functionName, data, SendMessageOptions.DontRequireReceiver);
    }

    /// Be aware that we can receive quite a few vehicles from one and the same player
    /// if that player has missed out on a couple of net messages before.
    /// Caused by that those missing net messages may contain vehicle data from before that
    /// it was assigned to another player.
    public static void RecieveNetSerializeData(string senderNetID, byte[] data)
    {
        // Packet layout: an int timestamp, then repeated pairs of an entity hash and that entity's
        // own payload, up to the end of the stream.
        _inputNetStream.Assign(data, 0);

        int timestamp = 0;
        _inputNetStream.Serialize(ref timestamp);

        _inputNetMessageInfo.timestamp = timestamp;
        _inputNetMessageInfo.senderGameKitId = senderNetID;

        while (!_inputNetStream.isEof)
        {
            int netIDHash = 0;
            _inputNetStream.Serialize(ref netIDHash);

            // Only remote entities are searched, and the first one with the hash wins.
            NetMonoBehaviour target = _remoteNetworkEntities.Find(netObj => netObj.netIDHash == netIDHash);
            // The payload of an entity not registered here has a size only that entity knows, so
            // the rest of the packet can't be read.
            if (target == null) break;
            target.OnSerializeNetworkData(_inputNetStream, _inputNetMessageInfo);
        }
    }

    public static void SendNetSerializedData(string recieverNetID)
    {
        // Written in the same layout the receiver reads: the tick first, then a hash and payload
        // per entity.
        _outputNetStream.Reset();

        _outputNetStream.Serialize(ref _fixedUpdateTick);

        int netRecieverIDHash = recieverNetID.GetHashCode();

        foreach (NetMonoBehaviour netObj in _localNetworkEntities)
        {
            _outputNetStream.Serialize(ref netObj.netIDHash);
            netObj.OnSerializeNetworkData(_outputNetStream, _outputNetMessageInfo);
        }
        
        // The server relays clients' entities to the other clients. It skips entities whose hash
        // matches the receiver, since the receiver owns them.
        if (isServer)
        {
            foreach (NetMonoBehaviour netObj in _remoteNetworkEntities)
            {
                if (netObj.netIDHash != netRecieverIDHash)
                {
                    _outputNetStream.Serialize(ref netObj.netIDHash);
                    netObj.OnSerializeNetworkData(_outputNetStream, _outputNetMessageInfo);
                }
            }
        }

        if (_outputNetStream.size > 4)
        {
            // The packet always goes out through the GameKit layer. FixedUpdate calls this method
            // only in GameKit mode.
            NetConnectionGameKit._gameKitSendRawDataToRemoteNetService(recieverNetID, _outputNetStream.bytes, _outputNetStream.size, true);
        }
    }

   /// <summary>
   /// The tick advances on every physics step, connected or not. In GameKit mode the server sends
   /// one packet per connected peer, and a client sends one to the server.
   /// </summary>
   void FixedUpdate()
    {
		_fixedUpdateTick++;

        if (isConnected && _connectionMode == ConnectionMode.GameKit)
        {
            if (isServer)
            {
                foreach (string remoteGameKitId in GameKitManager.connectedPeers)
                {
                    SendNetSerializedData(remoteGameKitId);
                }
            }
            else
            {
                SendNetSerializedData(serverNetID);
            }
		
        }
    }
}
