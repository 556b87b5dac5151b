// Stand-in for EZ GUI's SpriteText: a 3D text label with a colour. It keeps its text and colour as
// set; the host's `screen` prints it (and a colour other than white) while it is active and holds
// text.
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
		string s = ScreenItem.Format("SpriteText " + name, new Rect(p.x, p.y, 0f, 0f), m_text, null);
		if (m_color.Equals(Color.white)) return s;
		return s + string.Format(System.Globalization.CultureInfo.InvariantCulture, " color {0:0.##},{1:0.##},{2:0.##},{3:0.##}", m_color.r, m_color.g, m_color.b, m_color.a);
	}
}
