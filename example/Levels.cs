/*
 * Build picks a builder by level index, and each builder constructs the level's GameObjects, adds
 * their scripts and fills in the scripts' fields. It runs inside UnityPlayer.LoadLevel, which
 * holds back Awake and OnEnable until the builder returns, so every field set here is in place
 * before any script wakes. Objects made with only a name carry nothing else. Child and MeshGroup
 * place objects under a parent, and Hidden makes inactive ones.
 */
using UnityEngine;

/// <summary>
/// Builds each level's objects as its scene would, with the fields that the scene sets. Art is a
/// blank placeholder: a mesh is one triangle, a material a plain one.
/// </summary>
public static class Levels
{
	public static void Build(int level)
	{
		// 0, 1 and 2 are the menu, track and car screens; any other index, 3 or -1 alike, builds
		// the race.
		if (level == 0) MainMenu();
		else if (level == 1) TrackSelection();
		else if (level == 2) CarSelection();
		else Race();
	}

	static void MainMenu()
	{
		GameObject ads = new GameObject("TordeTra");
		TordeTra tordeTra = ads.AddComponent<TordeTra>();
		tordeTra.googleAnalytics = ads.AddComponent<GoogleAnalyticsV3>();
		tordeTra.gPAnalyticsTrackingCode = "UA-gp-tracking";
		tordeTra.gpAdmobBannerID = "gp-admob-banner";
		tordeTra.gpAdmobInterstitialID = "gp-admob-interstitial";
		tordeTra.gpLeadboltAlertID = "gp-leadbolt-alert";
		tordeTra.gpLeadboltInterstitialID = "gp-leadbolt-interstitial";
		tordeTra.gpLeadboltAudioID = "gp-leadbolt-audio";
		tordeTra.gpHeyzapID = "gp-heyzap";
		tordeTra.gpChartboostID = "gp-chartboost";
		tordeTra.admobBanner = true;
		// Four rotations, of which only the second has skipFirst set. Each starts with Count 0 and
		// isFirst true, from AdSequence's own field values.
		tordeTra.adSequences = new[]
		{
			Rotation(false, AdNetwork.ADMOBINTERSTITIAL, AdNetwork.CHARTBOOST, AdNetwork.EMPTY),
			Rotation(true, AdNetwork.HEYZAP, AdNetwork.LEADBOLTALERT),
			Rotation(false, AdNetwork.LEADBOLTINTERSTITIAL),
			Rotation(false, AdNetwork.LEADBOLTAUDIO, AdNetwork.CHARTBOOST),
		};

		MainMenuScript menu = new GameObject("MainMenu").AddComponent<MainMenuScript>();
		menu.helpScreen = new GameObject("HelpScreen");
		menu.ExitDialog = new GameObject("ExitDialog");
		menu.RateUs = new GameObject("RateUs");
		new GameObject("RestoreBtn");
		new GameObject("NewUpdate");
		// Receives Leadbolt's callbacks from its iOS plug-in.
		new GameObject("LeadboltController").AddComponent<LeadboltController>();
	}

	/// <summary>
	/// The params array itself becomes adSequence, a new array for each call.
	/// </summary>
	static AdSequence Rotation(bool skipFirst, params AdNetwork[] networks)
	{
		return new AdSequence { adSequence = networks, skipFirst = skipFirst };
	}

	static void TrackSelection()
	{
		SelectionScript selection = new GameObject("TrackSelection").AddComponent<SelectionScript>();
		// GetSpriteIdByName maps "track" to 0 and "level_lock" to 1; any other name gives -1.
		selection.collection = new tk2dSpriteCollectionData { spriteNames = new[] { "track", "level_lock" } };
		selection.SceneTypeSelection = new GameObject("WeatherPanel");
		selection.MainObject = new GameObject("TrackPanel");
		selection.MainObject.transform.position = new Vector3(-8, 0, 0);
		selection.lockSprite = new GameObject("ColdWeatherLock");
		new GameObject("ProgressDialog");
		// Six tracks under TrackPanel. localPosition is set after the parent, so it is relative to
		// the panel: Track1 is at local x -5 (world -13) and Track6 at local x 5 (world -3), all
		// at y 1.
		for (int i = 1; i <= 6; i++)
		{
			GameObject track = new GameObject("Track" + i);
			track.transform.parent = selection.MainObject.transform;
			track.transform.localPosition = new Vector3(i * 2 - 7, 1, 0);
		}
	}

	static void CarSelection()
	{
		CarSelectionScript cars = new GameObject("CarSelection").AddComponent<CarSelectionScript>();
		cars.progressDialog = Hidden("ProgressDialog");
		cars.lockSprite = Hidden("PoliceCarLock");
	}

	static GameObject Hidden(string name)
	{
		GameObject o = new GameObject(name);
		// GameObject.Find, FindObjectOfType and Send skip inactive objects, so these two are
		// reached only through the fields set in CarSelection.
		o.SetActive(false);
		return o;
	}

	static void Race()
	{
		GameObject car = new GameObject("Player") { tag = "Player" };
		// A 2 by 1 by 4 box centred on the car: with the car at the origin it spans x -1 to 1 and
		// z -2 to 2.
		car.AddComponent<Collider>().size = new Vector3(2, 1, 4);
		// The wheels sit at x ±0.8 and z ±1.2 relative to the car, so moving Player moves them
		// too.
		Child(car, "WheelFL", new Vector3(-0.8f, 0, 1.2f));
		Child(car, "WheelFR", new Vector3(0.8f, 0, 1.2f));
		Child(car, "WheelRL", new Vector3(-0.8f, 0, -1.2f));
		Child(car, "WheelRR", new Vector3(0.8f, 0, -1.2f));
		Child(car, "BlobShadow", Vector3.zero).AddComponent<BlobShadowController>();
		// The name is read from GameManager when the level is built: currentLevel 3 gives
		// "Car3(Clone)", placed at (50, 0, 50).
		new GameObject("Car" + GameManager.Instance.currentLevel + "(Clone)").transform.position = new Vector3(50, 0, 50);
		new GameObject("healthBar");
		new GameObject("Arrow").AddComponent<ArrowHead>();

		GameObject walker = new GameObject("Pedestrian");
		walker.AddComponent<Animation>();
		walker.AddComponent<AudioSource>();
		walker.AddComponent<CapsuleCollider>();
		walker.AddComponent<AnimationOnTrigger>();
		MovePopulation walk = walker.AddComponent<MovePopulation>();
		walk.destPoint = new GameObject("PedestrianDest");
		walk.destPoint.transform.position = new Vector3(10, 0, 0);
		walk.time = 2;

		GameObject zone = new GameObject("ParkingZone");
		zone.transform.position = new Vector3(0, 0, 30);
		// Centred at z 30, this box spans z 27 to 33 and x -2 to 2.
		zone.AddComponent<Collider>().size = new Vector3(4, 2, 6);
		zone.AddComponent<Testing>();
		zone.AddComponent<TargetOnTrigger>();

		Material brick = new Material { name = "brick" };
		// Three parts, Buildings0 to Buildings2, at world x 5, 6 and 7; the first two share the
		// one brick Material instance.
		MeshGroup("Buildings", brick, brick, new Material { name = "glass" });
		new GameObject("Car_1");
		new GameObject("Car_2");
		new GameObject("Car_3");
		new GameObject("Main_Camera");
		new GameObject("longCamera");
		new GameObject("SceneCheck").AddComponent<NewBehaviourScript>();
		new GameObject("RaceAds").AddComponent<FinalSceneAds>();
	}

	/// <summary>
	/// The parent is set before localPosition so the offset is in the parent's space. In the other
	/// order the offset would be stored as a world position, and the parent setter would then keep
	/// that world position.
	/// </summary>
	static GameObject Child(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.localPosition = localPosition;
		return child;
	}

	/// <summary>A CombineChildren group at x 2, with one child triangle a material, the i-th at world x 5 + i.</summary>
	public static GameObject MeshGroup(string name, params Material[] materials)
	{
		GameObject group = new GameObject(name);
		group.transform.position = new Vector3(2, 0, 0);
		for (int i = 0; i < materials.Length; i++)
		{
			GameObject part = new GameObject(name + i);
			part.transform.parent = group.transform;
			// This is set as a world position after parenting, so the local x is 3 + i against the
			// group at x 2: part 0 has local x 3.
			part.transform.position = new Vector3(5 + i, 0, 0);
			// One triangle on (0,0,0), (0,1,0) and (1,1,1), as a single sub-mesh of indices 0, 1,
			// 2.
			part.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.up, Vector3.one }, subMeshes = new[] { new[] { 0, 1, 2 } } };
			part.AddComponent<MeshRenderer>().material = materials[i];
		}
		// This is added after the parts exist because, outside a level load, AddComponent wakes
		// the script at once, and its Awake and OnEnable then already see every child.
		group.AddComponent<CombineChildren>();
		return group;
	}
}
