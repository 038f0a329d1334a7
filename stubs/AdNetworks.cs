// Stand-ins for the analytics and ad services: GoogleAnalyticsV3, Chartboost, Google Mobile Ads,
// Heyzap and Leadbolt's Android AdController. None reaches a network: each prints what it is given
// or asked to load, show or hide, with its id.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public string androidTrackingCode, IOSTrackingCode, otherTrackingCode, productName, bundleVersion, bundleIdentifier;

	/// <summary>
	/// This names the Android tracking code whatever the platform, where the real plug-in uses the
	/// code for the platform it runs on.
	/// </summary>
	public void LogScreen(string title) { Debug.Log("Analytics " + androidTrackingCode + " screen: " + title); }

	public void LogEvent(string category, string action, string label, long value)
	{
		Debug.Log("Analytics " + androidTrackingCode + " event: " + category + " / " + action + " / " + label + " / " + value);
	}
}

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation();
		public override string ToString() => "Default";
	}

	public static class CBExternal
	{
		public static bool initialized;

		/// <summary>
		/// appSignature is ignored here; Chartboost's init uses it together with the app id.
		/// </summary>
		public static void init(string appId, string appSignature)
		{
			initialized = true;
			Debug.Log("Chartboost init " + appId);
		}
		public static void cacheInterstitial(CBLocation location) { Debug.Log("Chartboost cache interstitial at " + location); }
		public static void showInterstitial(CBLocation location) { Debug.Log("Chartboost show interstitial at " + location); }
	}
}

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom }

	public class AdSize
	{
		readonly string name;
		AdSize(string name) { this.name = name; }
		public static readonly AdSize Banner = new AdSize("Banner"), IABBanner = new AdSize("IABBanner"), Leaderboard = new AdSize("Leaderboard"),
			MediumRectangle = new AdSize("MediumRectangle"), SmartBanner = new AdSize("SmartBanner");
		public override string ToString() => name;
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class BannerView
	{
		readonly string adUnitId;
		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			this.adUnitId = adUnitId;
			Debug.Log("AdMob banner " + adUnitId + ": " + adSize + " at " + position);
		}
		public void LoadAd(AdRequest request) { Debug.Log("AdMob banner " + adUnitId + ": load"); }
		public void Show() { Debug.Log("AdMob banner " + adUnitId + ": show"); }
		public void Hide() { Debug.Log("AdMob banner " + adUnitId + ": hide"); }
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
		public void LoadAd(AdRequest request) { Debug.Log("AdMob interstitial " + adUnitId + ": load"); }
		public void Show() { Debug.Log("AdMob interstitial " + adUnitId + ": show"); }
	}
}

namespace GoogleMobileAds.iOS
{
	/// <summary>The plug-in's iOS side; nothing of it is called on Android.</summary>
	class IOSClient { }
}

public static class HeyzapAds
{
	public const int FLAG_NO_OPTIONS = 0;
	public static void start(string publisherId, int options) { Debug.Log("Heyzap start " + publisherId); }
}

public static class HZInterstitialAd
{
	public static void show(string tag) { Debug.Log("Heyzap show interstitial " + tag); }
}

/// <summary>Leadbolt's Android bridge.</summary>
public static class AdController
{
	public const int TYPE_DISPLAY = 0, TYPE_AUDIO = 1;
	static string sectionId;

	public static void initAdWithSectionId(string id, int type)
	{
		sectionId = id;
		Debug.Log("Leadbolt init " + id + (type == TYPE_AUDIO ? " (audio)" : ""));
	}
	public static void loadAd() { Debug.Log("Leadbolt load ad " + sectionId); }
	public static void loadAudioAd() { Debug.Log("Leadbolt load audio ad " + sectionId); }
}
