// Stand-in for the ad plug-ins (Google Mobile Ads: GoogleMobileAd, GoogleMobileAdBanner,
// GADBannerSize, GADInAppResolution; iAd: iAdBanner, iAdBannerController; namespaces
// GoogleMobileAds, GoogleMobileAds.Api): not the real SDKs; no ad is ever loaded or shown. Each call
// prints one line "[Ads] <call>". The game's ad events fire only when the host or a test raises them
// (RaiseInterstitialLoaded, RaiseInterstitialOpened, RaiseAdInAppRequest); nothing here grants a
// purchase.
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
	public static event Action OnInterstitialLoaded, OnInterstitialOpened;
	public static event Action<string> OnAdInAppRequest;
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

	// For the host and tests: what the ad network would report.
	public static void RaiseInterstitialLoaded() { if (OnInterstitialLoaded != null) OnInterstitialLoaded(); }
	public static void RaiseInterstitialOpened() { if (OnInterstitialOpened != null) OnInterstitialOpened(); }
	public static void RaiseAdInAppRequest(string productId) { if (OnAdInAppRequest != null) OnAdInAppRequest(productId); }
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
