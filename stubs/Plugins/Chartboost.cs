// Stand-in for the Chartboost ad plug-in: keeps what it was given; no ad arrives, so events fire
// only through the Raise methods (for tests).
using System;
using System.Collections.Generic;

public static class Chartboost {
	public static string[] appIds;
	public static bool initFlag;
	public static List<string> shownLocations = new List<string>();

	public static event Action<string> didFailToCacheInterstitialEvent;
	public static event Action<string> didCacheInterstitialEvent;

	public static void init(string appId1, string appSignature1, string appId2, string appSignature2, bool flag) {
		appIds = new string[] { appId1, appSignature1, appId2, appSignature2 };
		initFlag = flag;
	}

	public static void showInterstitial(string location) {
		shownLocations.Add(location);
	}

	public static void RaiseInterstitialFailed(string location) {
		didFailToCacheInterstitialEvent?.Invoke(location);
	}
}
