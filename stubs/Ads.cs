// stand-ins of the ad SDKs that GameManager calls: no ad is ever ready, and each call is only printed
using System;

public class AdMob
{
	public static void StartAdMob() { Console.WriteLine("AdMob.StartAdMob"); }
}

public class HZInterstitialAd
{
	public static bool isAvailable(string placement) { return false; }
	public static void show(string placement) { Console.WriteLine("HZInterstitialAd.show " + placement); }
}

public class LeadBoltWrapper
{
	public static void LoadInterstitial() { Console.WriteLine("LeadBoltWrapper.LoadInterstitial"); }
}

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation();
	}

	public class CBExternal
	{
		public static bool hasInterstitial(CBLocation location) { return false; }
		public static void showInterstitial(CBLocation location) { Console.WriteLine("CBExternal.showInterstitial"); }
	}
}
