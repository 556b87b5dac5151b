using UnityEngine;

/// <summary>
/// The network multiplayer menu's logic on the "MultiplayerMenu" object: it holds the local
/// player's lobby choices (car, skin, ready), the race settings and the network mode chosen, and
/// which menu screen it is on. MenuLogic drives it through these members.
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

    public void Activate() { enabled = true; }

    public void Deactivate() { enabled = false; }

    public void SetLocalCarType(int carType) { localCarType = carType; }

    public void SetLocalCarSkin(int skin) { localCarSkin = skin; }

    public void SetReady(bool ready) { localReady = ready; }

    public void SetRaceSettings(int track, int numLaps, int difficulty)
    {
        _raceSettingsTrack = track;
        _raceSettingsNumLaps = numLaps;
        _raceSettingsDifficulty = difficulty;
    }

    public void SetWifiMode() { networkMode = "wifi"; state = MultiplayerGUIState.SearchingForGame; }

    public void SetBluetoothMode() { networkMode = "bluetooth"; state = MultiplayerGUIState.SearchingForGame; }

    public void SetOnlineInviteMode() { networkMode = "onlineInvite"; state = MultiplayerGUIState.SearchingForGame; }

    public void SetOnlineAutoMatchMode() { networkMode = "onlineAutoMatch"; state = MultiplayerGUIState.SearchingForGame; }

    public void QuitSearchingAndReturnToLogin() { state = MultiplayerGUIState.EnterPlayerNameAndChooseNetworkMode; }

    public void SwitchFromSearchingToHosting() { state = MultiplayerGUIState.Lobby; }
}
