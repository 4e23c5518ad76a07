/*
 * Connects the Google Play billing plugin (GoogleIAB calls and GoogleIABManager events) to the
 * PurchaseSystemBase interface. Initialise creates the two dictionaries and starts the plugin with
 * the public key. The handlers and getters that read those dictionaries need Initialise to have
 * run first. When the billing-supported event arrives, an inventory query fills _availableProducts
 * and caches prices and descriptions in PlayerPrefs. The getters then answer from live data, then
 * from that cache, then from the base class. Purchases run one at a time through a pending
 * callback, and restores reuse the same inventory query.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GoogleIABPurchaseSystem : PurchaseSystemBase 
{
    /// <summary>
    /// Selects the Google-specific entries both in PurchaseDatabase.GetProductsForPlatform and in
    /// each product's platform metadata.
    /// </summary>
    private const string metadataTag = "Google";
    private Dictionary<string, GooglePurchase> _purchasedProducts;
    /// <summary>
    /// Keyed by the PurchaseDatabase product id, not the Google SKU id; only OnInventorySucceeded
    /// adds entries.
    /// </summary>
    private Dictionary<string, GoogleSkuInfo> _availableProducts;
    /// <summary>
    /// Non-null while a restore is pending; RestoreTransactions ignores new requests until an
    /// inventory result clears it.
    /// </summary>
    private System.Action<bool, List<PurchaseDatabase.Product>> _restoreTransactionsDelegate;
    /// <summary>
    /// Non-null while a purchase is pending; PurchaseProductRoutine waits until it is cleared.
    /// </summary>
    private System.Action<string, PurchaseResponse> _purchaseResponseDelegate;
    /// <summary>
    /// Database id of the pending purchase, reported back by the failure paths.
    /// </summary>
    private string _currentPurchaseId;
    /// <summary>
    /// Set only by the billing-supported event; it gates purchases and the price and description
    /// getters.
    /// </summary>
    private bool _systemSupported;

    [SerializeField]
    private string _publicKey = string.Empty;

    #region Public Properties

    public override bool isSupported
    {
        // Checks only the platform; whether billing actually works is tracked separately in
        // _systemSupported.
        get { return (Application.platform == RuntimePlatform.Android); }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Initialise the system.
    /// </summary>
    public override void Initialise()
    {
        _purchasedProducts = new Dictionary<string, GooglePurchase>();
        _availableProducts = new Dictionary<string, GoogleSkuInfo>();
        GoogleIAB.init(_publicKey);
    }

    #endregion

    #region Private Methods

    private void OnEnable()
    {
        GoogleIABManager.billingSupportedEvent += OnBillingSupported;
        GoogleIABManager.billingNotSupportedEvent += OnBillingNotSupported;
        GoogleIABManager.consumePurchaseSucceededEvent += OnConsumePurchaseSucceeded;
        GoogleIABManager.consumePurchaseFailedEvent += OnConsumePurchaseFailed;
        GoogleIABManager.purchaseFailedEvent += OnPurchaseFailed;
        GoogleIABManager.purchaseSucceededEvent += OnPurchaseSucceeded;
        GoogleIABManager.queryInventoryFailedEvent += OnInventoryFailed;
        GoogleIABManager.queryInventorySucceededEvent += OnInventorySucceeded;
    }

    /// <summary>
    /// Removes exactly the eight handlers added in OnEnable, so a disabled component is no longer
    /// called by the static events; keep both lists matched when adding handlers.
    /// </summary>
    private void OnDisable()
    {
        GoogleIABManager.billingSupportedEvent -= OnBillingSupported;
        GoogleIABManager.billingNotSupportedEvent -= OnBillingNotSupported;
        GoogleIABManager.consumePurchaseSucceededEvent -= OnConsumePurchaseSucceeded;
        GoogleIABManager.consumePurchaseFailedEvent -= OnConsumePurchaseFailed;
        GoogleIABManager.purchaseFailedEvent -= OnPurchaseFailed;
        GoogleIABManager.purchaseSucceededEvent -= OnPurchaseSucceeded;
        GoogleIABManager.queryInventoryFailedEvent -= OnInventoryFailed;
        GoogleIABManager.queryInventorySucceededEvent -= OnInventorySucceeded;
    }

    /// <summary>
    /// The inventory query started here is what makes products available, so nothing can be bought
    /// before this event.
    /// </summary>
    private void OnBillingSupported()
    {
        _systemSupported = true;
        RequestProducts();
    }

    /// <summary>
    /// _systemSupported stays false, so getters fall back to the base class and purchases report
    /// Error.
    /// </summary>
    private void OnBillingNotSupported(string message)
    {
        DebugUtils.LogError(message);
        errorMessage = message;
    }

    private void OnConsumePurchaseSucceeded(GooglePurchase purchase)
    {}

    private void OnConsumePurchaseFailed(string message)
    {
        errorMessage = message;
    }

    private void OnPurchaseSucceeded(GooglePurchase purchase)
    {
        // Maps the Google SKU back to its database product; if no product matches, the Error
        // branch runs instead.
        PurchaseDatabase.Product p = GetProductFromGoogleIdentifier(purchase.productId);

        if(p != null)
        {
            // Must consume consumables so the player doesn't get ripped off
            if(p.type == PurchaseDatabase.Product.Type.Consumable)
            {
                // The consumable is consumed before success is reported; OnInventorySucceeded also
                // consumes any still-owned consumables it finds during a restore.
                GoogleIAB.consumeProduct(purchase.productId);
            }

            if(_purchaseResponseDelegate != null)
            {
                _purchaseResponseDelegate(p.id, PurchaseResponse.Successful);
            }
        }
        else
        {
            if(_purchaseResponseDelegate != null)
            {
                errorMessage = "Purchased an invalid product?";
                _purchaseResponseDelegate(_currentPurchaseId, PurchaseResponse.Error);
            }
        }

        // Cleared in every case so a PurchaseProductRoutine waiting in its loop can go ahead.
        _purchaseResponseDelegate = null;
        _currentPurchaseId = string.Empty;
    }

    private void OnPurchaseFailed(string message)
    {
        errorMessage = message;

        // Pending state is cleared only when a callback was registered; the error message is
        // stored either way.
        if(_purchaseResponseDelegate != null)
        {
            _purchaseResponseDelegate(_currentPurchaseId, PurchaseResponse.Failed);
            _currentPurchaseId = string.Empty;
            _purchaseResponseDelegate = null;
        }
    }

    private void OnInventoryFailed(string message)
    {
        errorMessage = message;
        // Ends a pending restore with false and a null list; _availableProducts is left as it was.
        if(_restoreTransactionsDelegate != null)
        {
            _restoreTransactionsDelegate(false, null);
            _restoreTransactionsDelegate = null;
        }
    }

    private void OnInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skuInfo)
    {
        // SKUs with no matching database product are skipped. For example, a database product with
        // id gems and Google metadata id gems_google is stored under gems.
        foreach(GoogleSkuInfo info in skuInfo)
        {
            PurchaseDatabase.Product p = GetProductFromSkuInfo(info);

            if(p != null)
            {
                _availableProducts[p.id] = info;
                DebugUtils.Log("Product is available: " + p.id);

                // Cached under the database id so the getters can answer later when no live data
                // is available; IsProductCached checks only the formatted-price key.
                PlayerPrefs.SetString("Google_CachedValue_FormattedPrice_" + p.id, info.price);
                PlayerPrefs.SetString("Google_CachedValue_Price_" + p.id, BarePrice(info.price));
                PlayerPrefs.SetString("Google_CachedValue_Description_" + p.id, info.description);
            }
        }

        // The same inventory result serves both the plain refresh and a restore, so the restore
        // steps run only when a callback is pending.
        if(_restoreTransactionsDelegate != null)
        {
            List<PurchaseDatabase.Product> products = new List<PurchaseDatabase.Product>();
            foreach(GooglePurchase purchase in purchases)
            {
                if(purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
                {
                    PurchaseDatabase.Product p = GetProductFromGoogleIdentifier(purchase.productId);

                    if(p != null)
                    {
                        // Only non-consumables are reported as restored; an owned consumable is
                        // consumed instead and left out of the list.
                        if(p.type != PurchaseDatabase.Product.Type.Consumable)
                        {
                            products.Add(p);
                        }
                        else
                        {
                            GoogleIAB.consumeProduct(purchase.productId);
                        }
                    }
                }
            }

            // The list may be empty; the callback is cleared so the next RestoreTransactions call
            // is accepted.
            _restoreTransactionsDelegate(true, products);
            _restoreTransactionsDelegate = null;
        }
    }

    private void RequestProducts()
    {
        Dictionary<string, PurchaseDatabase.Product> products = PurchaseDatabase.instance.GetProductsForPlatform(metadataTag);

        List<string> identifiers = new List<string>();

        // Products with no Google "id" metadata are never queried, so they never become available.
        foreach(PurchaseDatabase.Product p in products.Values)
        {
            Dictionary<string, string> platformMetadata = p.GetPlatformMetadata(metadataTag);
            if(platformMetadata.ContainsKey("id"))
            {
                identifiers.Add(platformMetadata["id"]);
            }
        }

        GoogleIAB.queryInventory(identifiers.ToArray());
    }

    private PurchaseDatabase.Product GetProductFromSkuInfo(GoogleSkuInfo info)
    {
        return GetProductFromGoogleIdentifier(info.productId);
    }

    /// <summary>
    /// Scans every Google product on each call and returns the first whose metadata id matches, or
    /// null when none does.
    /// </summary>
    private PurchaseDatabase.Product GetProductFromGoogleIdentifier(string identifier)
    {
        Dictionary<string, PurchaseDatabase.Product> products = PurchaseDatabase.instance.GetProductsForPlatform(metadataTag);

        foreach(PurchaseDatabase.Product p in products.Values)
        {
            Dictionary<string, string> platformMetadata = p.GetPlatformMetadata(metadataTag);
            if(platformMetadata.ContainsKey("id") && platformMetadata["id"] == identifier)
            {
                return p;
            }
        }

        return null;
    }

    private bool IsProductCached(string id)
    {
        if(PlayerPrefs.HasKey("Google_CachedValue_FormattedPrice_" + id))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Unlike the price and description getters, this does not check _systemSupported.
    /// </summary>
    public override ProductStatus GetProductStatus(string id)
    {
        if(_availableProducts.ContainsKey(id))
        {
            return ProductStatus.Available;
        }
        else if(IsProductCached(id))
        {
            return ProductStatus.UnavailableButCached;
        }

        return ProductStatus.Unavailable;
    }

    public override string GetProductDescription(string id)
    {
        // When billing is unsupported, the cached values are skipped and the base answer is
        // returned.
        if(_systemSupported)
        {
            if(_availableProducts.ContainsKey(id) && _availableProducts[id].description != null)
            {
                return _availableProducts[id].description;
            }
            else if(IsProductCached(id))
            {
                return PlayerPrefs.GetString("Google_CachedValue_Description_" + id);
            }
        }

        return base.GetProductDescription(id);
    }

    public override string GetProductPrice(string id)
    {
        if(_systemSupported)
        {
            // The bare price is derived from the live formatted price each time; the cached bare
            // price is used only without live data.
            if(_availableProducts.ContainsKey(id) && _availableProducts[id].price != null)
            {
                return BarePrice(_availableProducts[id].price);
            }
            else if(IsProductCached(id))
            {
                return PlayerPrefs.GetString("Google_CachedValue_Price_" + id);
            }
        }

        return base.GetProductPrice(id);
    }

    public override string GetProductFormattedPrice(string id)
    {
        if(_systemSupported)
        {
            if(_availableProducts.ContainsKey(id) && _availableProducts[id].price != null)
            {
                return _availableProducts[id].price;
            }
            else if(IsProductCached(id))
            {
                return PlayerPrefs.GetString("Google_CachedValue_FormattedPrice_" + id);
            }
        }

        return base.GetProductFormattedPrice(id);
    }

    public override bool IsProductAvailable(string id)
    {
        return (_systemSupported && _availableProducts.ContainsKey(id));
    }

    /// <summary>
    /// While a restore is pending, a second request is dropped and its callback is never called.
    /// </summary>
    public override void RestoreTransactions(System.Action<bool, List<PurchaseDatabase.Product>> response)
    {
        if(_restoreTransactionsDelegate == null)
        {
            _restoreTransactionsDelegate = response;
            RequestProducts();
        }
    }

    protected override IEnumerator PurchaseProductRoutine(string id, int quantity, System.Action<string, PurchaseResponse> responseDelegate)
    {
        // Polls once per frame until any earlier purchase finishes, so at most one purchase is in
        // flight.
        while(_purchaseResponseDelegate != null)
        {
            yield return null;
        }

        if(_systemSupported && _availableProducts.ContainsKey(id))
        {
            GoogleSkuInfo skuInfo = _availableProducts[id];
            _currentPurchaseId = id;
            _purchaseResponseDelegate = responseDelegate;
            // The purchase uses the Google SKU id stored in the SKU info, while results are
            // reported under the database id.
            GoogleIAB.purchaseProduct(skuInfo.productId);
        }
        else
        {
            // The Error is reported at once and no pending state is set.
            errorMessage = "Product unavailable";
            if(responseDelegate != null)
            {
                responseDelegate(id, PurchaseResponse.Error);
            }
        }
    }

    #endregion
}
