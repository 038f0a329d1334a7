/*
 * Loads the race levels, moves the player's car and other objects by hand, advances frames and
 * checks the results. The tests cover race-start ads, the arrow, the blob shadow, the walking
 * pedestrian, trigger entries, winning and track unlocking, mesh merging and the active-car check.
 * Trigger tests call UnityPlayer.Enter with a collider and the object it enters, and read the
 * printed lines.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests : GameTest
{
	/// <summary>
	/// The player's collider, used as the car that enters triggers.
	/// </summary>
	static Collider Car => Find("Player").collider;

	[Fact]
	public void RaceStartClearsTheFirstTimeFlagAndShowsItsRotationUnlessAdsAreBoughtOff()
	{
		Load(3);
		Assert.False(GameManager.Instance.IsFirstTime);
		Assert.Contains("Leadbolt load audio ad gp-leadbolt-audio", Printed());
		// Starting a race counts one selection-scene ad.
		Assert.Equal(1, GameManager.Instance.SelSceneAdsCounter);

		PlayerPrefsX.SetBool("cs_unlock_remove_ads", true);
		// With ads bought off, level 4 shows no Chartboost ad and the counter stays at 1.
		Load(4);
		Assert.DoesNotContain("Chartboost show", Printed());
		Assert.Equal(1, GameManager.Instance.SelSceneAdsCounter);
	}

	[Fact]
	public void ArrowPointsAtTheLevelsCarAfterOneSecond()
	{
		// currentLevel 2 picks the second car, whose clone must exist in the race.
		GameManager.Instance.currentLevel = 2;
		Load(3);
		// After 5 frames the arrow has not turned; after 11 it faces 45 degrees about y.
		Frames(5);
		Near(Vector3.zero, Find("Arrow").transform.eulerAngles);
		Frames(6);
		Near(new Vector3(0, 45, 0), Find("Arrow").transform.eulerAngles);
		Assert.NotNull(GameObject.Find("Car2(Clone)"));
	}

	[Fact]
	public void BlobShadowStaysAboveTheCarFacingDownWithItsHeading()
	{
		Load(3);
		Transform car = Find("Player").transform;
		car.position = new Vector3(3, 0, 4);
		// Euler(0, 90, 0) turns the car's forward from +z to +x.
		car.rotation = Quaternion.Euler(0, 90, 0);
		Frames(1);
		Transform shadow = Find("BlobShadow").transform;
		// The shadow keeps the car's x and z, sits at height 8.246965, faces straight down, and
		// its up axis follows the car's heading along +x.
		Near(new Vector3(3, 8.246965f, 4), shadow.position);
		Near(new Vector3(0, -1, 0), shadow.forward);
		Near(new Vector3(1, 0, 0), shadow.rotation * Vector3.up);
	}

	[Fact]
	public void PedestrianWalksToItsPointTurnsAndWalksBack()
	{
		Load(3);
		// After 22 frames the walker is near x = 10 and faces 180 degrees; 20 more bring it back
		// near x = 0, facing 0.
		Frames(22);
		Transform walker = Find("Pedestrian").transform;
		Assert.InRange(walker.position.x, 9f, 10f);
		Assert.Equal(180, walker.eulerAngles.y, 1);
		Frames(20);
		Assert.InRange(walker.position.x, 0f, 1f);
		Assert.Equal(0, walker.eulerAngles.y, 1);
	}

	[Fact]
	public void HitPedestrianDiesOnceAndOnlyByThePlayer()
	{
		Load(3);
		Printed();
		// A collider other than the player's hitting the pedestrian prints nothing.
		UnityPlayer.Enter(Find("ParkingZone").collider, Find("Pedestrian"));
		Assert.Equal("", Printed());
		UnityPlayer.Enter(Car, Find("Pedestrian"));
		Assert.Equal("Animation Pedestrian: death (Once)\nSound Pedestrian\n", Printed());
		Assert.False(Find("Pedestrian").GetComponent<CapsuleCollider>().enabled);
		// A second hit prints nothing, after the first disabled the capsule collider.
		UnityPlayer.Enter(Car, Find("Pedestrian"));
		Assert.Equal("", Printed());
	}

	[Fact]
	public void TargetLogsOnlyThePlayersCar()
	{
		Load(3);
		Printed();
		UnityPlayer.Enter(Find("Pedestrian").collider, Find("ParkingZone"));
		Assert.DoesNotContain("Car Collides", Printed());
		UnityPlayer.Enter(Car, Find("ParkingZone"));
		Assert.Contains("Car Collides", Printed());
	}

	[Fact]
	public void ParkingWithTheLeftWheelsInTheZoneWinsAndOpensTheNextTrack()
	{
		Tap("RaceBtnUp");
		Tap("SelectWeather", 1);
		Tap("SelectTrack", 1);
		// At z = 26.5 there is no win; at z = 30 the car wins.
		Find("Player").transform.position = new Vector3(0, 0, 26.5f);
		Frames(1);
		Assert.DoesNotContain("You win !", Printed());
		Find("Player").transform.position = new Vector3(0, 0, 30);
		Frames(1);
		Assert.Contains("You win !", Printed());

		Load(1);
		// Winning track 1 opens track 2, which now loads level 3, while in a fresh run it stays on
		// level 1.
		Tap("SelectTrack", 2);
		Assert.Equal(3, UnityPlayer.loadedLevel);
	}

	[Fact]
	public void WinningAnEarlierTrackClosesNone()
	{
		PlayerPrefs.SetInt("trackcounter", 4);
		GameManager.Instance.currentLevel = 1;
		Load(3);
		Find("Player").transform.position = new Vector3(0, 0, 30);
		Frames(1);
		// With trackcounter already 4, winning track 1 leaves it at 4.
		Assert.Equal(4, PlayerPrefs.GetInt("trackcounter", 0));
	}

	[Fact]
	public void ChildMeshesOfTwoMaterialsMergeIntoAChildPerMaterial()
	{
		Load(3);
		GameObject group = Find("Buildings");
		MeshFilter[] combined = UnityPlayer.objects.Where(o => o.name == "Combined mesh" && o.transform.parent == group.transform)
			.Select(o => o.GetComponent<MeshFilter>()).ToArray();
		// The two materials give two "Combined mesh" children of Buildings.
		Assert.Equal(2, combined.Length);
		Mesh brick = combined.Single(f => f.renderer.sharedMaterials[0].name == "brick").mesh;
		// The brick mesh has 6 vertices, vertex 0 at (3, 0, 0) and vertex 4 at (4, 1, 0), indexed
		// 0 to 5 in order, and its source renderers are disabled.
		Assert.Equal(6, brick.vertices.Length);
		Near(new Vector3(3, 0, 0), brick.vertices[0]);
		Near(new Vector3(4, 1, 0), brick.vertices[4]);
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, brick.subMeshes[0]);
		Assert.False(Find("Buildings0").renderer.enabled || Find("Buildings2").renderer.enabled);
	}

	[Fact]
	public void ChildMeshesOfOneMaterialMergeIntoThisObjectSkippingHiddenAndEmptyOnes()
	{
		Load(3);
		Material wall = new Material();
		GameObject group = Levels.MeshGroup("Walls", wall, wall, wall);
		Find("Walls1").renderer.enabled = false;
		Find("Walls2").GetComponent<MeshFilter>().sharedMesh = null;
		// One frame lets the new group merge its children.
		Frames(1);
		// With Walls1 hidden and Walls2 meshless, the 3 vertices come from the one child left.
		// With one material, the result sits on the group itself, not on a child, and Walls2's
		// renderer stays enabled.
		Assert.Equal(3, group.GetComponent<MeshFilter>().mesh.vertices.Length);
		Assert.Same(wall, group.renderer.sharedMaterials[0]);
		Assert.True(group.renderer.enabled && Find("Walls2").renderer.enabled);
		Assert.DoesNotContain(UnityPlayer.objects, o => o.name == "Combined mesh" && o.transform.parent == group.transform);
	}

	[Fact]
	public void SceneCheckFindsTheActiveCar()
	{
		Load(3);
		// With no car chosen, the scene check reports Car1.
		Assert.Contains("Car1 is active", Printed());
	}
}
