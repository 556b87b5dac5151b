// Stand-in for one quad of the HUD quad kit (absent third-party kit): a textured rectangle in the
// layout units of GUIManager (Location is its top-left corner; its size is Width x height times
// Scale), with a tint, a UV offset into the atlas, hit testing and a screen rect. Changes show
// after the owning GUIQuadMgr's DoMeshUpdate.
using UnityEngine;

public class GUIQuadObj : MonoBehaviour, IScreenItem
{
	public Vector2 location;
	public Vector2 scale = new Vector2(1f, 1f);
	public int width = 64;
	public int height = 64;
	public bool visible = true;
	public Color tint = Color.white;
	public Vector2 uv;
	public Texture texture;

	// What the mesh shows: the values of the last flush.
	Rect m_shown_rect;
	bool m_shown_visible;
	Color m_shown_tint;
	Vector2 m_shown_uv;
	bool m_flushed;

	public Vector2 Location { get { return location; } set { location = value; } }
	public Vector2 Scale { get { return scale; } set { scale = value; } }
	public int Width { get { return width; } set { width = value; } }
	public bool Visible { get { return visible; } set { visible = value; } }
	public Color Tint { get { return tint; } set { tint = value; } }
	public float Alpha { get { return tint.a; } set { tint.a = value; } }
	public Vector2 UV { get { return uv; } set { uv = value; } }

	Rect LayoutRect()
	{
		return new Rect(location.x, location.y, width * scale.x, height * scale.y);
	}

	/// <summary>The quad's rect on the screen, in pixels from the bottom left.</summary>
	public Rect GetScreenRectMy()
	{
		return GUIManager.s_instance.LayoutToScreen(LayoutRect());
	}

	/// <summary>Whether a point of the GUI camera's world (a screen point taken through
	/// gui_camera.ScreenToWorldPoint) lies on the visible quad.</summary>
	public bool HitTest(Vector3 world_pos)
	{
		if (!visible || !gameObject.active) return false;
		Vector3 screen_pos = GUIManager.s_instance.gui_camera.WorldToScreenPoint(world_pos);
		return GetScreenRectMy().Contains(screen_pos);
	}

	internal void Flush()
	{
		m_shown_rect = GetScreenRectMy();
		m_shown_visible = visible;
		m_shown_tint = tint;
		m_shown_uv = uv;
		m_flushed = true;
	}

	public string ScreenText()
	{
		if (!m_flushed || !m_shown_visible || m_shown_rect.width <= 0f) return null;
		string s = ScreenItem.Format("Quad " + name, ScreenItem.FromBottom(m_shown_rect), null, texture);
		if (m_shown_uv.x != 0f || m_shown_uv.y != 0f) s += string.Format(System.Globalization.CultureInfo.InvariantCulture, " uv {0:0},{1:0}", m_shown_uv.x, m_shown_uv.y);
		if (m_shown_tint.a < 1f) s += string.Format(System.Globalization.CultureInfo.InvariantCulture, " alpha {0:0.##}", m_shown_tint.a);
		return s;
	}
}
