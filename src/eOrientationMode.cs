/// <summary>
/// How a Spline turns its nodes: as the node transforms are (NODE) or toward the next node (TANGENT).
/// </summary>
[System.Serializable]
public enum eOrientationMode
{
	NODE,
	TANGENT
}
