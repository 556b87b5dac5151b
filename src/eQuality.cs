/// <summary>
/// Graphic quality of the settings, saved as "graphic_quality_new".
/// </summary>
[System.Serializable]
public enum eQuality
{
	QUALITY_LOW = 0,
	QUALITY_NORMAL = 1
}
