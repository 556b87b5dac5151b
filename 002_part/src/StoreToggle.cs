using System;
using Boo.Lang.Runtime;
using UnityEngine;

using Object = UnityEngine.Object;

/// <summary>
/// Hides or rearranges store panels when GameManager.hasStore is false.
/// </summary>
[Serializable]
public class StoreToggle : MonoBehaviour
{
	private bool moveComplete;

	public StoreToggle()
	{
	}
	
	public virtual void OnEnable()
	{
		// Guards against moving the children again each time the panel is re-enabled, since
		// offsets are added to the current positions.
		if (!moveComplete)
		{
			// Every panel other than Mid-Panel is hidden outright when there is no store;
			// Mid-Panel is kept and rearranged instead.
			if (((Object)((Component)this).gameObject).name != "Mid-Panel" && !GameManager.hasStore)
			{
				((Component)this).gameObject.SetActiveRecursively(false);
			}
			else if (!GameManager.hasStore)
			{
				((Component)((Component)this).gameObject.transform.FindChild("PurchaseSponsor")).transform.localPosition = ((Component)((Component)this).gameObject.transform.FindChild("PurchaseSponsor")).transform.localPosition + new Vector3((float)0, -100f, (float)0);
				((Component)((Component)this).gameObject.transform.FindChild("Text_WinningLabel")).transform.localPosition = ((Component)((Component)this).gameObject.transform.FindChild("Text_WinningLabel")).transform.localPosition + new Vector3(-1.8f, (float)0, (float)0);
				((Component)((Component)this).gameObject.transform.FindChild("Text_Winnings")).transform.localPosition = ((Component)((Component)this).gameObject.transform.FindChild("Text_Winnings")).transform.localPosition + new Vector3(-1.8f, (float)0, (float)0);
				((Component)((Component)this).gameObject.transform.FindChild("MoneyFocus")).transform.localPosition = ((Component)((Component)this).gameObject.transform.FindChild("MoneyFocus")).transform.localPosition + new Vector3(4.4f, -0.5f, (float)0);
				// Only set after the move; hidden panels re-check on each enable.
				moveComplete = true;
			}
		}
	}
	
	public virtual void Main()
	{
	}
}
