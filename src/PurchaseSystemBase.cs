/*
 * Base component for store backends. Start removes the component unless its platform is supported
 * and no other system is registered, then registers it through PurchaseSystem. The default product
 * queries read PurchaseDatabase.instance.products directly, so the database must already be
 * loaded. Purchases run as coroutines on this component: PurchaseProduct starts them, and each
 * subclass supplies PurchaseProductRoutine.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Collections;
using System;

public abstract class PurchaseSystemBase : MonoBehaviour
{
	public abstract bool isSupported
	{
		get;
	}
	
	public string errorMessage { get; protected set; }

	void Start()
	{
        errorMessage = "Unknown error";

        // can you use this purchase system on this platform?
        if (isSupported == false || (PurchaseSystem.instance != null && PurchaseSystem.instance != this))
		{
            // Destroy(this) removes only this component, not its GameObject.
            Destroy(this);
            return;
        }

        DebugUtils.Log("Registering purchase system: " + GetType().Name);
        PurchaseSystem.RegisterSystem(this);
    }
	
	public abstract void Initialise();
	
	public virtual ProductStatus GetProductStatus(string id)
	{
		if(PurchaseDatabase.instance.products.ContainsKey(id))
		{
			return ProductStatus.Available;
        }

        return ProductStatus.Unavailable;
    }

	public virtual bool IsProductAvailable(string id)
	{
		return PurchaseDatabase.instance.products.ContainsKey(id);
    }

	public virtual string GetProductDescription(string id)
	{
		if(PurchaseDatabase.instance.products.ContainsKey(id))
			return PurchaseDatabase.instance.products[id].description;
		
		return null;
	}
	
	public virtual string GetProductFormattedPrice(string id)
	{
		if(PurchaseDatabase.instance.products.ContainsKey(id))
			return "$" + PurchaseDatabase.instance.products[id].price;
		
		return null;
	}
	
	public virtual string GetProductPrice(string id)
	{
		if(PurchaseDatabase.instance.products.ContainsKey(id))
			return PurchaseDatabase.instance.products[id].price;
		
		return null;
	}

    /// <summary>
    /// The number in a store's formatted price: "$0.99" gives "0.99".
    /// </summary>
    protected static string BarePrice(string formattedPrice)
    {
        // Takes the first run that begins with a digit and continues with digits, dots or commas,
        // so "1,99 kr" gives "1,99" and text with no digit gives an empty string.
        return System.Text.RegularExpressions.Regex.Match(formattedPrice, @"\d[\d.,]*").Value;
    }

    public virtual void RefreshProducts(Action<bool> responseDelegate)
    {
        // By default it reports success at once, before returning.
        responseDelegate(true);
    }

    protected abstract IEnumerator PurchaseProductRoutine(string id, int quantity, Action<string,PurchaseResponse> responseDelegate);
    public abstract void RestoreTransactions(Action<bool,List<PurchaseDatabase.Product>> response);

    public Coroutine PurchaseProduct(string id, int quantity, Action<string,PurchaseResponse> responseDelegate)
    {
        // The routine runs on this MonoBehaviour, so disabling or destroying it stops any
        // purchases still in progress.
        return StartCoroutine(PurchaseProductRoutine(id, quantity, responseDelegate));
    }
}
