using UnityEngine;

/// <summary>
/// Facilitates online (Game Center) multiplayer for the LAN networking: it signs the local player in
/// to Game Center when the multiplayer menu opens, and gives NetConnectionUnityNetwork the player's
/// WAN address and id once signed in. WanIP is "-1" while this device is not online.
/// Sits on a child of the NetService object.
/// </summary>
public class MMRGameCenterFacilitator : MonoBehaviour
{
    public enum startStates { notStarted, authenticating, localReady }

    public enum connectionPhases { disconnected, matching, connected }

    private startStates _startState = startStates.notStarted;
    private string _wanIP = "-1";
    private string _wanNetID = string.Empty;
    private bool _onMultiplayerMenu;

    public string WanIP
    {
        get { return _wanIP; }
    }

    public string WanNetID
    {
        get { return _wanNetID; }
    }

    public startStates StartState
    {
        get { return _startState; }
    }

    public connectionPhases ConnectionPhase { get; set; }

    /// <summary>
    /// Set while the player is in the multiplayer menus; entering them starts the Game Center
    /// sign-in once.
    /// </summary>
    public bool OnMultiplayerMenu
    {
        get { return _onMultiplayerMenu; }
        set
        {
            _onMultiplayerMenu = value;
            if (value && _startState == startStates.notStarted && GameCenterBinding.isGameCenterAvailable())
            {
                _startState = startStates.authenticating;
                GameCenterBinding.authenticateLocalPlayer();
            }
        }
    }

    /// <summary>Set while the online connection feedback panel is shown.</summary>
    public bool OnFeedbackMenu { get; set; }

    void Update()
    {
        if (_startState == startStates.authenticating && GameCenterBinding.isPlayerAuthenticated())
        {
            _startState = startStates.localReady;
            _wanNetID = GameCenterBinding.playerIdentifier();
            _wanIP = Network.player.externalIP;
        }
    }
}
