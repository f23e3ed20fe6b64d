/*
 * Rewarded video ads through Unity Ads, offered only without the remove-ads or all-in purchase. A
 * finished video adds hint points and tells the hints window.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public static class Ads {
	const string REWARDED_VIDEO = "rewardedVideo";

	public static bool AdAvailable() {
		return !Model.haveRemoveAds && !Model.haveAllIn && Advertisement.IsReady(REWARDED_VIDEO);
	}

	public static void ShowRewardedVideoAd() {
		Advertisement.Show(REWARDED_VIDEO, new ShowOptions { resultCallback = VideoResult });
	}

	static void VideoResult(ShowResult result) {
		// Skipped or failed views give nothing; only a Finished result pays out.
		if (result != ShowResult.Finished) return;
		Hints.hintsPoints += Config.hintPointsPerRewardedVideo;
		HintsWindow.instance.HintRewarded();
	}
}
