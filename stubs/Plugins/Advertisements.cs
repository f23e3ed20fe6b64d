// Stand-in for Unity Ads (namespace UnityEngine.Advertisements), the ad service. No ad network
// can be reached here: no ad is ever ready, and Show answers Failed. Only a test's own call to
// Advertisement.FillNextAd() (the game never calls it) makes one ad ready, which then plays to the end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static bool filled;

		public static bool IsReady(string placementId) => filled;

		public static void Show(string placementId, ShowOptions options)
		{
			ShowResult result = filled ? ShowResult.Finished : ShowResult.Failed;
			filled = false;
			Debug.Log("Advertisement: " + placementId + " " + result);
			options.resultCallback?.Invoke(result);
		}

		// For tests only: the next ad asked for is ready.
		public static void FillNextAd() { filled = true; }

		// For tests only: no ad is ready again.
		public static void ResetAds() { filled = false; }
	}
}
