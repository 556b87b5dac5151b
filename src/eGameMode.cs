/// <summary>
/// Game mode; the value is what globals.s_game_mode holds and indexes globals.s_game_mode_sufix.
/// </summary>
[System.Serializable]
public enum eGameMode
{
	GM_ARCADE = 0,
	GM_SURVIVE = 1
}
