using UnityEngine;
using System.Runtime.InteropServices;

public static class iOSExtras
{
	[DllImport("__Internal")]
	private static extern bool iOSExtras_CanOpenURL(string url);
	
	public static bool CanOpenURL(string url)
	{
		#if UNITY_IPHONE
		return iOSExtras_CanOpenURL(url);
		#else
		return false;
		#endif
	}
}
