/// <summary>
/// The kind of race being set up or played (GameManager.game_Mode); none until a race is set up.
/// </summary>
public enum gameMode
{
    none = 0,
    quickRace,
    career,
    multiplayer
}
