// Stand-in for the Java class com.meltedor.samsungiap.SamsungiapActivity (Samsung In-App Purchase).
// It answers by SendMessage to the GameObject "IAPSamsungManager" on the next frame: product
// information from StoreCatalog as "item0", "item1", ... (each a JSON string with itemId, itemName,
// itemDesc, itemPrice); every purchase unpaid unless a test sets testPurchasesSucceed.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SamsungiapActivityStandIn
{
	// Test-only: makes purchases succeed.
	public static bool testPurchasesSucceed;

	private static SamsungiapActivityStandIn _instance;
	private List<string> _owned = new List<string>();

	public static SamsungiapActivityStandIn instance()
	{
		if (_instance == null)
			_instance = new SamsungiapActivityStandIn();
		return _instance;
	}

	public void initIAP(string groupId, int developerMode, bool verbose)
	{
	}

	public void showProgressDialog(bool show)
	{
	}

	public void requestProductInformation(int maxTransactions)
	{
		Answer("retrieveItemInfoSuccess", ItemsJson(StoreCatalog.Items.ConvertAll(i => i.productId)));
	}

	public void requestPurchasedItems(int maxTransactions)
	{
		Answer("retrievePurchasedItemInfoSuccess", ItemsJson(_owned));
	}

	public void purchaseProduct(string productId)
	{
		bool paid = testPurchasesSucceed && StoreCatalog.Get(productId) != null;
		Debug.Log("Samsung IAP: purchase " + productId + (paid ? " paid (test)" : " not paid"));
		if (paid)
		{
			_owned.Add(productId);
			Answer("purchasedItemSuccess", productId);
		}
		else
			Answer("purchasedItemFailure", "Purchase cancelled: no payment was made");
	}

	private static void Answer(string method, string arg)
	{
		StandInMessenger.Send("IAPSamsungManager", method, arg);
	}

	private static string ItemsJson(List<string> productIds)
	{
		Hashtable items = new Hashtable();
		for (int i = 0; i < productIds.Count; i++)
		{
			StoreCatalog.Item item = StoreCatalog.Get(productIds[i]);
			Hashtable fields = new Hashtable();
			fields["itemId"] = item.productId;
			fields["itemName"] = item.title;
			fields["itemDesc"] = item.description;
			fields["itemPrice"] = item.price;
			items["item" + i] = MiniJSON.jsonEncode(fields);
		}
		return MiniJSON.jsonEncode(items);
	}
}
