/// <summary>
/// Placement of the special-weapon buttons on the HUD (gui_settings.s_buttons_layout).
/// </summary>
[System.Serializable]
public enum eButtonLayout
{
	BL_MID = 0,
	BL_LEFT = 1,
	BL_LEFT_DOWN = 2,
	BL_RIGHT = 3,
	BL_RIGHT_DOWN = 4,
	BL_LANDSCAPE = 5
}
