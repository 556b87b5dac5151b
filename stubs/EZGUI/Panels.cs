// Stand-in for EZ GUI's panels and input (UIBistateInteractivePanel, UIManager, UISlider,
// UITextField). A panel brought in shows its children and one dismissed hides them, the panel
// object itself staying active so that later calls reach it; it reports whether it is showing. The
// UI manager holds the input block; a slider holds a value 0..1 that starts at its default.
using System.Globalization;
using UnityEngine;

public class UIBistateInteractivePanel : MonoBehaviour, IScreenItem
{
	bool m_showing;

	public bool IsShowing { get { return m_showing; } }

	public void BringIn()
	{
		m_showing = true;
		foreach (Transform child in transform) child.gameObject.SetActiveRecursively(true);
	}

	public void Dismiss()
	{
		m_showing = false;
		foreach (Transform child in transform) child.gameObject.SetActiveRecursively(false);
	}

	public string ScreenText()
	{
		if (!m_showing) return null;
		Vector3 p = transform.position;
		return ScreenItem.Format("Panel " + name, new Rect(p.x, p.y, 0f, 0f), null, null) + " showing";
	}
}

public class UIManager : MonoBehaviour
{
	/// <summary>While set, taps on EZ GUI controls are ignored.</summary>
	public bool blockInput;
}

public class UISlider : MonoBehaviour, IScreenItem
{
	/// <summary>The value shown until one is set.</summary>
	public float defaultValue;
	float m_value;
	bool m_valueSet;

	public float Value
	{
		get { return m_valueSet ? m_value : defaultValue; }
		set
		{
			m_value = Mathf.Clamp01(value);
			m_valueSet = true;
		}
	}

	public string ScreenText()
	{
		Vector3 p = transform.position;
		return ScreenItem.Format("UISlider " + name, new Rect(p.x, p.y, 0f, 0f), null, null) + " value " + Value.ToString("0.##", CultureInfo.InvariantCulture);
	}
}

public class UITextField : MonoBehaviour
{
}
