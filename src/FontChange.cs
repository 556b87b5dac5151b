/*
 * On Awake, gives this object's GUIText the font of the skin's "text_small" style.
 */
using System;
using UnityEngine;

[Serializable]
public class FontChange : MonoBehaviour
{
	public GUISkin mySkin;

	public virtual void Awake()
	{
		base.guiText.font = mySkin.GetStyle("text_small").font;
	}

	public virtual void Main()
	{
	}
}
