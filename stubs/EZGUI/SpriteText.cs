// Stand-in for EZ GUI's SpriteText: a 3D text label with a colour. It keeps its text and colour as
// set; the host's `screen` prints it while it is active and holds text.
using UnityEngine;

public class SpriteText : MonoBehaviour, IScreenItem
{
	string m_text = "";
	Color m_color = Color.white;

	public string Text
	{
		get { return m_text; }
		set { m_text = value ?? ""; }
	}

	public Color Color
	{
		get { return m_color; }
		set { m_color = value; }
	}

	public string ScreenText()
	{
		if (m_text.Length == 0) return null;
		Vector3 p = transform.position;
		return ScreenItem.Format("SpriteText " + name, new Rect(p.x, p.y, 0f, 0f), m_text, null);
	}
}
