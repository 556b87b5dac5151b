// Stand-in for the EZ GUI sprite controls (SpriteRoot, AutoSpriteBase, UIButton, UIStateToggleBtn):
// 3D GUI sprites that the menus size, colour and switch between states. Here each keeps its size,
// colour, state and enabled flag as set and reads them back; a tap on one is the host's `send`,
// which calls the method that the control would invoke. The host's `screen` prints each active one.
using System.Globalization;
using UnityEngine;

public class SpriteRoot : MonoBehaviour, IScreenItem
{
	public float width = 1f;
	public float height = 1f;
	Color m_color = Color.white;

	public Color Color
	{
		get { return m_color; }
		set { m_color = value; }
	}

	public void SetColor(Color c) { m_color = c; }

	public void SetSize(float w, float h)
	{
		width = w;
		height = h;
	}

	/// <summary>What the printed screen shows after the kind, the name and the rect.</summary>
	protected virtual string Detail()
	{
		if (m_color.Equals(Color.white)) return "";
		return string.Format(CultureInfo.InvariantCulture, " color {0:0.##},{1:0.##},{2:0.##},{3:0.##}", m_color.r, m_color.g, m_color.b, m_color.a);
	}

	public string ScreenText()
	{
		if (renderer != null && !renderer.enabled) return null;
		Vector3 p = transform.position;
		return ScreenItem.Format(GetType().Name + " " + name, new Rect(p.x, p.y, width, height), null, null) + Detail();
	}
}

public class AutoSpriteBase : SpriteRoot
{
	protected int m_state;

	/// <summary>Shows the sprite's state (animation) number s.</summary>
	public void SetState(int s) { m_state = s; }

	protected override string Detail() { return " state " + m_state + base.Detail(); }
}

public class UIButton : AutoSpriteBase
{
	public bool controlIsEnabled = true;

	protected override string Detail() { return (controlIsEnabled ? "" : " disabled") + base.Detail(); }
}

public class UIStateToggleBtn : AutoSpriteBase
{
	public bool controlIsEnabled = true;

	/// <summary>The toggle's current state.</summary>
	public int StateNum { get { return m_state; } }

	public void SetToggleState(int s) { SetState(s); }

	public void SetToggleState(int s, bool suppressTransition) { SetState(s); }

	protected override string Detail() { return (controlIsEnabled ? "" : " disabled") + base.Detail(); }
}
