/// <summary>
/// A racer's setup for the next race: which car and which skin (0-based); in a race also the
/// racer's name, the car's nitro upgrade level and the races the racer has won; in a multiplayer race
/// the peer whose player drives it.
/// </summary>
public class MPPlayer
{
    public int carType;
    public int carSkin;
    public string username = "";
    public int upgradeLevel_Nitro;
    public int wins;
    /// <summary>Multiplayer: the session id (NetService.netID) of the racer's peer.</summary>
    public string netID = "";
}
