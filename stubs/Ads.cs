// A plain stand-in of the ad networks: no ad is fetched or played. A rewarded video that is shown
// stays open until the host ends it with a result; an interstitial only prints that it was shown.
using System;

namespace UnityEngine.Advertisements {

	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		static ShowOptions shown;

		public static void Show (string placementId, ShowOptions options)
		{
			Console.WriteLine ("Video " + placementId + " shown");
			shown = options;
		}

		// The host ends the video being shown.
		public static void End (ShowResult result)
		{
			ShowOptions options = shown;
			shown = null;
			options.resultCallback (result);
		}
	}
}

namespace GoogleMobileAds.Api {

	public class InterstitialAd {
		string adUnitId;

		public InterstitialAd (string adUnitId) { this.adUnitId = adUnitId; }

		public void Show () { Console.WriteLine ("Interstitial " + adUnitId + " shown"); }
	}
}
