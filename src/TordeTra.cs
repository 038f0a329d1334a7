/*
 * Central ad and analytics hub kept alive across scenes as a single instance. Inspector fields
 * hold per-store IDs; initialize, run once from Awake, Start or the Instance getter, copies the
 * Google Play set into private fields, configures Google Analytics, requests the AdMob banner if
 * enabled and starts each network that appears in any ad sequence. Callers then use ShowSequence
 * to show the next network in a numbered rotation, and every show path first checks the remove-ads
 * preference through isAdDisable.
 */
using UnityEngine;
using ChartboostSDK;
using GoogleMobileAds.Api;
using GoogleMobileAds.iOS;

/// <summary>
/// Inspector choice of AdMob banner size; initializeAdmobBanner maps each value to the AdSize of
/// the same name.
/// </summary>
public enum BannerSize
{
	SmartBanner, Banner, IABBanner, Leaderboard, MediumRectangle
};

public class TordeTra : MonoBehaviour
{
	/// <summary>
	/// The one live instance; set by Awake, Start or the Instance getter, and compared in Awake to
	/// destroy later duplicates.
	/// </summary>
	private static TordeTra _instance;
	public GoogleAnalyticsV3 googleAnalytics;

	//Global
	[Tooltip("Support Email Address")]
	public string supportEmail;

	[Tooltip("Google Play: More Fun URL")]
	public string gpMoreFunURL;
	[Tooltip("Google Play: Rate Us URL")]
	public string gpRateUsURL;
	
	[Tooltip("Apple Store: More Fun URL")]
	public string aSMoreFunURL;
	[Tooltip("Apple Store: Rate Us URL")]
	public string aSRateUsURL;

	[Tooltip("Google Play: Admob Banner ID")]
	public string gpAdmobBannerID;
	[Tooltip("Google Play: Admob Interstitial ID")]
	public string gpAdmobInterstitialID;
	[Tooltip("Google Play: Leadbolt Alert ID")]
	public string gpLeadboltAlertID;
	[Tooltip("Google Play: Leadbolt Interstitial ID")]
	public string gpLeadboltInterstitialID;
	[Tooltip("Google Play: Leadbolt Audio ID")]
	public string gpLeadboltAudioID;
	[Tooltip("Google Play: Heyzap ID")]
	public string gpHeyzapID;
	[Tooltip("Google Play: Chartboost ID")]
	public string gpChartboostID;
	[Tooltip("Google Play: Chartboost Signature")]
	public string gpChartboostSignature;
	
	[Tooltip("Apple IOS: Admob Banner ID")]
	public string aSAdmobBannerID;
	[Tooltip("Apple IOS: Admob Interstitial ID")]
	public string aSAdmobInterstitialID;
	[Tooltip("Apple IOS: Leadbolt Alert ID")]
	public string aSLeadboltAlertID;
	[Tooltip("Apple IOS: Leadbolt Interstitial ID")]
	public string aSLeadboltInterstitialID;
	[Tooltip("Apple IOS: Leadbolt Audio ID")]
	public string aSLeadboltAudioID;
	[Tooltip("Apple IOS: Heyzap ID")]
	public string aSHeyzapID;
	[Tooltip("Apple IOS: Chartboost ID")]
	public string aSChartboostID;
	[Tooltip("Apple IOS: Chartboost Signature")]
	public string aSChartboostSignature;	

	[Tooltip("Google Play: Analyitcs tracking code.")]
	public string gPAnalyticsTrackingCode;

	[Tooltip("Apple Store: Analyitcs tracking code.")]
	public string aSAnalyticsTrackingCode;

	[Tooltip("The application name. This value should be modified in the Unity Player Settings.")]
	public string productName;

	[Tooltip("The application identifier. Example value: com.company.app.")]
	public string bundleIdentifier;

	[Tooltip("The application version. Example value: 1.2")]
	public string bundleVersion;

	/// <summary>
	/// Numbered ad rotations; ShowSequence takes an index into this array, and initialize walks
	/// every entry to start the networks they name. Must be assigned, since initialize iterates it
	/// without a null check.
	/// </summary>
	public AdSequence[] adSequences;

	/// <summary>
	/// Resolved URLs and IDs filled by initialize from the Google Play fields; the ad methods read
	/// only these copies.
	/// </summary>
	private string moreFunURL;
	private string rateUsURL;

	private string admobBannerID;
	private string admobInterstitialID;
	private string leadboltAlertID;
	private string leadboltInterstitialID;
	private string leadboltAudioID;
	private string heyzapID;
	private string chartboostID;
	private string chartboostSignature;

	/// <summary>
	/// Once-only guards so each network is requested or started a single time even though several
	/// sequences may name it.
	/// </summary>
	private bool initAdmobBanner = false;
	private bool initAdmobInterstitial = false;
	private bool initHeyzap = false;

	/// <summary>
	/// Read by initializeAdmobBanner; admobBanner decides whether initialize requests a banner at
	/// all.
	/// </summary>
	public BannerSize admobBannerSize = BannerSize.SmartBanner;
	public bool admobBanner;
	public AdPosition admobBannerPosition;

	private AdMob adMob = new AdMob();

	/// <summary>
	/// Set at the end of initialize so its many callers do the setup only once.
	/// </summary>
	private bool initialized = false;

	// Use this for initialization
	public void Start ()
	{
		// Start reassigns the instance and calls initialize again; the initialized flag makes that
		// second call do nothing after Awake has run it.
		_instance = this;
		initialize ();

		DontDestroyOnLoad(gameObject);
	}


	void Awake()
	{
		// The first instance claims the singleton and survives scene loads; any later copy
		// destroys its own GameObject.
		if(_instance == null)
		{
			_instance = this;
			initialize();
			
			DontDestroyOnLoad(this);
		}
		else if(this != _instance)
		{
			Destroy(gameObject);
		}
	}

    public static TordeTra Instance
    {
        get
        {
            // Falls back to searching the scene when no instance has registered yet, and returns
            // null when none exists.
            if (_instance == null)
            {
                _instance = (TordeTra)FindObjectOfType(typeof(TordeTra));
                
                if (_instance && _instance.gameObject)
                {
                    DontDestroyOnLoad(_instance.gameObject);
                }
            }
            
            // Calling initialize on every access is cheap after the first, because of the
            // initialized guard; it also covers an instance found here before its own Awake ran.
            if (_instance != null)
			{
				_instance.initialize();
            }
            
            return _instance;
        }
    }

	public void LogScreen(string title)
	{
		// Analytics calls are dropped silently when no GoogleAnalyticsV3 is assigned.
		if (googleAnalytics)
		{
			googleAnalytics.LogScreen(title);
		}
	}

	public void LogEvent(string category, string label, string action, long value)
	{
		if (googleAnalytics)
		{
			googleAnalytics.LogEvent(category, label, action, value);
		}
	}
	
	public string MoreFunURL()
	{
		return moreFunURL;
	}
	
	public string SupportEmail()
	{
		return supportEmail;
	}
	
	public string RateUsURL()
	{
		return rateUsURL;
	}
	
	private void initialize()
	{
		if (!initialized)
		{
			// Requires googleAnalytics to be assigned, since it is written without a null check
			// before anything else.
			googleAnalytics.androidTrackingCode = gPAnalyticsTrackingCode;
			googleAnalytics.IOSTrackingCode = aSAnalyticsTrackingCode;
			googleAnalytics.otherTrackingCode = gPAnalyticsTrackingCode;
			googleAnalytics.productName = productName;
			googleAnalytics.bundleVersion = bundleVersion;
			googleAnalytics.bundleIdentifier = bundleIdentifier;

			// Only the Google Play values are copied, on every platform; the Apple Store URL and
			// ad network fields are not read in this class.
			moreFunURL = gpMoreFunURL;
			rateUsURL = gpRateUsURL;
			
			admobBannerID = gpAdmobBannerID; 
			admobInterstitialID = gpAdmobInterstitialID;
			leadboltAlertID = gpLeadboltAlertID;
			leadboltInterstitialID = gpLeadboltInterstitialID;
			leadboltAudioID = gpLeadboltAudioID;
			heyzapID = gpHeyzapID;
			chartboostID = gpChartboostID; 
			chartboostSignature = gpChartboostSignature;
			
			// The banner request must follow the ID copy above, since initializeAdmobBanner reads
			// admobBannerID.
			if (admobBanner)
			{
				initializeAdmobBanner();
			}
			// Starts each network named anywhere in any sequence; duplicates are harmless because
			// every initializer is guarded. Leadbolt entries need no setup here, as their show
			// methods set the section ID each time.
			foreach (AdSequence sequence in adSequences)
			{
				foreach (AdNetwork type in sequence.adSequence)
				{
					switch (type)
					{
					case AdNetwork.EMPTY:
						break;
					case AdNetwork.ADMOBINTERSTITIAL:
						initializeAdmobInterstitial();
						break;
					case AdNetwork.CHARTBOOST:
						initializeChartboost();
						break;
					case AdNetwork.LEADBOLTALERT:
						break;
					case AdNetwork.LEADBOLTINTERSTITIAL:
						break;
					case AdNetwork.LEADBOLTAUDIO:
						break;
					case AdNetwork.HEYZAP:
						initializeHeyzap();
						break;
					}
				}
			}
			initialized = true;
		}
	}


	/// <summary>
	/// Shows the next network in sequence sequenceId and advances its position cyclically. With
	/// skipFirst set, the very first call only clears isFirst and shows nothing, without advancing
	/// Count.
	/// </summary>
	public void ShowSequence (int sequenceId)
	{
		// Indices above the last sequence are ignored; e.g. with 4 sequences, ids 0 to 3 are
		// accepted.
		if ((adSequences.Length - 1) >= sequenceId)
		{
			AdSequence sequence = adSequences [sequenceId];
			// Reads the entry at the current Count before it advances, so Count must already lie
			// within 0 to Length-1.
			AdNetwork type = sequence.adSequence [sequence.Count];
			if (!sequence.skipFirst || !sequence.isFirst)
			{
				// Wraps around the rotation; e.g. with 3 entries and Count 2, the entry at 2 is
				// shown and Count becomes 0.
				sequence.Count = (sequence.Count + 1) % sequence.adSequence.Length;
				
				switch (type)
				{
					case AdNetwork.EMPTY:
						break;
					case AdNetwork.ADMOBINTERSTITIAL:
						ShowAdmobInterstitial ();
						break;
					case AdNetwork.CHARTBOOST:
						ShowChartboostInterstitial ();
						break;
					case AdNetwork.LEADBOLTALERT:
						ShowLeadBoltAlert ();
						break;
					case AdNetwork.LEADBOLTAUDIO:
						ShowLeadBoltAudio ();
						break;
					case AdNetwork.LEADBOLTINTERSTITIAL:
						ShowLeadBoltInterstitial ();
						break;
					case AdNetwork.HEYZAP:
						ShowHeyzapIntersitial ();
						break;
				}
			}
			// Cleared on every in-range call, so a skipped first call happens only once per
			// sequence.
			sequence.isFirst = false;
		}
	}
	
	// Admob Initializer + Helper Functions
	void initializeAdmobBanner() 
	{
		// When ads are disabled the flag stays false, so a later call can still make the request.
		if (!initAdmobBanner && !isAdDisable())
		{
			switch(admobBannerSize)
			{
			case BannerSize.Banner:
				adMob.RequestBanner(admobBannerID, GoogleMobileAds.Api.AdSize.Banner, admobBannerPosition);
				break;
			case BannerSize.IABBanner:
				adMob.RequestBanner(admobBannerID, GoogleMobileAds.Api.AdSize.IABBanner, admobBannerPosition);
				break;
			case BannerSize.Leaderboard:
				adMob.RequestBanner(admobBannerID, GoogleMobileAds.Api.AdSize.Leaderboard, admobBannerPosition);
				break;
			case BannerSize.MediumRectangle:
				adMob.RequestBanner(admobBannerID, GoogleMobileAds.Api.AdSize.MediumRectangle, admobBannerPosition);
				break;
			case BannerSize.SmartBanner:
				adMob.RequestBanner(admobBannerID, GoogleMobileAds.Api.AdSize.SmartBanner, admobBannerPosition);
				break;
			}
			initAdmobBanner = true;
		}
	}	
	
	void initializeAdmobInterstitial()
	{
		// Unlike the banner, this request ignores the remove-ads setting; only the show path
		// checks it.
		if (!initAdmobInterstitial)
		{
			adMob.RequestInterstitial(admobInterstitialID); 
			initAdmobInterstitial = true;
		}
	}

	private void ShowAdmobInterstitial() 
	{
		if (!isAdDisable())
		{
			// Ensures an interstitial has been requested before asking AdMob to show one.
			initializeAdmobInterstitial();
			adMob.ShowInterstitial();
		}
	}
	
	// Chartboost Initializer + Helper Functions
	void initializeChartboost() 
	{
		// Guarded by the SDK's own initialized flag instead of a field here, and caches a
		// default-location interstitial right after init so the first show can use it.
		if (!CBExternal.initialized)
		{
			CBExternal.init(chartboostID, chartboostSignature);
			CBExternal.cacheInterstitial(CBLocation.Default);
			Debug.Log("Chartboost initialized. key: " + chartboostID);
		}
	}
	
	private void ShowChartboostInterstitial() 
	{
		if (!isAdDisable())
		{
			initializeChartboost();
			CBExternal.showInterstitial(CBLocation.Default);
			Debug.Log("Chartboost show interstitial called.");
		}
	}
	
	// Heyzap Initializer + Helper Functions
	void initializeHeyzap() 
	{
		// Heyzap is started only while ads are enabled; the flag stays false otherwise so a later
		// show can start it.
		if (!initHeyzap && !isAdDisable())
		{
			HeyzapAds.start(heyzapID, HeyzapAds.FLAG_NO_OPTIONS);
			initHeyzap = true;
		}
	}
	
	private void ShowHeyzapIntersitial() 
	{
		if (!isAdDisable())
		{
			initializeHeyzap();
			HZInterstitialAd.show("default");	
		}
	}
	
	// Leadbolt Initializer + Helper Functions	
	private void ShowLeadBoltAlert() 
	{
		// Leadbolt is configured on every show: the section ID is set, then loadAd is called.
		// Alert and interstitial differ only in the ID they pass.
		if (!isAdDisable())
		{
			AdController.initAdWithSectionId(leadboltAlertID, AdController.TYPE_DISPLAY);
			AdController.loadAd();
		}
	}
	
	private void ShowLeadBoltInterstitial() 
	{
		if (!isAdDisable())
		{
			AdController.initAdWithSectionId(leadboltInterstitialID, AdController.TYPE_DISPLAY);
			AdController.loadAd();
		}
	}
	
	private void ShowLeadBoltAudio() 
	{
		if (!isAdDisable())
		{
			// Audio uses its own section ID with TYPE_AUDIO and the audio load call.
			AdController.initAdWithSectionId(leadboltAudioID, AdController.TYPE_AUDIO);
			AdController.loadAudioAd();
		}
	}

	//Admob Banner
	public void HideBanner()
	{
		// Hiding is allowed even when ads are removed, so a banner shown before a purchase can
		// still be hidden.
		if(adMob != null && adMob.bannerView != null)
		{
			adMob.bannerView.Hide();
		}
	}
	public void ShowBanner()
	{
		// Needs an existing bannerView, so this never makes the first banner request; that comes
		// from initialize when admobBanner is set.
		if(adMob != null && adMob.bannerView != null && !isAdDisable())
		{
			initializeAdmobBanner();
			adMob.bannerView.Show();
		}
	}

	/// <summary>
	/// Read at call time, so a purchase takes effect on the next ad or banner show.
	/// </summary>
	public bool isAdDisable() {
		return PlayerPrefsX.GetBool ("cs_unlock_remove_ads");
	}
}
