/*
 * Drives the main menu: it counts visits to pop a rate prompt every seventh time, opens the help,
 * exit and rate dialogs, and sells the "cs_unlock_remove_ads" product. The private
 * isMainMenuEnable flag works as a modal lock; opening a dialog clears it, the menu buttons check
 * it before acting, and the close handlers set it back. Billing events are attached in OnEnable
 * and detached in OnDisable. An owned or newly bought remove-ads product goes through remove_ads,
 * which hides the banner and stores the flag that the other screens check before their
 * TordeTra.Instance calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainMenuScript : MonoBehaviour {
	
	public GameObject helpScreen;
	public GameObject ExitDialog;
	/// <summary>
	/// False while a dialog covers the menu; RaceBtnUp, HelpBtnUp and RemoveAdsUp do nothing until
	/// it is true again.
	/// </summary>
	bool isMainMenuEnable;
	public GameObject RateUs;
	// Use this for initialization
	void Start () {
		helpScreen.SetActive(false);
		isMainMenuEnable = true;
		ExitDialog.SetActive(false);
		RateUs.SetActive(false);
		
		// The counter rises on every Start, and the prompt opens when the new value is a multiple
		// of 7: a stored 6 becomes 7 and the prompt shows, a stored 7 becomes 8 and it stays
		// hidden, and a first visit goes from 0 to 1 without it.
		int ratingdialog = PlayerPrefs.GetInt("rating_dialog",0);
		PlayerPrefs.SetInt("rating_dialog", ratingdialog +1);
		
		if(PlayerPrefs.GetInt("rating_dialog",0) % 7 == 0){
			RateUs.SetActive(true);
			isMainMenuEnable = false;
		}
		if(!PlayerPrefsX.GetBool("cs_unlock_remove_ads") && !GameManager.Instance.IsFirstTime)
		{
			TordeTra.Instance.ShowSequence(0);
			TordeTra.Instance.ShowBanner();
		}

		// Needs an active object named RestoreBtn in the scene, because GameObject.Find skips
		// inactive objects.
		GameObject.Find("RestoreBtn").SetActive(false);
		TordeTra.Instance.LogScreen("MainMenuScreen");
		
	}
	
	void Update()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			// The Android back button arrives as KeyCode.Escape; this opens the exit dialog
			// without checking isMainMenuEnable.
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				TordeTra.Instance.ShowSequence(1);
				ExitDialog.SetActive(true);
				isMainMenuEnable = false;
			}
		} 
	}

	//Button Event call
	public void RaceBtnUp()
	{
		if(isMainMenuEnable)
		{
			// Cleared first so taps during the scene switch are ignored; LoadLevel takes effect at
			// the end of the frame, so the LogEvent after it still runs.
			isMainMenuEnable = false;	
			Application.LoadLevel(1);
			TordeTra.Instance.LogEvent("ButtonClick", "MainMenuScreen", "PlayButton", 0);
		}
	}
	
	//Button Event call
	public void HelpBtnUp()
	{
		if(isMainMenuEnable)
		{
			isMainMenuEnable = false;
			helpScreen.SetActive(true);
			TordeTra.Instance.LogEvent("ButtonClick", "MainMenuScreen", "Helpscreen", 0);
		}
	}
	
	//Hiding help screen
	public void HideHelpScreen()
	{
		isMainMenuEnable = true;
		helpScreen.SetActive(false);
	}
	
	//Yes button done this option on exit dialog
	public void YesButtonUp()
	{
		Application.Quit();
	}
	
	//No button done this option on exit dialog
	public void NoButtonUp()
	{
		ExitDialog.SetActive(false);
		isMainMenuEnable = true;
	}
	
	//Hide Update screen
	public void HideUpdateScreen()
	{
		// Slides the active object named NewUpdate to local (-8,0,0) with animateDialog's
		// half-second bounce.
		animateDialog(GameObject.Find("NewUpdate"), new Vector3(-8, 0, 0));
		isMainMenuEnable = true;
	}
	
	public void SendEmail()
	{
		isMainMenuEnable = true;	
		RateUs.SetActive(false);
		string email = "support@studio.example";
		string subject =  MyEscapeURL("Feeback");
		string body=  MyEscapeURL("");
		Application.OpenURL("mailto:"+email+"?subject="+subject+"&body="+body);
	}
	string MyEscapeURL (string url)
	{
		return WWW.EscapeURL(url).Replace("+","%20");
	}
	public void RateUsBtn()
	{
		isMainMenuEnable = true;		
		RateUs.SetActive(false);
		PlayerPrefs.SetString("RatingDate", System.DateTime.Now.ToString());
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.police.car.simulator"); 
		TordeTra.Instance.LogEvent("ButtonClick", "MainMenuScreen", "RateUs", 0);
	}


	void OnEnable()
	{
		Debug.Log("OnEnable called..!");
		GoogleIAB.init("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
		GoogleIAB.queryInventory( AppConstants.productList );
		// Listen to all the billing events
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
			// remove_ads does nothing once the flag is set, so the inventory query repeated on
			// each enable hides the banner only the first time.
			if(purchases[i].productId.Equals("cs_unlock_remove_ads"))
			{
				Debug.Log("Product Name--"+purchases[i].productId);
				remove_ads();
				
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
		
		if(purchase.productId.Equals("cs_unlock_remove_ads"))
		{
			Debug.Log("Item"+purchase.productId+" Purchsed.");
			
			remove_ads();
			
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

	public void RemoveAdsUp()
	{
		// Purchase is offered only while no dialog is open; the result comes back later through
		// purchaseSucceededEvent.
		if(isMainMenuEnable)
		{
			GoogleIAB.purchaseProduct("cs_unlock_remove_ads");
			TordeTra.Instance.LogEvent("ButtonClick", "MainMenuScreen", "Remove Ads", 0);
		}
	}
	public void remove_ads()
	{
		if(!PlayerPrefsX.GetBool("cs_unlock_remove_ads"))
		{
			TordeTra.Instance.HideBanner();
			PlayerPrefsX.SetBool("cs_unlock_remove_ads", true);
		}
	}
	
	private void animateDialog(GameObject gameObj, Vector3 points)
	{
		// "islocal" treats the target as a position relative to the parent; the move lasts 0.5
		// seconds and bounces at the end.
		iTween.MoveTo(gameObj, iTween.Hash("position",points,"islocal",true,"easeType",iTween.EaseType.easeOutBounce,"time",0.5f));
	}

	public void RestoreBtnUp()
	{
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus)
		{
			Debug.Log("Game is exit from MainMenu  scene****************************************************************");
			TordeTra.Instance.LogEvent("ExitGame", "MainMenuScene", "Game is Exit", 0);
		}
	}
	/// <summary>
	/// Closes the rate prompt and restores the menu without opening any link, unlike SendEmail and
	/// RateUsBtn.
	/// </summary>
	void Nobtn()
	{
		isMainMenuEnable = true;
		RateUs.SetActive(false);
	}
}
