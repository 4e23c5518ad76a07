using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Maps Samsung store items to PurchaseDatabase products through the "id" entry of each product's
/// "Samsung" metadata.
/// </summary>
public class SamsungIAPPurchaseSystem : PurchaseSystemBase
{
	const string metadataTag = "Samsung";

	[SerializeField] private string _groupId = string.Empty;

	private Dictionary<string, IAPSamsungItem> _availableProducts;
	private System.Action<bool, List<PurchaseDatabase.Product>> _restoreTransactionsDelegate;
	private System.Action<string, PurchaseResponse> _purchaseResponseDelegate;
	private string _currentPurchaseId;

	private Coroutine _retryRefreshRoutine;

	/// <summary>
	/// Is this purchase system supported on the current platform?
	/// </summary>
	public override bool isSupported
	{
		get
		{
			return Application.platform == RuntimePlatform.Android;
		}
	}

	/// <summary>
	/// Initialises the purchasing system. Must be called before any other methods to ensure that all
	/// internals are ready to be used.
	/// </summary>
	public override void Initialise()
	{
		// Keyed by PurchaseDatabase product id, not Samsung id, and filled only by
		// OnRetrieveItemsSuccess, so until a refresh succeeds every product reads as unavailable
		// or cached.
		_availableProducts = new Dictionary<string, IAPSamsungItem>();

		// Make sure we have a GameObject with our manager component in the scene
		if (FindObjectOfType(typeof(IAPSamsungManager)) == null)
		{
			GameObject container = new GameObject("IAPSamsungManager", typeof(IAPSamsungManager));
		}

		// Set up IAP
		IAPSamsung.initIAP(_groupId, 0, true);

		// Initial refresh of products
		RequestProducts();
	}

	private void OnEnable()
	{
		IAPSamsungManager.purchasedItemSuccessEvent += OnPurchaseSucceeded;
		IAPSamsungManager.purchasedItemFailureEvent += OnPurchaseFailed;
		IAPSamsungManager.retrievePurchasedItemInfoSuccessEvent += OnRestoreSuccess;
		IAPSamsungManager.retrievePurchasedItemInfoFailureEvent += OnRestoreFailed;
		IAPSamsungManager.retrieveItemInfoFailureEvent += OnRetrieveItemsFailed;
		IAPSamsungManager.retrieveItemInfoSuccessEvent += OnRetrieveItemsSuccess;
	}

	private void OnDisable()
	{
		IAPSamsungManager.purchasedItemSuccessEvent -= OnPurchaseSucceeded;
		IAPSamsungManager.purchasedItemFailureEvent -= OnPurchaseFailed;
		IAPSamsungManager.retrievePurchasedItemInfoSuccessEvent -= OnRestoreSuccess;
		IAPSamsungManager.retrievePurchasedItemInfoFailureEvent -= OnRestoreFailed;
		IAPSamsungManager.retrieveItemInfoFailureEvent -= OnRetrieveItemsFailed;
		IAPSamsungManager.retrieveItemInfoSuccessEvent -= OnRetrieveItemsSuccess;
	}

	#region Samsung IAP Events

	/// <summary>
	/// The store id argument is ignored; the reply names _currentPurchaseId. Clearing the delegate
	/// releases the next PurchaseProductRoutine waiting in its loop.
	/// </summary>
	private void OnPurchaseSucceeded(string id)
	{
		if (_purchaseResponseDelegate != null)
		{
			_purchaseResponseDelegate(_currentPurchaseId, PurchaseResponse.Successful);
			_currentPurchaseId = string.Empty;
			_purchaseResponseDelegate = null;
		}
	}

	private void OnPurchaseFailed(string error)
	{
		errorMessage = error;
		if (_purchaseResponseDelegate != null)
		{
			_purchaseResponseDelegate(_currentPurchaseId, PurchaseResponse.Failed);
			_currentPurchaseId = string.Empty;
			_purchaseResponseDelegate = null;
		}
	}

	private void OnRestoreSuccess(List<IAPSamsungItem> items)
	{
		if (_restoreTransactionsDelegate != null)
		{
			List<PurchaseDatabase.Product> products = new List<PurchaseDatabase.Product>();
			foreach (IAPSamsungItem item in items)
			{
				PurchaseDatabase.Product product = GetProductFromSamsungIdentifier(item.ProductID);
				if (product != null)
				{
					products.Add(product);
				}
			}
			// Items with no matching database product are dropped, so the list may be shorter than
			// items, or empty, and still count as success.
			_restoreTransactionsDelegate(true, products);
			_restoreTransactionsDelegate = null;
		}
	}

	private void OnRestoreFailed(string error)
	{
		errorMessage = error;
		if (_restoreTransactionsDelegate != null)
		{
			// Failure passes a null list, not an empty one.
			_restoreTransactionsDelegate(false, null);
			_restoreTransactionsDelegate = null;
		}
	}

	private void OnRetrieveItemsFailed(string error)
	{
		// At most one retry is pending. Because the retry clears this field before requesting
		// again, each failed request schedules another, repeating every five seconds until one
		// succeeds.
		if (_retryRefreshRoutine == null)
		{
			// If we failed to get the item info from Samsung, then start a repeat checker until we connect.
			// To be honest I'd prefer we didn't need to do this, but it doesn't seem Samsung IAP likes being
			// called on startup before it can connect
			_retryRefreshRoutine = StartCoroutine(RetryRequestProducts());
		}
		errorMessage = error;
	}

	private void OnRetrieveItemsSuccess(List<IAPSamsungItem> items)
	{
		foreach (IAPSamsungItem item in items)
		{
			PurchaseDatabase.Product product = GetProductFromSamsungIdentifier(item.ProductID);
			if (product != null)
			{
				_availableProducts[product.id] = item;
			}
		}
	}

	#endregion

	#region Product Retry

	private IEnumerator RetryRequestProducts()
	{
		yield return new WaitForSeconds(5.0f);
		// Cleared before the request so that a failure of this request can schedule the next
		// retry.
		_retryRefreshRoutine = null;
		RequestProducts();
	}

	#endregion

	#region IAP Interactions

	private void RequestProducts()
	{
		IAPSamsung.requestProductData(100);
	}

	private void RestorePurchases()
	{
		IAPSamsung.requestPurchasedItems(100);
	}

	private PurchaseDatabase.Product GetProductFromSamsungIdentifier(string identifier)
	{
		Dictionary<string, PurchaseDatabase.Product> productDict = PurchaseDatabase.instance.GetProductsForPlatform(metadataTag);
		// Linear scan per call. Products without an "id" entry are skipped, and the first match
		// wins if two share an id.
		foreach (PurchaseDatabase.Product product in productDict.Values)
		{
			Dictionary<string, string> metadata = product.GetPlatformMetadata(metadataTag);
			if (metadata.ContainsKey("id") && metadata["id"] == identifier)
			{
				return product;
			}
		}
		return null;
	}

	#endregion

	#region Cached Games

	private bool IsProductCached(string id)
	{
		// Only the formatted price key decides whether a product counts as cached; the description
		// and price keys are read without checking they exist.
		if (PlayerPrefs.HasKey("Samsung_CachedValue_FormattedPrice_" + id))
		{
			return true;
		}
		return false;
	}

	#endregion

	#region Interface

	/// <summary>
	/// Returns the availability status of the specified product.
	/// </summary>
	public override ProductStatus GetProductStatus(string id)
	{
		if (_availableProducts.ContainsKey(id))
		{
			return ProductStatus.Available;
		}
		if (IsProductCached(id))
		{
			return ProductStatus.UnavailableButCached;
		}
		return ProductStatus.Unavailable;
	}

	/// <summary>
	/// Returns the product description provided by the purchasing service.
	/// </summary>
	public override string GetProductDescription(string id)
	{
		if (_availableProducts.ContainsKey(id) && _availableProducts[id].Description != null)
		{
			return _availableProducts[id].Description;
		}
		// If we don't have any info for this one, they it could be a cached untransferred product
		if (IsProductCached(id))
		{
			return PlayerPrefs.GetString("Samsung_CachedValue_Description_" + id);
		}
		return base.GetProductDescription(id);
	}

	/// <summary>
	/// Returns the raw product price as unlocalised text.
	/// </summary>
	public override string GetProductPrice(string id)
	{
		if (_availableProducts.ContainsKey(id) && _availableProducts[id].Price != null)
		{
			// GetProductFormattedPrice returns this same store string unchanged; only here is it
			// stripped by BarePrice.
			return BarePrice(_availableProducts[id].Price);
		}
		// If we don't have any info for this one, they it could be a cached untransferred product
		if (IsProductCached(id))
		{
			return PlayerPrefs.GetString("Samsung_CachedValue_Price_" + id);
		}
		return base.GetProductPrice(id);
	}

	/// <summary>
	/// Returns the formatted and localised product price as a readable and usable string.
	/// </summary>
	public override string GetProductFormattedPrice(string id)
	{
		if (_availableProducts.ContainsKey(id) && _availableProducts[id].Price != null)
		{
			return _availableProducts[id].Price;
		}
		// If we don't have any info for this one, they it could be a cached untransferred product
		if (IsProductCached(id))
		{
			return PlayerPrefs.GetString("Samsung_CachedValue_FormattedPrice_" + id);
		}
		return base.GetProductFormattedPrice(id);
	}

	public override bool IsProductAvailable(string id)
	{
		return _availableProducts.ContainsKey(id);
	}

	public override void RestoreTransactions(System.Action<bool, List<PurchaseDatabase.Product>> response)
	{
		// Only restore if we're not already waiting for restore
		if (_restoreTransactionsDelegate == null)
		{
			_restoreTransactionsDelegate = response;
			RestorePurchases();
		}
	}

	protected override IEnumerator PurchaseProductRoutine(string id, int quantity, System.Action<string, PurchaseResponse> responseDelegate)
	{
		// Waits a frame at a time until the previous purchase has answered, so only one purchase
		// is in flight; quantity is never used.
		while (_purchaseResponseDelegate != null)
		{
			yield return null;
		}

		if (_availableProducts.ContainsKey(id))
		{
			// Samsung doesn't seem to support purchasing multiple instances of a product
			_currentPurchaseId = id;
			_purchaseResponseDelegate = responseDelegate;
			IAPSamsung.purchaseProduct(_availableProducts[id].ProductID);
		}
		else
		{
			errorMessage = "Product unavailable";
			// Unknown or not-yet-retrieved products fail at once without contacting the store.
			if (responseDelegate != null)
			{
				responseDelegate(id, PurchaseResponse.Error);
			}
		}
	}

	#endregion
}
