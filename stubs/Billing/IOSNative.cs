// Stand-in for Stan's Assets' IOS Native helpers (not Stan's Assets' code): ISN_Logger, IOSNativePopUpManager and
// IOSNativeUtility only log; no store page or popup opens.
using UnityEngine;

public static class ISN_Logger
{
	public static void Log(string message) { Debug.Log(message); }
}

public static class IOSNativePopUpManager
{
	public static void showMessage(string title, string message) { Debug.Log("IOS Native popup stand-in: " + title + ": " + message); }
}

public static class IOSNativeUtility
{
	public static void RedirectToAppStoreRatingPage() { Debug.Log("IOS Native stand-in: the App Store rating page is not opened."); }
}
