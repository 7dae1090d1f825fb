// Stand-in for the AdMob ad plugin for Android: there is no ad network here, so each call prints one
// line and no interstitial ever loads.
using System;

public enum AdMobAndroidAd { SMART_BANNER }

public enum AdMobAdPlacement { BottomCenter }

public static class AdMobAndroid
{
	public static void createBanner(string adUnitId, AdMobAndroidAd adType, AdMobAdPlacement placement) => Console.WriteLine("admob createBanner " + adType + " " + placement);
	public static void hideBanner(bool shouldHide) => Console.WriteLine("admob hideBanner " + shouldHide);
	public static void requestInterstital(string adUnitId) => Console.WriteLine("admob requestInterstital " + adUnitId);
	public static bool isInterstitalReady() => false;
	public static void displayInterstital() => Console.WriteLine("admob displayInterstital");
}
