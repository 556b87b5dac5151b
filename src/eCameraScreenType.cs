/// <summary>
/// Camera profile of camera_movement by screen shape.
/// </summary>
[System.Serializable]
public enum eCameraScreenType
{
	CST_Portrait,
	CST_WideMobile,
	CST_WideMac
}
