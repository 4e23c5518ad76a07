/*
 * Receives results from the Samsung IAP plugin through public methods that each take one string,
 * and republishes them as static events. Awake renames its GameObject to the class name and keeps
 * it across scene loads. The two success methods for item lists parse the JSON into IAPSamsungItem
 * lists. The other methods forward the raw string unchanged.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class IAPSamsungManager : MonoBehaviour
{
    public static event Action<List<IAPSamsungItem>> retrieveItemInfoSuccessEvent;
    public static event Action<String> retrieveItemInfoFailureEvent;
    public static event Action<List<IAPSamsungItem>> retrievePurchasedItemInfoSuccessEvent;
    public static event Action<String> retrievePurchasedItemInfoFailureEvent;
    public static event Action<String> purchasedItemSuccessEvent;
    public static event Action<String> purchasedItemFailureEvent;

    void Awake()
    {
        gameObject.name = GetType().ToString();
        DontDestroyOnLoad(this);
    }

    public void retrieveItemInfoSuccess(string json)
    {
        List<IAPSamsungItem> ItemList = new List<IAPSamsungItem>();

        // The top-level object holds item0, item1 and so on, each a JSON string that is parsed
        // again. The loop stops at the first missing index, so with item0, item1 and item3 present
        // it returns two items. If the string does not parse, an empty list is raised.
        Hashtable hash = json.hashtableFromJson();
        if(hash != null)
        {
            int count = 0;
            for( ; ; )
            {
                if(hash["item" + count] != null)
                {
                    string itemString = hash["item" + count].ToString();
                    Hashtable itemHash = itemString.hashtableFromJson();
                    IAPSamsungItem IAPItem = new IAPSamsungItem();

                    // Each item needs all four fields; a missing one makes ToString on null throw,
                    // and the event is not raised.
                    IAPItem.ProductID = itemHash["itemId"].ToString();
                    IAPItem.Name  = itemHash["itemName"].ToString();
                    IAPItem.Description = itemHash["itemDesc"].ToString();
                    IAPItem.Price = itemHash["itemPrice"].ToString();
                    
                    ItemList.Add(IAPItem);
                }
                else
                {
                    break;
                }

                ++count;
            }
        }

        if(retrieveItemInfoSuccessEvent != null)
            retrieveItemInfoSuccessEvent(ItemList);
    }

    public void retrieveItemInfoFailure(string json)
    {
        if(retrieveItemInfoFailureEvent != null)
            retrieveItemInfoFailureEvent(json);
    }

    public void retrievePurchasedItemInfoSuccess(string json)
    {
        List<IAPSamsungItem> PurchasedItemList = new List<IAPSamsungItem>();

        // Uses the same itemN numbering and stop rule as retrieveItemInfoSuccess.
        Hashtable hash = json.hashtableFromJson();
        if(hash != null)
        {
            int count = 0;
            for( ; ; )
            {
                if(hash["item" + count] != null)
                {
                    string itemString = hash["item" + count].ToString();
                    Hashtable itemHash = itemString.hashtableFromJson();
                    IAPSamsungItem IAPItem = new IAPSamsungItem();
                    
                    IAPItem.ProductID = itemHash["itemId"].ToString();
                    IAPItem.Name = itemHash["itemName"].ToString();
                    IAPItem.Description = itemHash["itemDesc"].ToString();
                    IAPItem.Price = itemHash["itemPrice"].ToString();
                    
                    PurchasedItemList.Add(IAPItem);
                }
                else
                {
                    break;
                }   
                
                ++count;
            }
        }

        if(retrievePurchasedItemInfoSuccessEvent != null)
            retrievePurchasedItemInfoSuccessEvent(PurchasedItemList);
    }

    public void retrievePurchasedItemInfoFailure(string json)
    {
        if(retrievePurchasedItemInfoFailureEvent != null)
            retrievePurchasedItemInfoFailureEvent(json);
    }

    /// <summary>
    /// The string is passed on unparsed.
    /// </summary>
    public void purchasedItemSuccess(string json)
    {
        if(purchasedItemSuccessEvent != null)
            purchasedItemSuccessEvent(json);
    }

    public void purchasedItemFailure(string json)
    {
        if(purchasedItemFailureEvent != null)
            purchasedItemFailureEvent(json);
    }
}
