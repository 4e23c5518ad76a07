/*
 * Provides a debug screen for the Samsung plugin. OnEnable subscribes to all six IAPSamsungManager
 * events. OnGUI draws buttons that call IAPSamsung and a label that shows m_DebugOutput, which
 * each handler overwrites with its latest result.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SamsungTest : MonoBehaviour
{
    public GUIStyle m_Style;

    public string m_DebugOutput;

    void OnEnable()
    {
        IAPSamsungManager.retrieveItemInfoSuccessEvent += Example_retrieveItemInfoSuccessEvent;
        IAPSamsungManager.retrieveItemInfoFailureEvent += Example_retrieveItemInfoFailureEvent;
        IAPSamsungManager.retrievePurchasedItemInfoSuccessEvent += Example_retrievePurchasedItemInfoSuccessEvent;
        IAPSamsungManager.retrievePurchasedItemInfoFailureEvent += Example_retrievePurchasedItemInfoFailureEvent;
        IAPSamsungManager.purchasedItemSuccessEvent += Example_purchasedItemSuccessEvent;
        IAPSamsungManager.purchasedItemFailureEvent += Example_purchasedItemFailureEvent;
    }

    void OnGUI()
    {
        // The label is drawn every GUI pass at x 170, to the right of the 150-wide button column
        // at x 10.
        GUI.Label(new Rect(170.0f, 10.0f, 300.0f, 550.0f), m_DebugOutput, m_Style);

        if(GUI.Button(new Rect(10.0f, 10.0f, 150.0f, 60.0f), "Init IAP"))
        {
            // Passes developer mode 1 and verbose logging true to the plugin's initIAP.
            IAPSamsung.initIAP("YOUR_ITEM_GROUP_ID", 1, true);
        }
        if(GUI.Button(new Rect(10.0f, 80.0f, 150.0f, 60.0f), "Request product info"))
        {
            // 100 is passed on as maxTransactions.
            IAPSamsung.requestProductData(100);
        }
        if(GUI.Button(new Rect(10.0f, 150.0f, 150.0f, 60.0f), "Purchase product"))
        {
            IAPSamsung.purchaseProduct("000000012717");
        }
        if(GUI.Button(new Rect(10.0f, 220.0f, 150.0f, 60.0f), "Get purchased item list"))
        {
            IAPSamsung.requestPurchasedItems(100);
        }
        if(GUI.Button(new Rect(10.0f, 290.0f, 150.0f, 60.0f), "Show progress dialog"))
        {
            IAPSamsung.showProgressDialog(true);
        }
    }

    /// <summary>
    /// The output is replaced with the item count followed by one block per item; only this handler
    /// also writes the result to the Unity log.
    /// </summary>
    public void Example_retrieveItemInfoSuccessEvent(List<IAPSamsungItem> ItemList)
    {
        m_DebugOutput = "retrieveItemInfoSuccess: " + ItemList.Count;
        foreach(IAPSamsungItem i in ItemList)
        {
            m_DebugOutput += "\n*****************";
            m_DebugOutput += "\nItemID: " + i.ProductID;
            m_DebugOutput += "\nItemName: " + i.Name;
            m_DebugOutput += "\nItemDescription: " + i.Description;
            m_DebugOutput += "\nItemPrice: " + i.Price;
        }

        Debug.Log(m_DebugOutput);
    }

    /// <summary>
    /// Each failure handler shows the raw string received from the manager.
    /// </summary>
    public void Example_retrieveItemInfoFailureEvent(String Error)
    {
        m_DebugOutput = "retrieveItemInfoFailure: " + Error;
    }

    public void Example_retrievePurchasedItemInfoSuccessEvent(List<IAPSamsungItem> PurchasedItemList)
    {
        m_DebugOutput = "retrievePurchasedItemInfoSuccess: " + PurchasedItemList.Count;
        foreach(IAPSamsungItem i in PurchasedItemList)
        {
            m_DebugOutput += "\n*****************";
            m_DebugOutput += "\nItemID: " + i.ProductID;
            m_DebugOutput += "\nItemName: " + i.Name;
            m_DebugOutput += "\nItemDescription: " + i.Description;
            m_DebugOutput += "\nItemPrice: " + i.Price;
        }
    }

    public void Example_retrievePurchasedItemInfoFailureEvent(String Error)
    {
        m_DebugOutput = "retrievePurchasedItemInfoFailureEvent: " + Error;
    }

    public void Example_purchasedItemSuccessEvent(String ProductID)
    {
        m_DebugOutput = "purchasedItemSuccessEvent: " + ProductID;
    }
    
    public void Example_purchasedItemFailureEvent(String Error)
    {
        m_DebugOutput = "purchasedItemFailureEvent: " + Error;
    }
}
