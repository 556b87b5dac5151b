// Stand-in for the Prime31 Etcetera plugin (device prompts): a review request is recorded, not shown.
using System.Collections.Generic;

public static class EtceteraBinding
{
	public static readonly List<string> calls = new List<string>();

	public static void askForReview(string title, string message, string iTunesUrl)
	{
		calls.Add("askForReview " + title);
	}
}
