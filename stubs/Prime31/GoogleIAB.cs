// Stand-in for Prime31's Google In-App Billing plugin (GoogleIAB, GoogleIABManager, GooglePurchase,
// GoogleSkuInfo). Billing is supported; product queries are answered from StoreCatalog; every
// purchase is answered unpaid (purchaseFailedEvent) unless a test sets GoogleIAB.testPurchasesSucceed.
// Answers arrive on the next frame, like the plugin's.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GoogleIAB
{
	// Test-only: makes purchases succeed. Nothing outside the tests sets it.
	public static bool testPurchasesSucceed;

	// The purchases on record with the account, kept in memory only (for the life of the process; a test may clear it).
	public static List<GooglePurchase> owned = new List<GooglePurchase>();

	public static void init(string publicKey)
	{
		StandInMessenger.Post(() => GoogleIABManager.billingSupported());
	}

	public static void queryInventory(string[] skus)
	{
		List<GoogleSkuInfo> skuInfo = new List<GoogleSkuInfo>();
		foreach (string sku in skus)
		{
			StoreCatalog.Item item = StoreCatalog.Get(sku);
			if (item != null)
				skuInfo.Add(new GoogleSkuInfo { productId = item.productId, price = item.price, description = item.description });
		}
		List<GooglePurchase> purchases = new List<GooglePurchase>(owned);
		StandInMessenger.Post(() => GoogleIABManager.queryInventorySucceeded(purchases, skuInfo));
	}

	public static void purchaseProduct(string sku)
	{
		bool paid = testPurchasesSucceed;
		Debug.Log("GoogleIAB: purchase " + sku + (paid ? " paid (test)" : " not paid"));
		if (paid)
		{
			GooglePurchase purchase = new GooglePurchase { productId = sku, purchaseState = GooglePurchase.GooglePurchaseState.Purchased };
			owned.Add(purchase);
			StandInMessenger.Post(() => GoogleIABManager.purchaseSucceeded(purchase));
		}
		else
			StandInMessenger.Post(() => GoogleIABManager.purchaseFailed("Purchase cancelled: no payment was made"));
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase purchase = owned.Find(p => p.productId == sku);
		if (purchase != null)
		{
			owned.Remove(purchase);
			StandInMessenger.Post(() => GoogleIABManager.consumePurchaseSucceeded(purchase));
		}
		else
			StandInMessenger.Post(() => GoogleIABManager.consumePurchaseFailed("Item not owned: " + sku));
	}
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void billingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
	internal static void queryInventorySucceeded(List<GooglePurchase> p, List<GoogleSkuInfo> s) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(p, s); }
	internal static void purchaseSucceeded(GooglePurchase p) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(p); }
	internal static void purchaseFailed(string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }
	internal static void consumePurchaseSucceeded(GooglePurchase p) { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(p); }
	internal static void consumePurchaseFailed(string error) { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error); }
}

public class GooglePurchase
{
	public enum GooglePurchaseState { Purchased }

	public string productId;
	public GooglePurchaseState purchaseState;
}

public class GoogleSkuInfo
{
	public string productId;
	public string price;
	public string description;
}
