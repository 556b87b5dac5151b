using System;

/// <summary>
/// The game's texts: the banner texts by TextID, and the localisation of the English UI texts.
/// This build carries the English texts only.
/// </summary>
[Serializable]
public class TextsLibrary
{
	[NonSerialized]
	public static string[] s_texts = new string[]
	{
		string.Empty,
		"Checkpoint"
	};

	/// <summary>
	/// The text to show for an English UI text: the English text itself, as no other language's
	/// table ships with the game.
	/// </summary>
	public static string LocalizeText(string _text)
	{
		return _text;
	}
}
