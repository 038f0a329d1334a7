// Stand-in for the Google Play billing plug-in (GoogleIAB, GoogleIABManager). There is no store
// here: billing is supported, the inventory holds no purchases and every purchase fails. Only a
// test's own call to reportPurchase reports one. As on a device, answers come on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GooglePurchase
{
	public string productId;
}

public class GoogleSkuInfo
{
	public string productId;
}

public static class GoogleIAB
{
	public static void init(string publicKey) { UnityPlayer.posted.Add(GoogleIABManager.billingSupported); }

	public static void queryInventory(string[] skus) { UnityPlayer.posted.Add(() => GoogleIABManager.inventory(skus)); }

	public static void purchaseProduct(string sku) { UnityPlayer.posted.Add(() => GoogleIABManager.purchaseFailed(sku)); }
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static readonly List<GooglePurchase> owned = new List<GooglePurchase>();

	internal static void billingSupported() { billingSupportedEvent?.Invoke(); }

	internal static void inventory(string[] skus)
	{
		queryInventorySucceededEvent?.Invoke(owned.ToList(), skus.Select(s => new GoogleSkuInfo { productId = s }).ToList());
	}

	internal static void purchaseFailed(string sku) { purchaseFailedEvent?.Invoke("no store here, " + sku + " not bought"); }

	/// <summary>For tests only: the store reports that sku was bought.</summary>
	public static void reportPurchase(string sku)
	{
		GooglePurchase purchase = new GooglePurchase { productId = sku };
		owned.Add(purchase);
		purchaseSucceededEvent?.Invoke(purchase);
	}
}
