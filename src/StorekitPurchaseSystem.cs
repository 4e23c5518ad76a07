/*
 * Purchase system for the iOS player platform that reads product text from PurchaseDatabase.
 * Availability checks answer false or Unavailable for every id, purchases answer with an error,
 * and restoring reports failure. Description and price lookups use the database entry for the id,
 * and return an empty string when the id is absent or maps to null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Purchase System/Storekit")]
public class StorekitPurchaseSystem : PurchaseSystemBase
{
	public override bool isSupported
	{
		get
		{
			return Application.platform == RuntimePlatform.IPhonePlayer;
		}
	}

	////

	const string metadataTag = "Storekit";
	
	/////
	
	bool _awaitingPurchaseResponse;
	PurchaseResponse _lastPurchaseResponse;
	Action<bool, List<PurchaseDatabase.Product>> _restoreTransactionsDelegate;

	////

	public override void Initialise()
	{
	}

	bool IsProductCached(string id)
	{
		if (PlayerPrefs.HasKey("StoreKit_CachedValue_FormattedPrice_" + id)) return true;
		
		return false;
	}

	public override bool IsProductAvailable(string id)
	{
		return false;
	}

	public override ProductStatus GetProductStatus(string id)
	{
		return ProductStatus.Unavailable;
	}
	
	public override string GetProductDescription(string id)
	{
		PurchaseDatabase.Product product = null;
		if (PurchaseDatabase.instance.products.ContainsKey(id))
		{
			product = PurchaseDatabase.instance.products[id];
		}

		if (product != null)
		{
			return product.description;
		}
		else
		{
			return string.Empty;
		}
	}
	
	public override string GetProductPrice(string id)
	{	
		PurchaseDatabase.Product product = null;
		if (PurchaseDatabase.instance.products.ContainsKey(id))
		{
			product = PurchaseDatabase.instance.products[id];
		}

		if (product != null)
		{
			return product.price;
		}
		else
		{
			return string.Empty;
		}
	}

	public override string GetProductFormattedPrice(string id)
	{
		PurchaseDatabase.Product product = null;
		if (PurchaseDatabase.instance.products.ContainsKey(id))
		{
			product = PurchaseDatabase.instance.products[id];
		}

		if (product != null)
		{
			// The price text gets a dollar sign prefixed as is; for example, price "0.99" becomes
			// "$0.99".
			return "$" + product.price;
		}
		else
		{
			return string.Empty;
		}
	}
	
	////
	
	protected override IEnumerator PurchaseProductRoutine(string id, int quantity, Action<string, PurchaseResponse> responseDelegate)
	{
		// errorMessage is set before the callback runs, so the responder can read it. yield break
		// then ends the coroutine without waiting a frame.
		errorMessage = "Product unavailable";
		responseDelegate(id, PurchaseResponse.Error);
		yield break;
	}

	public override void RestoreTransactions(Action<bool, List<PurchaseDatabase.Product>> response)
	{
		// A null callback is skipped; otherwise it receives false with a null product list, not an
		// empty one.
		if (response != null) response(false, null);
	}
	
}
