using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

public static class AdsTest {

	public static void ShowUnityRewardedvideo ()
	{
		Advertisement.Show ("rewardedVideo", new ShowOptions { resultCallback = HandleShowResult });
	}

	// The menu and the game poll "rewardvdo": 1 when the video finished, 2 when it failed or was
	// skipped.
	static void HandleShowResult (ShowResult result)
	{
		PlayerPrefs.SetInt ("rewardvdo", result == ShowResult.Finished ? 1 : 2);
	}

	public static void _ShowAdmobIntertitial ()
	{
		new InterstitialAd ("interstitial").Show ();
	}
}
