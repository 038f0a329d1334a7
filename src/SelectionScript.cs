/*
 * Runs a track-selection screen in two panels: a weather choice, then a track list where tracks
 * above the saved "trackcounter" (default 1, raised by Testing.Update) carry a lock sprite and
 * cannot be started. Weather 2 needs the "cs_unlock_cold_weather" product; otherwise picking a
 * weather moves SceneTypeSelection to x -8 and MainObject to the origin, and SceneBack moves them
 * back. The chosen weather and track go to GameManager.Instance, and the weather decides which
 * scene loads. Billing events, attached in OnEnable and detached in OnDisable, restore or grant
 * the cold-weather flag that Update uses to hide its lock.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectionScript : MonoBehaviour {

	/// <summary>
	/// Found by name in Start while still active and hidden there; SelectTrack shows it again
	/// through this kept reference, since GameObject.Find no longer sees inactive objects.
	/// </summary>
	private GameObject progressDialog;
	public tk2dSpriteCollectionData collection;

	public GameObject SceneTypeSelection;
	public GameObject MainObject;
	public GameObject lockSprite;

	private bool isLockHidden;

	// Use this for initialization
	void Start () {
	progressDialog = GameObject.Find("ProgressDialog");
	progressDialog.SetActive(false);
		// Tracks 1 to 6 are fixed: with trackcounter at 3, tracks 4, 5 and 6 each get a lock.
		// Active objects named Track1 to Track6 must exist.
		for(int i = 1;i <= 6;i++)
		{
			if(i > PlayerPrefs.GetInt("trackcounter",1) )
			{
				GameObject levelLock = new GameObject("level_lock");
				tk2dSprite sprite = levelLock.AddComponent<tk2dSprite>();
				sprite.Collection = collection;
				sprite.transform.parent = GameObject.Find("Track"+i).transform;
				sprite.SetSprite(sprite.Collection.GetSpriteIdByName("level_lock"));
				sprite.transform.localScale = new Vector3(1f,1f,0f);
				// The lock sits 0.4 right and 0.4 down from the track's world position with z
				// forced to 0, and sorting order 10 draws it above lower-ordered sprites.
				sprite.transform.position = new Vector3(GameObject.Find("Track"+i).transform.position.x + 0.4f,GameObject.Find("Track"+i).transform.position.y - 0.4f,0f);
				sprite.SortingOrder = 10;


			}
		}

		if(!PlayerPrefsX.GetBool("cs_unlock_remove_ads") && !GameManager.Instance.IsFirstTime)
		{
			TordeTra.Instance.ShowSequence(1);
		}
		TordeTra.Instance.LogScreen("Track Selection Screen");

	
}
	
	public void SelectWeather(int weather)
	{
		// Stored before the ownership check, so an unpurchased 2 stays recorded even though the
		// panels do not switch.
		GameManager.Instance.selectedWeather = weather;
		Debug.Log("Selected Weather "+GameManager.Instance.selectedWeather);
		if(GameManager.Instance.selectedWeather == 2)
		{
			if(PlayerPrefsX.GetBool("cs_unlock_cold_weather"))
			{
				SceneTypeSelection.transform.position = new Vector3(-8,0,0);
				MainObject.transform.position = new Vector3(0,0,0);
			}else{
				Debug.Log("Else part !");
				// Only starts the purchase, and the screen stays on the weather panel; the player
				// picks weather 2 again once the flag is set.
				GoogleIAB.purchaseProduct("cs_unlock_cold_weather");
				TordeTra.Instance.LogEvent("ButtonClick", "TrackSelection", "Cold Track purchase", 0);
			}
		}else{
			SceneTypeSelection.transform.position = new Vector3(-8,0,0);
			MainObject.transform.position = new Vector3(0,0,0);
		}
	}
	public void SelectTrack(int trackNum)
	{
			Debug.Log( "Selected Track =" + trackNum );
			// Locked tracks are silently ignored; this is the same trackcounter comparison Start
			// uses to place locks, so the sprites and this check agree.
			if (trackNum <= PlayerPrefs.GetInt ("trackcounter", 1)) {
				progressDialog.SetActive(true);
				GameManager.Instance.currentLevel = trackNum;
				// Weather 1 loads scene index 3, and every other weather value loads index 4.
				if (GameManager.Instance.selectedWeather == 1) {
						Application.LoadLevel (3);
				} else {
						Application.LoadLevel (4);
				}
		}
	}

	void Update()
	{
		// Covers both billing handlers and a flag set on an earlier run; isLockHidden stops the
		// repeated SetActive calls.
		if(PlayerPrefsX.GetBool("cs_unlock_cold_weather") && !isLockHidden){
			lockSprite.SetActive(false);
			isLockHidden = true;
		}
	}
	
	public void BackButton()
	{
		Application.LoadLevel(0);
	}
	
	public void SceneBack()
	{
		SceneTypeSelection.transform.position = new Vector3(0,0,0);
		MainObject.transform.position = new Vector3(-8,0,0);
	}

	public void NextButton()
	{
		Application.LoadLevel(2);
	}

	public void unlock_cold_track()
	{
		// Guarded so the inventory results that arrive after each enable act only on the first
		// unlock.
		if(!PlayerPrefsX.GetBool("cs_unlock_cold_weather"))
		{
			PlayerPrefsX.SetBool("cs_unlock_cold_weather",true);
			lockSprite.SetActive(false);
		}
	}
	void OnEnable()
	{
		Debug.Log("OnEnable called..!");
		GoogleIAB.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
		GoogleIAB.queryInventory( AppConstants.productList );

		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
		
	}
	
	void OnDisable()
	{
		Debug.Log("OnDisable called..!");
		
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}
	
	//
	// Event handlers to help with debugging
	//
	
	void billingSupportedEvent()
	{
		Debug.Log( "**** billingSupportedEvent******" );
	}

	
	void billingNotSupportedEvent( string error )
	{
		Debug.Log( "**** billingNotSupportedEvent**** " + error );
	}

	
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Debug.Log( string.Format( "**** queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count ) );
		
		for(int i =0; i < purchases.Count; i++)
		{
			// Logs every owned product ID, not only the cold-weather one.
			Debug.Log("purchase name-->"+purchases[i].productId);
			if(purchases[i].productId.Equals("cs_unlock_cold_weather"))
			{
				unlock_cold_track();
			}
		}
	}

	
	void queryInventoryFailedEvent( string error )
	{
		Debug.Log( "**** queryInventoryFailedEvent: " + error );
	}
	
	
	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
		Debug.Log( "**** purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature );
	}

	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log("Purchase Product"+purchase.productId);
		if(purchase.productId.Equals("cs_unlock_cold_weather"))
		{
			unlock_cold_track();
		}
	}

	
	void purchaseFailedEvent( string error )
	{
		Debug.Log( "**** purchaseFailedEvent: " + error );
	}

	
	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "**** consumePurchaseSucceededEvent: " + purchase );
	}

	
	void consumePurchaseFailedEvent( string error )
	{
		Debug.Log( "**** consumePurchaseFailedEvent: " + error );
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus)
		{
			Debug.Log("Game is exit from Selection  scene****************************************************************");
			// Logged only when pausing, not on resume.
			TordeTra.Instance.LogEvent("ExitGame", "Selection Track Scene", "Game is Exit", 0);
		}
	}
}
