/// <summary>
/// Page of the pause menu.
/// </summary>
[System.Serializable]
public enum ePauseMenuType
{
	PAUSE_MENU_MAIN,
	PAUSE_MENU_CONFIRM_EXIT,
	PAUSE_MENU_SETTINGS
}
