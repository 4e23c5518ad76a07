using UnityEngine;

public class IAPSamsungItem
{
    public string ProductID;
    public string Name;
    public string Description;
    public string Price;
}

public class IAPSamsung
{
    static AndroidJavaObject _plugin;

    static IAPSamsung()                
    {
        if(Application.platform != RuntimePlatform.Android) return;

#if UNITY_ANDROID
        using(var pluginClass = new AndroidJavaClass("com.meltedor.samsungiap.SamsungiapActivity")) 
            _plugin = pluginClass.CallStatic<AndroidJavaObject>("instance");
#endif
    }

    public static void initIAP(string groupId, int developerMode, bool bVerbose)
    {
        if(Application.platform != RuntimePlatform.Android) return;

#if UNITY_ANDROID
        _plugin.Call("initIAP", new object[] { groupId, developerMode, bVerbose });
#endif
    }

    public static void showProgressDialog(bool bShow)
    {
        if(Application.platform != RuntimePlatform.Android) return;

#if UNITY_ANDROID
        _plugin.Call("showProgressDialog", new object[] { bShow });
#endif
    }

    public static void requestProductData(int maxTransactions)
    {
        if(Application.platform != RuntimePlatform.Android) return;

#if UNITY_ANDROID
        _plugin.Call("requestProductInformation", new object[] { maxTransactions });
#endif
    }

    public static void purchaseProduct(string productId)
    {
        if(Application.platform != RuntimePlatform.Android) return;

#if UNITY_ANDROID
        _plugin.Call("purchaseProduct", new object[] { productId });
#endif
    }

    public static void requestPurchasedItems(int maxTransactions)
    {
        if(Application.platform != RuntimePlatform.Android) return;

#if UNITY_ANDROID
        _plugin.Call("requestPurchasedItems", new object[] { maxTransactions });
#endif
    }
}
