// Stand-in for the game's ad service (banner ads of the lite build): no ad network here, so no ad
// is ever shown; the requests are recorded.
using System.Collections.Generic;

public static class AdsUtils
{
	public static readonly List<string> calls = new List<string>();

	public static void InitAds()
	{
		calls.Add("InitAds");
	}

	public static void ShowAds()
	{
		calls.Add("ShowAds");
	}

	public static void HideAds()
	{
		calls.Add("HideAds");
	}

	public static void RequestFreshAd()
	{
		calls.Add("RequestFreshAd");
	}
}
