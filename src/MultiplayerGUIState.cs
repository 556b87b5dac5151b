/// <summary>
/// The screens of the network multiplayer menu, as MultiplayerGUI reports them to MenuLogic.
/// </summary>
public enum MultiplayerGUIState
{
    EnterPlayerNameAndChooseNetworkMode,
    ChooseServerOrClientMode,
    SearchingForGame,
    ShowNetworkNotAvailable,
    Lobby
}
