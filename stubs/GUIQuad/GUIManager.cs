// Stand-in for the HUD quad kit's manager (a third-party sprite-quad GUI kit, absent): holds the
// orthographic GUI camera and maps the kit's layout units to the screen. The layout is a
// reference_width x reference_height column (768 x 1024), y down from the top, scaled to the
// screen height and centred across the screen width.
using UnityEngine;

public class GUIManager : MonoBehaviour
{
	public static GUIManager s_instance;

	public Camera gui_camera;

	public float reference_width = 768f;

	public float reference_height = 1024f;

	public virtual void Awake()
	{
		s_instance = this;
	}

	/// <summary>Screen pixels per layout unit.</summary>
	public float UnitsToPixels()
	{
		return Screen.height / reference_height;
	}

	/// <summary>A layout rect (x, y from the top left) as a screen rect (origin bottom left).</summary>
	public Rect LayoutToScreen(Rect layout)
	{
		float k = UnitsToPixels();
		float shift_x = (Screen.width / k - reference_width) * 0.5f;
		return new Rect((layout.x + shift_x) * k, Screen.height - (layout.y + layout.height) * k, layout.width * k, layout.height * k);
	}
}
