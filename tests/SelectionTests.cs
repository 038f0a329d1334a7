/*
 * Drives the track, weather and car selection levels through taps and purchase reports, checking
 * which tracks and cars are locked, where the panels slide and which level loads. Locked reads a
 * track's lock sprite from its children, and Send without Tap lets a test see the progress dialog
 * before the frame that loads the race.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SelectionTests : GameTest
{
	/// <summary>
	/// A track counts as locked when any child of it shows the level_lock sprite.
	/// </summary>
	static bool Locked(string track) => UnityPlayer.objects.Any(o => o.transform.parent == Find(track).transform
		&& o.GetComponent<tk2dSprite>().spriteName == "level_lock");

	[Fact]
	public void OpenTracksLoadTheirRaceAndLockedOnesDoNothing()
	{
		Tap("RaceBtnUp");
		Assert.False(Locked("Track1"));
		Assert.True(Locked("Track2") && Locked("Track6"));
		Assert.Contains("screen: Track Selection Screen", Printed());

		// Weather 1 moves the track panel to the origin and the weather panel to x = -8, and
		// SceneBack moves the track panel back out.
		Tap("SelectWeather", 1);
		Near(Vector3.zero, Find("TrackPanel").transform.position);
		Near(new Vector3(-8, 0, 0), Find("WeatherPanel").transform.position);
		Tap("SceneBack");
		Near(new Vector3(-8, 0, 0), Find("TrackPanel").transform.position);
		// Locked track 2 loads nothing, leaving level 1.
		Tap("SelectTrack", 2);
		Assert.Equal(1, UnityPlayer.loadedLevel);

		// Send without a frame shows the progress dialog first; the next frame sets currentLevel
		// and loads level 3.
		UnityPlayer.Send("SelectTrack", 1);
		Assert.True(Active("ProgressDialog"));
		Frames(1);
		Assert.Equal(1, GameManager.Instance.currentLevel);
		Assert.Equal(3, UnityPlayer.loadedLevel);
	}

	[Fact]
	public void SelectionButtonsLoadTheirLevels()
	{
		Load(1);
		// Next goes from 1 to 2, and Back goes from 2 to 1 and then from 1 to 0.
		Tap("NextButton");
		Assert.Equal(2, UnityPlayer.loadedLevel);
		Tap("BackButton");
		Assert.Equal(1, UnityPlayer.loadedLevel);
		Tap("BackButton");
		Assert.Equal(0, UnityPlayer.loadedLevel);
	}

	[Fact]
	public void ColdWeatherStaysLockedUnpaidAndOpensOnceBought()
	{
		Load(1);
		Printed();
		// Unpaid cold weather asks for a purchase that fails, so the lock stays and the track
		// panel stays at x = -8.
		Tap("SelectWeather", 2);
		string asked = Printed();
		Assert.Contains("Cold Track purchase", asked);
		Assert.Contains("purchaseFailedEvent: no store here, cs_unlock_cold_weather", asked);
		Assert.True(Active("ColdWeatherLock"));
		Near(new Vector3(-8, 0, 0), Find("TrackPanel").transform.position);

		// Once bought, weather 2 opens and track 1 loads level 4.
		GoogleIABManager.reportPurchase("cs_unlock_cold_weather");
		Assert.True(PlayerPrefsX.GetBool("cs_unlock_cold_weather"));
		Assert.False(Active("ColdWeatherLock"));
		Tap("SelectWeather", 2);
		Near(Vector3.zero, Find("TrackPanel").transform.position);
		Tap("SelectTrack", 1);
		Assert.Equal(4, UnityPlayer.loadedLevel);
	}

	[Fact]
	public void CarSelectionAsksForThePoliceCarAndRacesTheFirstCar()
	{
		Load(2);
		Assert.True(Active("PoliceCarLock"));
		Assert.Contains("screen: Car Selection Screen", Printed());
		// The unpaid police car asks for a purchase that fails, staying on level 2.
		Tap("CarSelect", 2);
		string asked = Printed();
		Assert.Contains("Police Car Purchase", asked);
		Assert.Contains("purchaseFailedEvent", asked);
		Assert.Equal(2, UnityPlayer.loadedLevel);

		UnityPlayer.Send("CarSelect", 1);
		Assert.True(Active("ProgressDialog"));
		Frames(1);
		Assert.Equal(1, GameManager.Instance.playerselected);
		Assert.Equal(3, UnityPlayer.loadedLevel);
	}

	[Fact]
	public void BoughtPoliceCarLosesItsLockAndRaces()
	{
		Load(2);
		Tap("CarSelect", 2);
		Assert.True(Active("PoliceCarLock"));
		GoogleIABManager.reportPurchase("cs_unlock_police_car");
		// Unlike the cold-weather lock, this lock goes only after a frame.
		Frames(1);
		Assert.False(Active("PoliceCarLock"));
		Tap("CarSelect", 2);
		Assert.Equal(2, GameManager.Instance.playerselected);
		Assert.Equal(3, UnityPlayer.loadedLevel);
	}

	[Fact]
	public void PoliceCarInTheInventoryUnlocksTheCar()
	{
		Load(2);
		Assert.True(Active("PoliceCarLock"));
		Load(1);
		// Reported on level 1, the purchase is not saved until level 2 loads and runs a frame,
		// which then stores the flag and removes the lock.
		GoogleIABManager.reportPurchase("cs_unlock_police_car");
		Assert.False(PlayerPrefsX.GetBool("cs_unlock_police_car"));
		Load(2);
		Frames(1);
		Assert.True(PlayerPrefsX.GetBool("cs_unlock_police_car"));
		Assert.False(Active("PoliceCarLock"));
	}
}
