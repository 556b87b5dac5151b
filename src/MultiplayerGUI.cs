using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The network multiplayer menu's logic on the "MultiplayerMenu" object: the lobby's state machine.
/// MenuLogic's buttons drive it (network mode, host, the local player's car, skin and ready, the
/// host's race settings); it starts and ends the session through NetService, keeps each player's
/// lobby entry and the race settings in step over the session, and calls MenuLogic back to show
/// them (MPMenuNewState, SetMPEntry, ClearMPEntry, ChangeAllReadyStatus, SetRaceSettings). When the
/// host begins the race, every peer sets it up and loads the track; this object, with the NetService
/// object under it, is kept across that load, and carries the race's events between the peers (who
/// has loaded and is ready to start, finish times, a restart); a race that loses its session goes
/// back to the menu.
/// </summary>
public class MultiplayerGUI : MonoBehaviour
{
    public int _raceSettingsTrack = 1;
    public int _raceSettingsNumLaps = 3;
    public int _raceSettingsDifficulty;
    public int localCarType;
    public int localCarSkin;
    public bool localReady;
    /// <summary>"wifi", "bluetooth", "onlineInvite" or "onlineAutoMatch".</summary>
    public string networkMode = "";
    public MultiplayerGUIState state = MultiplayerGUIState.EnterPlayerNameAndChooseNetworkMode;

    /// <summary>A player of the lobby, as its own peer announced it.</summary>
    public class LobbyPlayer
    {
        public string netID;
        public string name;
        public int carType;
        /// <summary>0-based.</summary>
        public int carSkin;
        public bool ready;
    }

    /// <summary>The session's players in the order they came in; once the race starts, in grid order.</summary>
    public List<LobbyPlayer> players = new List<LobbyPlayer>();

    /// <summary>Host: players connected whose lobby entry hasn't arrived yet.</summary>
    private int _joining;
    private bool _racing;
    /// <summary>The race's barriers: the peers that have loaded the track, and that are ready to start.</summary>
    private readonly List<string> _loaded = new List<string>();
    private readonly List<string> _readyToStart = new List<string>();
    private MultiplayerGUIState _shownState = MultiplayerGUIState.EnterPlayerNameAndChooseNetworkMode;
    private MenuLogic _menu;

    private MenuLogic menu
    {
        get
        {
            if (_menu == null) _menu = (MenuLogic)FindObjectOfType(typeof(MenuLogic));
            return _menu;
        }
    }

    void OnEnable()
    {
        NetService.eventServerInitialized += OnServerInitialized;
        NetService.eventClientConnectedToServer += OnClientConnectedToServer;
        NetService.eventServerPlayerDisconnected += OnServerPlayerDisconnected;
        NetService.eventDisconnectedFromServer += OnDisconnectedFromServer;
    }

    void OnDisable()
    {
        NetService.eventServerInitialized -= OnServerInitialized;
        NetService.eventClientConnectedToServer -= OnClientConnectedToServer;
        NetService.eventServerPlayerDisconnected -= OnServerPlayerDisconnected;
        NetService.eventDisconnectedFromServer -= OnDisconnectedFromServer;
    }

    public void Activate()
    {
        enabled = true;
        state = MultiplayerGUIState.EnterPlayerNameAndChooseNetworkMode;
    }

    public void Deactivate()
    {
        EndSession();
        enabled = false;
    }

    public void SetWifiMode() { networkMode = "wifi"; Search(NetService.ConnectionMode.TCP, NetConnection.SessionMode.Client); }

    public void SetBluetoothMode() { networkMode = "bluetooth"; Search(NetService.ConnectionMode.GameKit, NetConnection.SessionMode.Client); }

    public void SetOnlineInviteMode() { networkMode = "onlineInvite"; Search(NetService.ConnectionMode.OnlineInvite, NetConnection.SessionMode.OnlineInvite); }

    public void SetOnlineAutoMatchMode() { networkMode = "onlineAutoMatch"; Search(NetService.ConnectionMode.OnlineAutoMatch, NetConnection.SessionMode.OnlineAutoMatch); }

    public void QuitSearchingAndReturnToLogin() { EndSession(); }

    /// <summary>Stops searching and hosts a game on the same network instead.</summary>
    public void SwitchFromSearchingToHosting()
    {
        EndSession();
        state = MultiplayerGUIState.ChooseServerOrClientMode;
        NetService.ConnectionMode cmode = networkMode == "bluetooth" ? NetService.ConnectionMode.GameKit : NetService.ConnectionMode.TCP;
        if (!NetService.StartSession(cmode, NetConnection.SessionMode.Server)) state = MultiplayerGUIState.ShowNetworkNotAvailable;
    }

    /// <summary>Starts a session that looks for a game: a LAN client hosts itself when nobody answers.</summary>
    private void Search(NetService.ConnectionMode cmode, NetConnection.SessionMode smode)
    {
        EndSession();
        state = MultiplayerGUIState.SearchingForGame;
        if (!NetService.StartSession(cmode, smode)) state = MultiplayerGUIState.ShowNetworkNotAvailable;
    }

    /// <summary>Leaves the session; what the session then reports is no longer the lobby's.</summary>
    private void EndSession()
    {
        state = MultiplayerGUIState.EnterPlayerNameAndChooseNetworkMode;
        players.Clear();
        _joining = 0;
        _racing = false;
        NetService.CloseSession();
    }

    public void SetLocalCarType(int carType) { localCarType = carType; SendLocalEntry(); }

    public void SetLocalCarSkin(int skin) { localCarSkin = skin; SendLocalEntry(); }

    public void SetReady(bool ready) { localReady = ready; SendLocalEntry(); }

    /// <summary>The host's choice: track, laps and upgrades; every peer gets it.</summary>
    public void SetRaceSettings(int track, int numLaps, int difficulty)
    {
        _raceSettingsTrack = track;
        _raceSettingsNumLaps = numLaps;
        _raceSettingsDifficulty = difficulty;
        if (state == MultiplayerGUIState.Lobby && NetService.isServer) SendRaceSettings();
    }

    /// <summary>The host's start button: once everyone is ready, the race starts on every peer.</summary>
    public void StartRace()
    {
        if (state != MultiplayerGUIState.Lobby || !NetService.isServer || !IsEveryoneReady()) return;
        NetService.BlockIncomingConnections();
        string grid = string.Join(",", players.ConvertAll(p => p.netID).ToArray());
        NetService.BroadcastMessageToEveryone(this, "StartLobbyRace", RaceSettingsText() + ";" + grid, true);
    }

    /// <summary>Sent by the connection when a player connects to this host: until that player's entry
    /// arrives, not everyone is ready.</summary>
    public void OnNetServerPlayerConnected(string netID)
    {
        _joining++;
    }

    private void OnServerInitialized()
    {
        EnterLobby();
        SendRaceSettings();
    }

    private void OnClientConnectedToServer(string serverID)
    {
        EnterLobby();
    }

    /// <summary>The lobby panel opens on the first car in its first paint, not ready.</summary>
    private void EnterLobby()
    {
        state = MultiplayerGUIState.Lobby;
        localCarType = 0;
        localCarSkin = 0;
        localReady = false;
        SendLocalEntry();
    }

    private void OnServerPlayerDisconnected(string netID)
    {
        if (players.Exists(p => p.netID == netID))
            NetService.BroadcastMessageToEveryone(this, "RemoveLobbyEntry", netID, true);
        else if (_joining > 0)
            _joining--;
        if (_racing && players.Count < 2) QuitRace();
    }

    /// <summary>The session ended: by this player leaving, or else the player is told.</summary>
    private void OnDisconnectedFromServer()
    {
        if (state != MultiplayerGUIState.Lobby) return;
        if (_racing)
        {
            QuitRace();
            return;
        }
        if (menu != null && menu.inLobby) menu.ShowMPError("Connection lost.");
        state = MultiplayerGUIState.EnterPlayerNameAndChooseNetworkMode;
        players.Clear();
        ShowLobby();
    }

    /// <summary>The race has lost its session: back to the menu, as after any network drop.</summary>
    private void QuitRace()
    {
        state = MultiplayerGUIState.EnterPlayerNameAndChooseNetworkMode;
        StartCoroutine(QuitRaceUnlessLeaving());
    }

    /// <summary>A player who leaves the race ends this object with it, in this frame.</summary>
    private IEnumerator QuitRaceUnlessLeaving()
    {
        yield return null;
        GameUIHandler hud = Base_GameLogic_NEW.Script__GameUIHandler;
        if (hud) hud.StartCoroutine(hud.QuitToMainAndDisconnect());
    }

    private void SendLocalEntry()
    {
        if (state != MultiplayerGUIState.Lobby) return;
        string name = PlayerPrefs.GetString("playerName", "Player");
        NetService.BroadcastMessageToEveryone(this, "SetLobbyEntry", NetService.netID + ";" + name + ";" + localCarType + ";" + localCarSkin + ";" + (localReady ? 1 : 0), true);
    }

    private void SendRaceSettings()
    {
        NetService.BroadcastMessageToEveryone(this, "SetLobbyRaceSettings", RaceSettingsText(), true);
    }

    /// <summary>A player's entry: "netID;name;carType;carSkin;ready".</summary>
    [RPC]
    public void SetLobbyEntry(string data)
    {
        string[] f = data.Split(';');
        LobbyPlayer player = players.Find(p => p.netID == f[0]);
        if (player == null)
        {
            player = new LobbyPlayer();
            player.netID = f[0];
            players.Add(player);
            if (NetService.isServer && f[0] != NetService.netID && _joining > 0) _joining--;
        }
        player.name = f[1];
        player.carType = int.Parse(f[2]);
        player.carSkin = int.Parse(f[3]);
        player.ready = f[4] == "1";
    }

    [RPC]
    public void RemoveLobbyEntry(string netID)
    {
        players.RemoveAll(p => p.netID == netID);
    }

    /// <summary>The host's race settings: "track;laps;upgrades".</summary>
    [RPC]
    public void SetLobbyRaceSettings(string data)
    {
        string[] f = ReadRaceSettings(data);
        if (NetService.isServer || menu == null) return;
        menu.StartCoroutine(menu.SetRaceSettings(_raceSettingsTrack, _raceSettingsNumLaps, _raceSettingsDifficulty));
        menu.updateJoinPanel(_raceSettingsDifficulty, _raceSettingsNumLaps, _raceSettingsTrack);
    }

    /// <summary>The host began the race: "track;laps;upgrades;netID,netID..." in grid order. Sets the race
    /// up and loads the track, keeping this object and the session across the load.</summary>
    [RPC]
    public void StartLobbyRace(string data)
    {
        string[] f = ReadRaceSettings(data);
        List<LobbyPlayer> grid = new List<LobbyPlayer>();
        foreach (string id in f[3].Split(','))
        {
            LobbyPlayer player = players.Find(p => p.netID == id);
            if (player != null) grid.Add(player);
        }
        players = grid;
        for (int n = 0; n < players.Count; n++)
        {
            MPPlayer racer = GameManager.MPplayer[n];
            racer.netID = players[n].netID;
            racer.username = players[n].name;
            racer.carType = players[n].carType;
            racer.carSkin = players[n].carSkin;
        }
        _loaded.Clear();
        _readyToStart.Clear();
        GameManager.localPlayer.carType = localCarType;
        GameManager.localPlayer.carSkin = localCarSkin;
        GameManager.initGame(gameMode.multiplayer, _raceSettingsTrack, _raceSettingsNumLaps, _raceSettingsDifficulty, players.Count, false);
        _racing = true;
        DontDestroyOnLoad(gameObject);
        menu.StartCoroutine(menu.loadLevel(_raceSettingsTrack));
    }

    /// <summary>Another level than the race's track: the player has left the race, and with it the
    /// session; the lobby kept for the race goes.</summary>
    void OnLevelWasLoaded(int level)
    {
        if (!_racing || Application.loadedLevelName == GameManager.levelFileNameString(GameManager.race_Track)) return;
        EndSession();
        Destroy(gameObject);
    }

    /// <summary>A peer has loaded the track.</summary>
    [RPC]
    public void OnRacerLoaded(string netID)
    {
        if (!_loaded.Contains(netID)) _loaded.Add(netID);
        GlobalEventController.isEveryoneLoaded = _loaded.Count >= players.Count;
    }

    /// <summary>A peer's race is ready for the countdown.</summary>
    [RPC]
    public void OnRacerReadyToStart(string netID)
    {
        if (!_readyToStart.Contains(netID)) _readyToStart.Add(netID);
        GlobalEventController.isEveryoneReadyToStart = _readyToStart.Count >= players.Count;
    }

    /// <summary>A car has finished: "carNo;raceTime;bestLapTime".</summary>
    [RPC]
    public void OnRacerFinished(string data)
    {
        string[] f = data.Split(';');
        int carNo = int.Parse(f[0]);
        GlobalEventController.raceStore[carNo] = float.Parse(f[1], CultureInfo.InvariantCulture);
        GlobalEventController.lapStore[carNo] = float.Parse(f[2], CultureInfo.InvariantCulture);
    }

    /// <summary>Everyone races the track again.</summary>
    [RPC]
    public void RestartLobbyRace(string data)
    {
        _loaded.Clear();
        _readyToStart.Clear();
        Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>The race settings as they travel: "track;laps;upgrades".</summary>
    private string RaceSettingsText()
    {
        return _raceSettingsTrack + ";" + _raceSettingsNumLaps + ";" + _raceSettingsDifficulty;
    }

    /// <summary>Takes the race settings from the front of a message; returns all its fields.</summary>
    private string[] ReadRaceSettings(string data)
    {
        string[] f = data.Split(';');
        _raceSettingsTrack = int.Parse(f[0]);
        _raceSettingsNumLaps = int.Parse(f[1]);
        _raceSettingsDifficulty = int.Parse(f[2]);
        return f;
    }

    private bool IsEveryoneReady()
    {
        return players.Count > 1 && _joining == 0 && players.TrueForAll(p => p.ready);
    }

    /// <summary>Shows the players' rows and the start button on the lobby panel.</summary>
    private void ShowLobby()
    {
        if (menu == null) return;
        for (int i = 0; i < menu.mpHostPlayerLabel.Length; i++)
        {
            if (i < players.Count)
            {
                LobbyPlayer p = players[i];
                menu.SetMPEntry(i, p.name, p.carType, p.carSkin + 1, p.ready, p.netID == NetService.netID);
            }
            else menu.ClearMPEntry(i);
        }
        menu.ChangeAllReadyStatus(NetService.isServer && IsEveryoneReady());
    }

    /// <summary>After the frame's panel moves: the menu, once no move of its own is under way, hears of
    /// a new state, and the lobby panel shows the players as they are now.</summary>
    void LateUpdate()
    {
        if (_racing || menu == null) return;
        if (state != _shownState && !MenuLogic.isBusy)
        {
            _shownState = state;
            menu.MPMenuNewState(state);
        }
        if (state == MultiplayerGUIState.Lobby && menu.inLobby) ShowLobby();
    }
}
