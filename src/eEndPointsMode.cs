/// <summary>
/// How a Spline gets the outer nodes that its end segments need.
/// </summary>
[System.Serializable]
public enum eEndPointsMode
{
	AUTO,
	AUTOCLOSED,
	EXPLICIT
}
