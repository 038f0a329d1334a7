using System.Linq;
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
	[Fact]
	public void RotationStepsWithSkipFirstAndWrapsAroundUntilAdsAreBoughtOff()
	{
		TordeTra ads = TordeTra.Instance;
		Printed();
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

		PlayerPrefsX.SetBool("cs_unlock_remove_ads", true);
		ads.ShowSequence(0);
		ads.ShowBanner();
		Assert.Equal("", Printed());
	}
}
