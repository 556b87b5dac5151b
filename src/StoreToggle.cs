/*
 * When the game has no store, OnEnable hides every object other than "Mid-Panel" along with its
 * children. For Mid-Panel, it instead shifts four child elements once. moveComplete is set only
 * after that shift, so enabling Mid-Panel again does not move them a second time.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class StoreToggle : MonoBehaviour
{
	private bool moveComplete;

	public StoreToggle()
	{
	}
	
	public virtual void OnEnable()
	{
		if (!moveComplete)
		{
			if (gameObject.name != "Mid-Panel" && !GameManager.hasStore)
			{
				gameObject.SetActiveRecursively(false);
			}
			else if (!GameManager.hasStore)
			{
				// Moves PurchaseSponsor down 100 local units, the two winnings labels left 1.8,
				// and MoneyFocus right 4.4 and down 0.5.
				gameObject.transform.FindChild("PurchaseSponsor").transform.localPosition = gameObject.transform.FindChild("PurchaseSponsor").transform.localPosition + new Vector3(0f, -100f, 0f);
				gameObject.transform.FindChild("Text_WinningLabel").transform.localPosition = gameObject.transform.FindChild("Text_WinningLabel").transform.localPosition + new Vector3(-1.8f, 0f, 0f);
				gameObject.transform.FindChild("Text_Winnings").transform.localPosition = gameObject.transform.FindChild("Text_Winnings").transform.localPosition + new Vector3(-1.8f, 0f, 0f);
				gameObject.transform.FindChild("MoneyFocus").transform.localPosition = gameObject.transform.FindChild("MoneyFocus").transform.localPosition + new Vector3(4.4f, -0.5f, 0f);
				moveComplete = true;
			}
		}
	}
	
	public virtual void Main()
	{
	}
}
