/*
 * Runs a LAN session over Unity's built-in networking. A host announces itself through the
 * broadcast service, and a searching client either connects to a server it finds or becomes the
 * server itself; online modes only start Game Center matchmaking. Once connected, each peer
 * allocates a NetworkViewID and sends it to everyone with a buffered RPC, and every peer keeps the
 * resulting IP-to-view-id table in _connectedPlayers. The server also asks each joining client for
 * its version, collects the answers in clientVersions, and broadcasts the lowest one so that every
 * peer applies the same MinClientVersion. Unity's network messages drive the flow and report
 * connection events to NetService.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;


public class NetConnectionUnityNetwork : NetConnection {

    //number of client connections
    private const int kMaxNumPlayers = 4;
    /// <summary>
    /// The same port is passed to both Network.InitializeServer and Network.Connect, so host and
    /// clients must agree on it.
    /// </summary>
    private const int kConnectionPort = 25137;

    /// <summary>
    /// Fetched in StartSession. The other session methods use it without a null check, so they
    /// assume StartSession has already run.
    /// </summary>
    private LANBroadcastService _refLANBroadcastService;

    /// <summary>
    /// Looked up among child objects in Awake, and looked up again in StartSession if it is still
    /// null.
    /// </summary>
    public MMRGameCenterFacilitator _refMMRGameCenterFacilitator; 

    /// <summary>
    /// Starts with this peer's own entry. Every entry must parse as a number, because
    /// ReDetermineMinClientVersion calls double.Parse on each one; OnVerifyCompatibility appends
    /// only versions that parse.
    /// </summary>
    public List<ClientVersion> clientVersions = new List<ClientVersion>(){new ClientVersion("1.7", Network.player.guid)};

    public string minClientVersion = "1.7";
    public string MinClientVersion
    {
        get{return minClientVersion;}
        // Each assignment also updates the static VersionInformation copy and messages
        // /GameManager. That object must exist, since GameObject.Find returns null when it is
        // missing, and RequireReceiver logs an error if no script handles the message.
        set
        {
            minClientVersion = value;
            VersionInformation.minClientVersion = minClientVersion;
            GameObject.Find("/GameManager").SendMessage("SetMinClientVersion", minClientVersion, SendMessageOptions.RequireReceiver);
        }
    }

    private string _localIP;

    /// <summary>
    /// The address chosen in StartSession. It also serves as this peer's key in _connectedPlayers.
    /// </summary>
    public override string netID
    {
        get {return _localIP;}
    }

    private string _serverIP;

    /// <summary>
    /// On a host this is its own address. On a client it is the address found by discovery or sent
    /// in OnClientRecieveServerInfo. It is cleared on disconnect.
    /// </summary>
    public override string serverNetID
    {
        get { return _serverIP; }
    }

    /// <summary>
    /// This peer's own view id. It stays unassigned until server start or the first server info,
    /// and is reset to unassigned on disconnect.
    /// </summary>
    private NetworkViewID _localNVID;

    /// <summary>
    /// The player table is created here, so it exists before any RPC or StartSession touches it.
    /// </summary>
    private void Awake()
    {
        _connectedPlayers = new List<ConnectedNetPlayer>();
        _refMMRGameCenterFacilitator = this.gameObject.GetComponentInChildren<MMRGameCenterFacilitator>();
    }

    /// <summary>
    /// One row per peer: the IP it announced, the view id it allocated, and its NetworkPlayer,
    /// whose guid is used to remove the row.
    /// </summary>
    internal struct ConnectedNetPlayer
    {
        internal string ip;
        internal NetworkViewID nvid;
        internal NetworkPlayer networkplayer;
    }

    private List<ConnectedNetPlayer> _connectedPlayers;

    /// <summary>
    /// Scans the list by IP and returns the first match. An unknown IP yields a default
    /// NetworkViewID instead of an error, so callers must check for it.
    /// </summary>
    public NetworkViewID GetConnectedNetworkViewID(string ip)
    {
        Debug.Log("GetConnectedNetworkViewID - Connected players at length:  " + _connectedPlayers.Capacity);
        foreach (ConnectedNetPlayer connectedNetPlayer in _connectedPlayers)
        {
            Debug.Log("Comparing " + ip + " to " + connectedNetPlayer.ip);
            if (connectedNetPlayer.ip == ip)
            {
                return connectedNetPlayer.nvid;
            }
        }
        Debug.Log("GetConnectedNetworkViewID - WARNING: player not found, returning empty NetworkViewID");
        return new NetworkViewID();
    }

    /// <summary>
    /// Each peer sends this AllBuffered after allocating its view id, so peers that join later
    /// replay every earlier call. Same IP and same id changes nothing. Same IP with a new id
    /// removes the old row, leaving the loop at once because the list changed mid-iteration, and
    /// then appends the new row. An unknown IP is appended.
    /// </summary>
    [RPC]
    public void AddConnectedNetworkViewIDIfUnique(string ip, NetworkViewID nvid, NetworkPlayer nplayer)
    {
        Debug.Log("AddConnectedNetworkViewIDIfUnique(" + ip + ", " + nvid + ")");

        foreach (ConnectedNetPlayer connectedNetPlayer in _connectedPlayers)
        {
            if (connectedNetPlayer.ip == ip) 
            {
                Debug.Log("AddConenctedNetworkViewIDIfUnique looking for conencted player, comparing " + connectedNetPlayer.ip + " with" + connectedNetPlayer.nvid + " to new posssible new player " + ip + " with " + nvid);
                if(connectedNetPlayer.nvid != nvid)
                {
                    Debug.Log("player with " + ip + " already exists, with a different nvid," + connectedNetPlayer.nvid + ", remove it and add the player again.");
                    _connectedPlayers.Remove(connectedNetPlayer);
                    break;
                }
                else
                {
                    return;
                }
            }
        }

        ConnectedNetPlayer connectedPlayer;
        connectedPlayer.ip = ip;
        connectedPlayer.nvid = nvid;
        connectedPlayer.networkplayer = nplayer;

        Debug.Log("Adding new connected player with ip:" + connectedPlayer.ip + " nvid: " + connectedPlayer.nvid + " and player " + connectedPlayer.networkplayer);
        _connectedPlayers.Add(connectedPlayer);
    }

    /// <summary>
    /// Runs on every peer when the server relays a disconnect, and locally from CloseSession. It
    /// first drops the guid's version entry and recomputes the minimum. It then drops the matching
    /// player row and removes the RPCs that player sent, so they are not replayed to later joiners.
    /// A guid with no player row changes only the version list.
    /// </summary>
    [RPC]
    public void RemoveConnectedNetworkViewIDIfUnique(string guid)
    {
        foreach(ClientVersion pair in clientVersions)
        {
            Debug.Log("Comparing " + pair.guid + " to " + guid);
            if(pair.guid == guid)
            {
                clientVersions.Remove(pair);
                break;
            }
        }
        ReDetermineMinClientVersion();
        Debug.Log("RemoveConnectedNetworkViewIDIfUnique(" + guid + ")");
        foreach (ConnectedNetPlayer pair in _connectedPlayers)
        {
            if(pair.networkplayer.guid == guid)
            {
                Debug.Log("Player " + guid + " found and removed");
                Network.RemoveRPCs(pair.networkplayer);
                _connectedPlayers.Remove(pair);
                return;
            }
        }
    }

    /// <summary>
    /// Online modes only hand off to Game Center and return true even when the facilitator is not
    /// ready; a WanIP of "-1" shows an error and returns false. LAN modes need LAN reachability,
    /// then either host and announce or start searching.
    /// </summary>
    public override bool StartSession(SessionMode smode)
    {
        _sessionMode = smode;

        _refLANBroadcastService = this.gameObject.GetComponent<LANBroadcastService>();
        // Re-enabled here because BlockIncomingConnections disables it.
        _refLANBroadcastService.enabled = true;
        Debug.Log("Accessing Facilitator");
        if(_refMMRGameCenterFacilitator == null)
        {
            Debug.Log("Facilitator reference not assigned, reassigning");
            _refMMRGameCenterFacilitator = this.gameObject.GetComponentInChildren<MMRGameCenterFacilitator>();
        }
        bool isOnline = _sessionMode == SessionMode.OnlineAutoMatch || _sessionMode == SessionMode.OnlineInvite;
        // This stays false, so the LAN branches below are the ones taken and the Wifi check always
        // applies.
        bool onlyOnline = false;
        // Any earlier announce or search is stopped before a mode is chosen, so a repeated call
        // does not leave it running.
        _refLANBroadcastService.StopBroadCasting();
        
        Debug.Log("Session mode is : " + smode);
        if (isOnline)
        {
            if(_refMMRGameCenterFacilitator.WanIP == "-1")
            {
                GameObject.Find("/MenuLogic").SendMessage("ShowMPError", "Connection currently unavailable.");
                return false;
            }
            if(_refMMRGameCenterFacilitator.StartState == MMRGameCenterFacilitator.startStates.localReady)
            {
                Debug.Log("Connecting through online facilitation, Starting Online facilitation");
                // An old match is torn down when the phase is not disconnected, or when Game
                // Center reports one player id or none.
                if(_refMMRGameCenterFacilitator.ConnectionPhase != MMRGameCenterFacilitator.connectionPhases.disconnected || GameCenterMultiplayerBinding.getAllConnectedPlayerIds().Length <= 1)
                {
                    Debug.Log("Resetting old GameCenter Connection");
                    _refMMRGameCenterFacilitator.ConnectionPhase = MMRGameCenterFacilitator.connectionPhases.disconnected;
                    NetService.CloseSession();
                }

                if (smode == SessionMode.OnlineAutoMatch)
                {
                    Debug.Log("GC Automatching");
                    // Both matchmaking calls ask for 2 to kMaxNumPlayers players, here 2 to 4.
                    GameCenterMultiplayerBinding.findMatchProgrammaticallyWithMinMaxPlayers(2, kMaxNumPlayers);
                }
                else
                {
                    Debug.Log("GC Inviting");
                    GameCenterMultiplayerBinding.showMatchmakerWithMinMaxPlayers(2, kMaxNumPlayers);
                }
            }
            return true;
        }

        Debug.Log("Connecting match");

        if (!IsLocalWifiAvailable() && !onlyOnline)
        {
            Debug.Log("ERROR: playing locally and Wifi unavailable or online with the wrong connection phase.");
            return false;
        }

        //host
        if (smode == SessionMode.Server)
        {
            // The server is initialized for kMaxNumPlayers connections, and the limit is then set
            // to twice that, 8.
            NetworkConnectionError nce = Network.InitializeServer(kMaxNumPlayers, kConnectionPort, true);
            Network.maxConnections = 2 * kMaxNumPlayers;
            if (nce != NetworkConnectionError.NoError)
            {
                return false;
            }

            if(!onlyOnline) //may be unnecessary 
            {
                _localIP = Network.player.ipAddress;
                Debug.Log("local ip for server = " + _localIP);
                // The broadcast service receives the address before announcing, so searching
                // clients learn where to connect.
                _refLANBroadcastService.setLocalIP(_localIP);
                _refLANBroadcastService.StartAnnounceBroadCasting();
            }
            else
            {
                _localIP = _refMMRGameCenterFacilitator.WanNetID;
                Debug.Log("wan ip for server is = " + _refMMRGameCenterFacilitator.WanIP);
            }

            // A host keys itself by its own address, so serverNetID equals netID on the server.
            _serverIP = _localIP; //this works with the awkward way we set up playerjoins
            // Tells NetService listeners that the host is up. The view id itself is allocated in
            // OnServerInitialized.
            NetService.OnServerInitialized();
            Debug.Log("server ip = " + _serverIP);
            return true;
        }
	      //client
        else
        {
            if (!onlyOnline)
            {
                _localIP = Network.player.ipAddress;
                _refLANBroadcastService.setLocalIP(Network.player.ipAddress);
                // The search ends in one of two callbacks: OnServerAvailable when a host is heard,
                // or OnClientDecidedToStartServer when this client is to host instead.
                _refLANBroadcastService.StartSearchBroadCasting(OnServerAvailable,OnClientDecidedToStartServer);
            }
            else
            {
                _localIP = _refMMRGameCenterFacilitator.WanNetID;
            }

            Debug.Log("local ip for client = " + _localIP);
            // Here the client has only started searching. It counts as connected later, when
            // OnClientRecieveServerInfo arrives.
            return true;
        }
    }

    /// <summary>
    /// Without LAN reachability this returns at once and leaves the network and broadcasting as
    /// they are. Otherwise it removes this peer's own entries, stops broadcasting and disconnects,
    /// after which Unity sends OnDisconnectedFromServer.
    /// </summary>
    public override void CloseSession()
    {
        if (!IsLocalWifiAvailable())
        {
            return;
        }

        RemoveConnectedNetworkViewIDIfUnique(Network.player.guid);
        _refLANBroadcastService.StopBroadCasting();
        Network.Disconnect();
    }

    /// <summary>
    /// Stops announcing and disables the broadcast component so the host can no longer be found. A
    /// maxConnections of -1 makes Unity cap connections at the current count.
    /// </summary>
    public override void BlockIncomingConnections()
    {
        _refLANBroadcastService.StopBroadCasting();
        _refLANBroadcastService.enabled = false;
        Network.maxConnections = -1;
    }

    public static bool IsLocalWifiAvailable()
    {
        // True only on a local area network connection. Carrier data or no network counts as
        // unavailable.
        bool isAvailable = Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
        return isAvailable;
    }

    // searching for servers
    public void OnServerAvailable(string serverIP)
    {
        // Called by the broadcast service. The address is stored before connecting so serverNetID
        // is known, and searching stops so no second server is picked.
        Debug.Log("OnServerAvailable. server IP = " + serverIP);
        _serverIP = serverIP;
        _refLANBroadcastService.StopBroadCasting();
        Network.Connect(_serverIP, kConnectionPort);
    }

    /// <summary>
    /// The searching client becomes the host. The mode switches to Server, and the server is
    /// initialized with NAT off, unlike in StartSession. If initialization fails, it returns with
    /// broadcasting already stopped and the mode already set to Server.
    /// </summary>
    public void OnClientDecidedToStartServer()
    {
        Debug.Log("OnClientDecidedToStartServer");
        _serverIP = _localIP; //this works with the awkward way we set up playerjoins
        Debug.Log("our server ip = " + _serverIP);
        _sessionMode = NetConnection.SessionMode.Server;
        _refLANBroadcastService.StopBroadCasting();
        if (Network.InitializeServer(kMaxNumPlayers, kConnectionPort, false) != NetworkConnectionError.NoError)
        {
            return;
        }
        _refLANBroadcastService.setLocalIP(_localIP);
        _refLANBroadcastService.StartAnnounceBroadCasting();
        NetService.OnServerInitialized();
    }

    /// <summary>
    /// Unity message sent on the host once Network.InitializeServer succeeds.
    /// </summary>
    void OnServerInitialized()
    {
        Debug.Log("OnServerInitialized");
        // Allocated only when unset. The id is cleared on disconnect, so each new session gets a
        // fresh one.
        if (_localNVID == NetworkViewID.unassigned)
        {
            _localNVID = Network.AllocateViewID();
        }
        Debug.Log("Allocate NetworkViewID = " + _localNVID);
    }

    /// <summary>
    /// Server side, once per joining client. The client is asked for its version, with a 3-second
    /// coroutine as fallback, and the menu is notified. The server's address goes out
    /// OthersBuffered so the newcomer receives it, and the server's view id is sent AllBuffered.
    /// Repeating that send on every join is absorbed by AddConnectedNetworkViewIDIfUnique.
    /// </summary>
    void OnPlayerConnected(NetworkPlayer nplayer)
    {
        Debug.Log("NetConnectionUnityNetwork - Server asking for client version");
        networkView.RPC("VerifyClientVersionCompatibility", nplayer, VersionInformation.currentLiveVersion);
        StartCoroutine("CheckVersionReceipt", nplayer.guid);
        GameObject mPMenu = GameObject.Find("/MultiplayerMenu");
        if(mPMenu != null)
        {
            mPMenu.SendMessage("OnNetServerPlayerConnected", string.Empty);
        }
        Debug.Log("OnPlayerConnected(" + nplayer.ipAddress + ")");
        SendMessageToOthers(this, "OnClientRecieveServerInfo", _serverIP, true); //awkward way to handle multiple players
        
	    //send network view ID to all others
        if(isOnline())
            networkView.RPC("AddConnectedNetworkViewIDIfUnique", RPCMode.AllBuffered, _refMMRGameCenterFacilitator.WanNetID, _localNVID, Network.player);
        else
            networkView.RPC("AddConnectedNetworkViewIDIfUnique", RPCMode.AllBuffered, _localIP, _localNVID, Network.player);
    }
    
    /// <summary>
    /// After 3 seconds, a guid with no version entry that still has a player row is recorded as
    /// "1.5". A client that left in the meantime is not recorded. The minimum is recomputed in
    /// either case.
    /// </summary>
    IEnumerator CheckVersionReceipt(string guid)
    {
        yield return new WaitForSeconds(3);
        bool versionCheckRecieved = false;
        foreach(ClientVersion versionInfoPair in clientVersions) 
        {
            if(versionInfoPair.guid == guid)
            {
                versionCheckRecieved = true;
            }
        }
        if(!versionCheckRecieved) //client hasnt repliedd
        {
            bool playerStillConnected = false;
            foreach(ConnectedNetPlayer player in _connectedPlayers)
            {
                if(player.networkplayer.guid == guid)
                {
                    playerStillConnected = true;
                }
            }
            if (playerStillConnected)
            {
                clientVersions.Add(new ClientVersion("1.5", guid));    
            }
            Debug.Log("NetConnectionUnityNetwork - Client has not replied, version may be < 1.6");
        }
        ReDetermineMinClientVersion();
    }

    /// <summary>
    /// Client side. Stores the server's version, which CheckServerOver15 reads, and replies to the
    /// server with "1.7" and this peer's guid.
    /// </summary>
    [RPC]
    public void VerifyClientVersionCompatibility(string serverVersion)
    {
        VersionInformation.serverVersion = serverVersion;
        Debug.Log("NetConnectionUnityNetwork - Client asked for version by Server with version " + serverVersion + " replying with " + "1.7");
        networkView.RPC("OnVerifyCompatibility", RPCMode.Server, "1.7", Network.player.guid);
    }

    /// <summary>
    /// Server side. A reply that does not parse is dropped. Example: with MinClientVersion "1.7", a
    /// reply "1.6" gives 1.6 &lt; 1.7, so the minimum becomes "1.6" and every peer is told to
    /// restrict.
    /// </summary>
    [RPC]
    public void OnVerifyCompatibility(string version, string guid)
    {
        Debug.Log("NetConnectionUnityNetwork - Server recieved reply to VerifyClientVersionCompatibility from client " + version + " " + guid);
        double parsedVersion;
        if (!TryParseVersion(version, out parsedVersion))
        {
            Debug.Log("NetConnectionUnityNetwork - Ignoring unreadable client version " + version);
            return;
        }
        clientVersions.Add(new ClientVersion(version, guid));   
        if(parsedVersion < double.Parse(MinClientVersion, CultureInfo.InvariantCulture))
        {
            MinClientVersion = version;
            networkView.RPC("RestrictFeaturesToVersion", RPCMode.All, version, guid);
        }
    }

    /// <summary>
    /// Runs on all peers, the server included. Any version that parses replaces MinClientVersion,
    /// even a higher one; only a value equal to 1.5 triggers the menu switch.
    /// </summary>
    [RPC]
    public void RestrictFeaturesToVersion(string newMinClientVersion, string guid)
    {
        Debug.Log("NetConnectionUnityNetwork - Server  " + newMinClientVersion);
        double parsedVersion;
        if (!TryParseVersion(newMinClientVersion, out parsedVersion))
        {
            Debug.Log("NetConnectionUnityNetwork - Ignoring unreadable minimum client version " + newMinClientVersion);
            return;
        }
        MinClientVersion = newMinClientVersion;
        if (parsedVersion == 1.5)
        {
            GameObject.Find("/MenuLogic").SendMessage("switchFromSuperCar", SendMessageOptions.RequireReceiver);
        }
    }

    /// <summary>
    /// Invariant culture keeps the dot as the decimal separator whatever the device locale. NaN and
    /// infinities are rejected because they would break the comparisons.
    /// </summary>
    private static bool TryParseVersion(string version, out double parsedVersion)
    {
        return double.TryParse(version, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parsedVersion)
            && !double.IsNaN(parsedVersion) && !double.IsInfinity(parsedVersion);
    }

    /// <summary>
    /// Restarts from "1.7" and keeps the lowest entry. Example: entries 1.7, 1.6 and 1.5 end with
    /// "1.5" and that client's guid. Versions above 1.7 never raise the minimum. Only the server
    /// broadcasts the result; on a client the value stays local.
    /// </summary>
    void ReDetermineMinClientVersion()
    {
        MinClientVersion = "1.7";
        ClientVersion minClientVersion = new ClientVersion("1.7", Network.player.guid);
        foreach(ClientVersion client in clientVersions)
        {
            if(double.Parse(client.version, CultureInfo.InvariantCulture) < double.Parse(MinClientVersion, CultureInfo.InvariantCulture))
            {
                MinClientVersion = client.version;
                minClientVersion = client;
            }
        }
        if(Network.isServer)
            networkView.RPC("RestrictFeaturesToVersion", RPCMode.All, minClientVersion.version, minClientVersion.guid);
    }

    // sent from the server to client that has just connected
    [RPC]
    public void OnClientRecieveServerInfo(string serverIP) // this is called on the client
    {
        Debug.Log("NetService:RecieveServerInfo: " + serverIP + " connected?: " + _isConnected);
        // The server sends this buffered on every join, so a client may receive it many times.
        // Only the first call, made while not connected and without a view id, has any effect.
        bool localNVIDnotSet = _localNVID == NetworkViewID.unassigned;
        if (!_isConnected && localNVIDnotSet)
        {
            _serverIP = serverIP;
            _isConnected = true;

            //create local NetworkViewID
            Debug.Log("Before Allocating NetworkViewID = " + _localNVID);
            _localNVID = Network.AllocateViewID();
            Debug.Log("After NetworkViewID = " + _localNVID);
            
		    //send network view ID to all others
            if(isOnline())
                networkView.RPC("AddConnectedNetworkViewIDIfUnique", RPCMode.AllBuffered, _refMMRGameCenterFacilitator.WanNetID, _localNVID, Network.player);
            else
                networkView.RPC("AddConnectedNetworkViewIDIfUnique", RPCMode.AllBuffered, _localIP, _localNVID, Network.player);
            
            // The acknowledgement goes to the server, which then raises its player-connected event
            // with this client's address.
            SendMessageToServer(this, "OnServerAckClientRecieveServerInfo", _localIP, true);
            NetService.OnClientConnectedToServer(string.Empty);
        }
    }

    /// <summary>
    /// Always false, so both view-id sends use the LAN address as the key.
    /// </summary>
    private bool isOnline()
    {
        return false;
    }

    /// <summary>
    /// Server side. Listeners hear of the disconnect first. The removal is sent AllBuffered so that
    /// clients, and peers that join later, drop the row too.
    /// </summary>
    void OnPlayerDisconnected(NetworkPlayer player)
    {
        Debug.Log("OnPlayerDisconnected(" + player + ")");
        NetService.OnServerPlayerDisconnected(player.ipAddress);
        
        //send order to remove networkviewid
        if (Network.peerType != NetworkPeerType.Disconnected)
        {
            Debug.Log("OnPlayerDisconnected(" + player + ")- RPC remove networkID");
            networkView.RPC("RemoveConnectedNetworkViewIDIfUnique", RPCMode.AllBuffered, player.guid);
        }
        else //we have been disconnected, the remove RPC would not be transerred, manually remove
        {
            RemoveConnectedNetworkViewIDIfUnique(player.guid);
        }
    }
    
    // sent from the client who is added, back to the server so it can do some register network entities
    [RPC]
    private void OnServerAckClientRecieveServerInfo(string clientIP) // this is called on the server
    {
        // The server counts as connected only after a client has acknowledged the server info.
        Debug.Log("OnServerAckClientRecieveServerInfo: " + clientIP);
        _isConnected = true;
        NetService.OnServerPlayerConnected(clientIP);
    }

    /// <summary>
    /// Client side. Starts the 3-second wait for the server's version request.
    /// </summary>
    void OnConnectedToServer()
    {
        Debug.Log("OnConnectedToServer");
        StartCoroutine("CheckServerOver15");
    }

    /// <summary>
    /// If the server has not sent its version within 3 seconds, serverVersion is still empty and
    /// this client limits itself to "1.5" locally.
    /// </summary>
    IEnumerator CheckServerOver15()
    {
        yield return new WaitForSeconds(3);
        if(VersionInformation.serverVersion == string.Empty)
        {
            MinClientVersion = "1.5";
        }
    }

    /// <summary>
    /// Resets the session state so that a new StartSession starts fresh, including the view id that
    /// is allocated only while unassigned. An exception from RemoveRPCs is logged and ignored so
    /// the rest of the cleanup still runs.
    /// </summary>
    void OnDisconnectedFromServer()
    {
        Debug.Log("OnDisconnectedFromServer");
        _isConnected = false;
        _serverIP = string.Empty;
        _localNVID = NetworkViewID.unassigned;
        try
        {
            Network.RemoveRPCs(Network.player);
        }catch{Debug.Log("OnDisconnectedFromServer - Issue removing player, proceding anyway");}
        _connectedPlayers.Clear();
        _refLANBroadcastService.StopBroadCasting();
        NetService.OnDisconnectedFromServer();
    }

    /// <summary>
    /// Each of the three send methods uses an RPC when the component has a NetworkView and this
    /// peer is connected; otherwise only the local object receives the message. AllBuffered reaches
    /// every peer, this one included, and is replayed to peers that join later.
    /// </summary>
    public override void BroadcastMessageToEveryone(Component destObject, string functionName, string data, bool reliable)
    {
        if (destObject.networkView && Network.peerType != NetworkPeerType.Disconnected)
        {
            destObject.networkView.RPC(functionName, RPCMode.AllBuffered, data);
        }
        else
        {
            destObject.SendMessage(functionName, data, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Targets only the server, falling back to the local object when offline.
    /// </summary>
    public override void SendMessageToServer(Component destObject, string functionName, string data, bool reliable)
    {
        if (destObject.networkView && Network.peerType != NetworkPeerType.Disconnected)
        {
            destObject.networkView.RPC(functionName, RPCMode.Server, data);
        }
        else
        {
            destObject.SendMessage(functionName, data, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// OthersBuffered skips this peer and is replayed to later joiners, which is how a new client
    /// receives the server's address.
    /// </summary>
    public override void SendMessageToOthers(Component destObject, string functionName, string data, bool reliable)
    {
        Debug.Log("SendMessageToOthers destObject: " + destObject + " function: " + functionName + " data: " + data);
        if (destObject.networkView && Network.peerType != NetworkPeerType.Disconnected)
        {
            destObject.networkView.RPC(functionName, RPCMode.OthersBuffered, data);
        }
        else
        {
            destObject.SendMessage(functionName, data, SendMessageOptions.DontRequireReceiver);
        }
    }
    /// <summary>
    /// Pairs a version string with the guid of the peer that reported it. Entries are removed by
    /// guid.
    /// </summary>
    public struct ClientVersion
    {
        public string version;
        public string guid;


        public ClientVersion(string newVersion, string newGuid)
        {
            version = newVersion;
            guid = newGuid;
        }
    }
}
