using GoogleMobileAds.Api;

/// <summary>
/// The AdMob banner and interstitial. bannerView stays null until a banner is requested.
/// </summary>
public class AdMob
{
	public BannerView bannerView;
	private InterstitialAd interstitial;

	public void RequestBanner(string adUnitId, AdSize size, AdPosition position)
	{
		bannerView = new BannerView(adUnitId, size, position);
		bannerView.LoadAd(new AdRequest.Builder().Build());
	}

	public void RequestInterstitial(string adUnitId)
	{
		interstitial = new InterstitialAd(adUnitId);
		interstitial.LoadAd(new AdRequest.Builder().Build());
	}

	public void ShowInterstitial()
	{
		if (interstitial != null)
		{
			interstitial.Show();
		}
	}
}
