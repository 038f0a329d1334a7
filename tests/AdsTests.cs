/*
 * Drives TordeTra, the ad object, through fresh game runs. The tests check which network each
 * ShowSequence call reaches, and that buying off ads silences shows but still lets the banner
 * hide. They also check that the object starts its networks once and survives level loads, that
 * pausing logs an exit event, and that Leadbolt callbacks raise events and stop interstitials
 * after repeated failures. Printed clears what it returns, so a bare Printed() call discards
 * startup lines.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
	[Fact]
	public void RotationStepsWithSkipFirstAndWrapsAroundUntilAdsAreBoughtOff()
	{
		TordeTra ads = TordeTra.Instance;
		// Discards what level 0 printed while starting, so each assert sees only the output of the
		// call before it.
		Printed();
		// The first call prints nothing, the next three alternate Heyzap, Leadbolt and Heyzap, and
		// an argument of 4 prints nothing.
		ads.ShowSequence(1);
		Assert.Equal("", Printed());
		ads.ShowSequence(1);
		Assert.Contains("Heyzap show interstitial", Printed());
		ads.ShowSequence(1);
		Assert.Contains("Leadbolt load ad gp-leadbolt-alert", Printed());
		ads.ShowSequence(1);
		Assert.Contains("Heyzap show interstitial", Printed());
		ads.ShowSequence(4);
		Assert.Equal("", Printed());

		// With the purchase flag set, a show and the banner print nothing, yet HideBanner still
		// prints its hide line.
		PlayerPrefsX.SetBool("cs_unlock_remove_ads", true);
		ads.ShowSequence(0);
		ads.ShowBanner();
		Assert.Equal("", Printed());
		ads.HideBanner();
		Assert.Contains("AdMob banner gp-admob-banner: hide", Printed());
	}

	[Fact]
	public void FirstInstanceInitializesOnceAndIsKeptAcrossLevels()
	{
		string started = Printed();
		Assert.Contains("AdMob banner gp-admob-banner: SmartBanner at Top", started);
		// Assert.Single on the split lines requires each init and load line exactly once, not
		// merely somewhere.
		Assert.Single(started.Split('\n'), l => l == "Chartboost init gp-chartboost");
		Assert.Single(started.Split('\n'), l => l == "AdMob interstitial gp-admob-interstitial: load");
		Assert.Contains("Heyzap start gp-heyzap", started);
		TordeTra first = TordeTra.Instance;
		Assert.Equal("UA-gp-tracking", first.googleAnalytics.androidTrackingCode);

		// A level round trip must neither create a second TordeTra nor print any init line again.
		Load(1);
		Load(0);
		Assert.Same(first, TordeTra.Instance);
		Assert.Single(UnityPlayer.objects, o => o.GetComponent<TordeTra>() != null);
		Assert.DoesNotContain("init", Printed());
	}

	[Fact]
	public void LeavingAScreenLogsExitGame()
	{
		Tap("OnApplicationPause", 1);
		Assert.Contains("event: ExitGame / MainMenuScene / Game is Exit", Printed());
	}

	[Fact]
	public void LeadboltCallbacksRaiseTheirEventsAndFailuresStopInterstitialsAfterThree()
	{
		System.Reflection.FieldInfo stopped = typeof(LeadboltController).GetField("interstitialStopped", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
		int closed = 0, loaded = 0;
		System.Action onClosed = () => closed++, onLoaded = () => loaded++;
		LeadboltController.onAdClosedEvent += onClosed;
		LeadboltController.onAdLoadedEvent += onLoaded;

		LeadboltController.loadAd();
		Tap("onAdLoaded");
		Tap("onAdClosed");
		for (int i = 0; i < 3; i++) Tap("onAdFailed");
		Assert.False((bool)stopped.GetValue(null));
		Tap("onAdFailed");
		Assert.True((bool)stopped.GetValue(null));
		// closed reaches 5 from one onAdClosed plus four onAdFailed taps, so a failure raises the
		// closed event too; loaded stays 1.
		Assert.Equal((5, 1), (closed, loaded));
		// The events are static, so the handlers are removed to keep them from outliving this
		// test.
		LeadboltController.onAdClosedEvent -= onClosed;
		LeadboltController.onAdLoadedEvent -= onLoaded;
	}
}
