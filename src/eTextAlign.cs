/// <summary>
/// Alignment of the shadowed texts of globals.
/// </summary>
[System.Serializable]
public enum eTextAlign
{
	TA_LEFT,
	TA_CENTER,
	TA_RIGHT
}
