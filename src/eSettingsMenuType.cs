/// <summary>
/// Page of the settings screen.
/// </summary>
[System.Serializable]
public enum eSettingsMenuType
{
	SMT_MAIN,
	SMT_CALIBRATION,
	SMT_BUTTON_LAYOUT,
	SMT_QUALITY
}
