/*
 * Simulates a store backend locally for the editor and Android, answering product, refresh,
 * restore and purchase requests from the product table that PurchaseDatabase loads. The
 * fakeNetworkErrors flag makes availability and status checks report nothing available, and makes
 * refreshes report failure. Restores come from PlayerPrefs keys named after non-consumable product
 * ids. Purchases run as the coroutine that PurchaseProduct in the base class starts: after a
 * one-second wait, any id found in the database succeeds.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

[AddComponentMenu("Purchase System/Dummy Purchase System")]

public class DummyPurchaseSystem : PurchaseSystemBase
{
	/// <summary>
	/// When set, IsProductAvailable returns false, GetProductStatus returns Unavailable and
	/// RefreshProducts reports failure; purchases still succeed.
	/// </summary>
	public bool fakeNetworkErrors;

	public override bool isSupported
	{
		get
		{
			// On any other platform, the base class's Start destroys the component before it can
			// register.
			return Application.isEditor || (Application.platform == RuntimePlatform.Android);
		}
	}

	public override void Initialise ()
	{
		DebugUtils.Log("Dummy purchase system initialised");
	}
	
	public override bool IsProductAvailable(string id)
	{
        return fakeNetworkErrors ? false : base.IsProductAvailable(id);
    }
	
	public override void RefreshProducts(Action<bool> responseDelegate)
	{
        StartCoroutine(RefreshProductsRoutine(responseDelegate));
	}

    /// <summary>
    /// Waits two seconds of scaled game time, then passes true unless fakeNetworkErrors is set.
    /// </summary>
    IEnumerator RefreshProductsRoutine(Action<bool> responseDelegate)
    {
        yield return new WaitForSeconds(2.0f);

        responseDelegate(!fakeNetworkErrors);

        yield break;
    }

    public override ProductStatus GetProductStatus(string id)
	{
        return fakeNetworkErrors ? ProductStatus.Unavailable : base.GetProductStatus(id);
    }

    /// <summary>
    /// Runs synchronously and always reports success, returning every database product that has a
    /// matching PlayerPrefs key; a null callback is skipped.
    /// </summary>
    public override void RestoreTransactions(Action<bool,List<PurchaseDatabase.Product>> response)
    {
        List<PurchaseDatabase.Product> products = new List<PurchaseDatabase.Product>();

        foreach (PurchaseDatabase.Product product in PurchaseDatabase.instance.products.Values)
        {
            if(PlayerPrefs.HasKey("DummyPurchaseSystem-NonConsumable-" + product.id))
            {
                products.Add(product);
            }
        }

        if(response != null)
        {
            response(true, products);
        }

    }
	
	protected override IEnumerator PurchaseProductRoutine(string id, int quantity, Action<string, PurchaseResponse> responseDelegate)
	{
        PurchaseResponse response = PurchaseResponse.Error;

        // An unknown id skips the wait and reports Error at once, before PurchaseProduct has
        // returned.
        if (PurchaseDatabase.instance.products.ContainsKey(id))
		{
            yield return new WaitForSeconds(1.0f);

            PurchaseDatabase.Product productInfo = PurchaseDatabase.instance.products[id];

            // check for restored items
            if (productInfo.type == PurchaseDatabase.Product.Type.NonConsumable && PlayerPrefs.HasKey("DummyPurchaseSystem-NonConsumable-" + productInfo.id))
            {
                responseDelegate(id,PurchaseResponse.Successful);
                yield break;
            }
            
            // set the response do successful
            response = PurchaseResponse.Successful;
        }
        
        responseDelegate(id, response);

        yield break;
    }
}
