/*
 * Runs the main menu from a fresh start and checks its dialogs, ad timing, rating prompt and
 * purchase paths by tapping buttons, pressing keys and reading what was printed. State comes
 * either from loading levels, with level 3 as a race, or from setting GameManager and PlayerPrefsX
 * directly.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void MenuOpensWithDialogsHiddenAndShowsAdsOnlyAfterTheFirstRace()
	{
		Assert.False(Active("HelpScreen") || Active("ExitDialog") || Active("RateUs") || Active("RestoreBtn"));
		string opened = Printed();
		Assert.Contains("screen: MainMenuScreen", opened);
		// ": show" matches any network's show line, so the first opening shows no ad at all.
		Assert.DoesNotContain(": show", opened);

		Load(3);
		Load(0);
		string reopened = Printed();
		Assert.Contains("AdMob interstitial gp-admob-interstitial: show", reopened);
		Assert.Contains("AdMob banner gp-admob-banner: show", reopened);
	}

	[Fact]
	public void EverySeventhOpeningShowsRateUsAndBlocksTheMenuButtons()
	{
		// The constructor's Load(0) is opening 1, this loop makes openings 2 to 6, and the next
		// Load(0) is the seventh, where RateUs appears.
		for (int opening = 2; opening <= 6; opening++) Load(0);
		Assert.False(Active("RateUs"));
		Load(0);
		Assert.True(Active("RateUs"));

		Printed();
		Tap("HelpBtnUp");
		Tap("RemoveAdsUp");
		Tap("RaceBtnUp");
		Assert.False(Active("HelpScreen"));
		Assert.Equal(0, UnityPlayer.loadedLevel);
		Assert.DoesNotContain("ButtonClick", Printed());

		// Nobtn closes RateUs, after which the race button loads level 1.
		Tap("Nobtn");
		Assert.False(Active("RateUs"));
		Tap("RaceBtnUp");
		Assert.Equal(1, UnityPlayer.loadedLevel);
	}

	[Fact]
	public void HelpExitAndUpdateDialogsOpenAndClose()
	{
		Tap("HelpBtnUp");
		Assert.True(Active("HelpScreen"));
		Tap("RaceBtnUp");
		Assert.Equal(0, UnityPlayer.loadedLevel);
		Tap("HideHelpScreen");
		Assert.False(Active("HelpScreen"));

		Printed();
		// Two frames with Escape down open the exit dialog without printing anything.
		UnityPlayer.keys.Add(KeyCode.Escape);
		Frames(2);
		UnityPlayer.ReleaseKeys();
		Assert.True(Active("ExitDialog"));
		Assert.Equal("", Printed());
		// Escape with the dialog already open shows a Heyzap interstitial.
		UnityPlayer.keys.Add(KeyCode.Escape);
		Frames(1);
		UnityPlayer.ReleaseKeys();
		Assert.Contains("Heyzap show interstitial", Printed());
		Tap("NoButtonUp");
		Assert.False(Active("ExitDialog"));
		// On iPhone, Escape no longer opens the exit dialog.
		Application.platform = RuntimePlatform.IPhonePlayer;
		UnityPlayer.keys.Add(KeyCode.Escape);
		Frames(1);
		UnityPlayer.ReleaseKeys();
		Assert.False(Active("ExitDialog"));

		Tap("HideUpdateScreen");
		// Five frames let the update screen slide to x = -8.
		Frames(5);
		Near(new Vector3(-8, 0, 0), Find("NewUpdate").transform.localPosition);
		Tap("YesButtonUp");
		Assert.True(UnityPlayer.quit);

		Printed();
		Tap("RaceBtnUp");
		Assert.Equal(1, UnityPlayer.loadedLevel);
		Assert.Contains("event: ButtonClick / MainMenuScreen / PlayButton", Printed());
	}

	[Fact]
	public void RateUsOpensTheStoreAndFeedbackOpensAMailLink()
	{
		Printed();
		Tap("RateUsBtn");
		string rated = Printed();
		Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=com.example.police.car.simulator", rated);
		Assert.Contains("RateUs / 0", rated);
		Assert.NotEqual("", PlayerPrefs.GetString("RatingDate"));

		Tap("SendEmail");
		Assert.Contains("Open URL: mailto:support@studio.example?subject=Feeback&body=", Printed());
	}

	[Fact]
	public void RemoveAdsFailsUnpaidAndOnceBoughtHidesTheBannerAndEveryAd()
	{
		// Clearing IsFirstTime lets the next menu opening show ads without a race first.
		GameManager.Instance.IsFirstTime = false;
		Tap("RemoveAdsUp");
		Assert.Contains("purchaseFailedEvent", Printed());
		Assert.False(PlayerPrefsX.GetBool("cs_unlock_remove_ads"));
		Load(0);
		Assert.Contains(": show", Printed());

		// A successful purchase hides the banner at once and sets the flag.
		GoogleIABManager.reportPurchase("cs_unlock_remove_ads");
		Assert.Contains("AdMob banner gp-admob-banner: hide", Printed());
		Assert.True(PlayerPrefsX.GetBool("cs_unlock_remove_ads"));
		Load(3);
		Load(0);
		// Escape opens the exit dialog, which shows an ad when ads are on; here nothing shows.
		UnityPlayer.keys.Add(KeyCode.Escape);
		Frames(2);
		TordeTra.Instance.ShowBanner();
		Assert.DoesNotContain(": show", Printed());
	}
}
