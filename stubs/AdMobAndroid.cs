// Stand-in for the AdMob Android ad plugin, an ad service that is not rebuilt here: it only
// writes one line saying what it was asked.
using System;

public static class AdMobAndroid
{
	public static void hideBanner(bool shouldHide) { Console.WriteLine("AdMobAndroid: hideBanner(" + shouldHide + ")"); }
	public static void requestInterstital(string adUnitId) { Console.WriteLine("AdMobAndroid: requestInterstital(" + adUnitId + ")"); }
}
