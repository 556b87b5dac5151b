/// <summary>
/// Index of a banner text in TextsLibrary.s_texts.
/// </summary>
[System.Serializable]
public enum TextID
{
	TID_NONE = 0,
	TID_CHECKPOINT = 1
}
