// Stand-in for the ad, social and analytics plug-in (services not rebuilt): each call writes one
// log line naming the call and its arguments, and does nothing else. The enums it takes are the
// game's own (PluginManagerEnums.cs), so they come in as Enum.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PluginManager
{
	public static readonly Ads			ads = new Ads();
	public static readonly Social		social = new Social();
	public static readonly Analytics	analytics = new Analytics();

	static void Log(string call, params object[] args) { Debug.Log("PluginManager." + call + "(" + string.Join(", ", args) + ")"); }

	public class Ads
	{
		public void ShowFullscreenAd(Enum network)				{ Log("ads.ShowFullscreenAd", network); }
		public void ShowFullscreenAd(Enum network, string param)	{ Log("ads.ShowFullscreenAd", network, param); }
		public void ShowMoreGames()										{ Log("ads.ShowMoreGames"); }
	}

	public class Social
	{
		public void SubmitScore(Enum board, int score)	{ Log("social.SubmitScore", board, score); }
		public void ShowLeaderboards()							{ Log("social.ShowLeaderboards"); }
	}

	public class Analytics
	{
		public void TrackEvent(Enum e, bool timed)	{ Log("analytics.TrackEvent", e, timed); }
		public void TrackEvent(Enum e, Dictionary<string, string> param, bool timed)
		{
			Log("analytics.TrackEvent", e, "{" + string.Join(", ", param.Select(p => p.Key + ": " + p.Value)) + "}", timed);
		}
	}
}
