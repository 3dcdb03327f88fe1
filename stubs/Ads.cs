// Stand-in for the ad plug-ins (Google Mobile Ads: GoogleMobileAd, GoogleMobileAdBanner,
// GADBannerSize, GADInAppResolution; iAd: iAdBanner, iAdBannerController; namespaces
// GoogleMobileAds, GoogleMobileAds.Api): not the real SDKs; no ad is ever loaded or shown. Each call
// prints one line "[Ads] <call>". The game only subscribes to the ad events, which never fire;
// nothing here grants a purchase.
using System;
using UnityEngine;

namespace GoogleMobileAds { static class Namespace { } }
namespace GoogleMobileAds.Api { static class Namespace { } }

public enum GADBannerSize { BANNER, SMART_BANNER }
public enum GADInAppResolution { RESOLUTION_SUCCESS }

public class GoogleMobileAdBanner
{
	public int id;
}

public static class GoogleMobileAd
{
	// No ad ever loads, opens or asks for a purchase, so these events never fire.
	public static event Action OnInterstitialLoaded { add { } remove { } }
	public static event Action OnInterstitialOpened { add { } remove { } }
	public static event Action<string> OnAdInAppRequest { add { } remove { } }
	static int lastBannerId;

	public static void Init() { Console.WriteLine("[Ads] GoogleMobileAd.Init"); }
	public static void SetInterstisialsUnitID(string android, string ios, string wp8) { Console.WriteLine("[Ads] SetInterstisialsUnitID " + android); }
	public static void StartInterstitialAd() { Console.WriteLine("[Ads] StartInterstitialAd"); }
	public static void LoadInterstitialAd() { Console.WriteLine("[Ads] LoadInterstitialAd"); }
	public static void ShowInterstitialAd() { Console.WriteLine("[Ads] ShowInterstitialAd"); }
	public static void RecordInAppResolution(GADInAppResolution r) { Console.WriteLine("[Ads] RecordInAppResolution " + r); }

	public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		GoogleMobileAdBanner b = new GoogleMobileAdBanner { id = ++lastBannerId };
		Console.WriteLine("[Ads] CreateAdBanner " + b.id + " " + anchor + " " + size);
		return b;
	}

	public static void DestroyBanner(int id) { Console.WriteLine("[Ads] DestroyBanner " + id); }
}

public class iAdBanner
{
}

// The game only unsubscribes from these; no iAd event ever comes.
public static class iAdBannerController
{
	public static event Action InterstitialAdDidLoadAction { add { } remove { } }
	public static event Action InterstitialAdDidFinishAction { add { } remove { } }
}
