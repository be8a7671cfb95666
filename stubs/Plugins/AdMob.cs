// Stand-in for the AdMob ad plug-in: keeps what it was given; no ad arrives, so events fire only
// through the Raise methods (for tests).
using System;

public static class AdMob {
	public static string publisherId, interstitialUnitId;
	public static int interstitialRequests, interstitialDisplays;

	public static event Action<string> interstitialFailedToReceiveAdEvent;
	public static event Action interstitialReceivedAdEvent;

	public static void init(string publisherId, string interstitialUnitId) {
		AdMob.publisherId = publisherId;
		AdMob.interstitialUnitId = interstitialUnitId;
	}

	public static void requestInterstital(string publisherId, string interstitialUnitId) {
		init(publisherId, interstitialUnitId);
		interstitialRequests++;
	}

	public static void displayInterstital() {
		interstitialDisplays++;
	}

	public static void RaiseInterstitialReceived() {
		interstitialReceivedAdEvent?.Invoke();
	}

	public static void RaiseInterstitialFailed(string error) {
		interstitialFailedToReceiveAdEvent?.Invoke(error);
	}
}
