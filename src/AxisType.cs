/// <summary>
/// Axis that InputMy.GetAxisRaw reads.
/// </summary>
[System.Serializable]
public enum AxisType
{
	AT_HORIZONTAL,
	AT_VERTICAL
}
