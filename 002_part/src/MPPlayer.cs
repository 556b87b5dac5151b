/// <summary>
/// A racer's setup for the next race: which car and which skin (0-based).
/// </summary>
public class MPPlayer
{
    public int carType;
    public int carSkin;
}
