// Stand-in for the in-app store on the menu's sponsor panel (the device's billing service and
// its store screen, which can't be had here). Billing is not available: the store offers nothing
// to buy, so nothing is ever paid for or unlocked through it. While it shows, the store has the
// input: the menu's EZ GUI input manager ("/UI-Manager") is off and the menu's lock is released
// (its "resetBusy"), so that the back key closes the store through the menu; the store's own back
// button (Close) asks the menu to close it ("CloseSponsorship"). Closed, it gives the input back.
using UnityEngine;

public class InAppStore : MonoBehaviour, IScreenItem
{
	GameObject m_uiManager;

	void OnEnable()
	{
		m_uiManager = GameObject.Find("/UI-Manager");
		if (m_uiManager != null) m_uiManager.active = false;
		SendToMenu("resetBusy");
	}

	void OnDisable()
	{
		if (m_uiManager != null) m_uiManager.active = true;
		m_uiManager = null;
		SendToMenu("resetBusy");
	}

	/// <summary>The store's back button.</summary>
	public void Close() { SendToMenu("CloseSponsorship"); }

	static void SendToMenu(string message)
	{
		GameObject menu = GameObject.Find("/MenuLogic");
		if (menu != null) menu.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}

	public string ScreenText()
	{
		Vector3 p = transform.position;
		return ScreenItem.Format("Store " + name, new Rect(p.x, p.y, 0f, 0f), "billing unavailable: nothing to buy", null);
	}
}
