/*
 * Runs a car-choice screen where car 1 is open and car 2 is gated behind the
 * "cs_unlock_police_car" in-app product, whose owned state is kept as a PlayerPrefsX bool. While
 * enabled, the component listens to GoogleIABManager events: the inventory query started in
 * OnEnable restores the flag from earlier purchases, and a successful purchase sets it. Update
 * watches that flag, so the lock overlay disappears however the flag was set. Choosing an open car
 * records it on GameManager.Instance and loads scene index 3.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarSelectionScript : MonoBehaviour {
	public GameObject progressDialog;
	public GameObject lockSprite;
	/// <summary>
	/// Set once the lock is hidden, so Update stops calling SetActive on every frame after the
	/// unlock.
	/// </summary>
	private bool isLockHidden;
	// Use this for initialization
	void Start () {
		if(!PlayerPrefsX.GetBool("cs_unlock_police_car")){
			lockSprite.SetActive(true);
		}
		// Skipped once the remove-ads flag is stored, or while GameManager reports a first run.
		if(!PlayerPrefsX.GetBool("cs_unlock_remove_ads") && !GameManager.Instance.IsFirstTime){
			TordeTra.Instance.ShowSequence(2);
		}
		TordeTra.Instance.LogScreen("Car Selection Screen");
	}

	void Update()
	{
		// Polling here covers purchaseSucceededEvent, which only stores the flag and leaves the
		// sprite alone.
		if(PlayerPrefsX.GetBool("cs_unlock_police_car") && !isLockHidden){
			lockSprite.SetActive(false);
			isLockHidden = true;
		}
	}

	public void CarSelect(int carNum)
	{
			Debug.Log( "Selected Car =" + carNum );
			// Any carNum other than 1 or 2 falls through both branches and does nothing.
			if (carNum == 1) {
				loadNextLevel(carNum);
		} else if (carNum == 2) {
			if (!PlayerPrefsX.GetBool ("cs_unlock_police_car")) {
					// Only starts the purchase flow and does not load the car, so after buying the
					// player taps again to pass the now-true flag check.
					GoogleIAB.purchaseProduct ("cs_unlock_police_car");
					TordeTra.Instance.LogEvent("ButtonClick", "CarSelectionScreen", "Police Car Purchase", 0);
			}else{
					loadNextLevel(carNum);
			}
		}
	}
	private void loadNextLevel(int car)
	{
		progressDialog.SetActive(true);
		GameManager.Instance.playerselected = car;
		Destroy(GameObject.Find("MainMenuSound"));
		Application.LoadLevel(3);
	}
	public void BackButton()
	{
		Application.LoadLevel(1);
	}
	void OnEnable()
	{
		Debug.Log("OnEnable called..!");
		// Each enable initialises billing again and queries the products in
		// AppConstants.productList; the answer arrives later through queryInventorySucceededEvent.
		GoogleIAB.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
		GoogleIAB.queryInventory( AppConstants.productList );
		
		// GoogleIABManager's events are static, so each += here is matched by a -= in OnDisable;
		// otherwise the manager would keep calling into this component after it is disabled.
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
		
		// Restores the unlock from purchases the store already reports as owned, even when the
		// local prefs lack the flag, and hides the lock at once instead of waiting for Update.
		for(int i =0; i < purchases.Count; i++)
		{
			if(purchases[i].productId.Equals("cs_unlock_police_car"))
			{
				Debug.Log("Product Name--"+purchases[i].productId);
				PlayerPrefsX.SetBool("cs_unlock_police_car",true);
				lockSprite.SetActive(false);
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
		// Only the police car product is acted on; other product IDs pass through unchanged.
		if(purchase.productId.Equals("cs_unlock_police_car"))
		{
			Debug.Log("Item"+purchase.productId+" Purchsed.");
			PlayerPrefsX.SetBool("cs_unlock_police_car",true);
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
		// Logged only on the pause transition, not on resume.
		if(pauseStatus)
		{
			Debug.Log("Game is exit from Selection  scene****************************************************************");
			TordeTra.Instance.LogEvent("ExitGame", "Selection Car Scene", "Game is Exit", 0);
		}
	}
}
