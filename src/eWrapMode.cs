/// <summary>
/// What a Spline does at its end: stop (ONCE) or start again (LOOP).
/// </summary>
[System.Serializable]
public enum eWrapMode
{
	ONCE,
	LOOP
}
