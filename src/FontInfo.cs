/*
 * Serializable group of normal, small and second-set fonts with GUI sizing values; its description
 * starts empty rather than null.
 */
using System;
using UnityEngine;

[Serializable]
public class FontInfo
{
	public string description;

	public Font font_normal;

	public Font font_small;

	public Font font_2nd_normal;

	public Font font_2nd_small;

	public int gui_optimal_size_x;

	public int button_overflow;

	public FontInfo()
	{
		description = string.Empty;
	}
}
