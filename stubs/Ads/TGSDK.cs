// Stand-in for the Together (YoMob) TGSDK Unity plug-in (not its code): ads are ready by default and showing one
// calls AdShowSuccessCallback on the next frame, or AdShowFailedCallback when StandInFailed is set.
using System;
using StandIn.Ads;

namespace Together
{
	public static class TGSDK
	{
		public static Action<string> SDKInitFinishedCallback;
		public static Action<string> AdShowSuccessCallback;
		public static Action<string> AdShowFailedCallback;

		// Host/test switches, back to their defaults when the engine resets.
		public static bool StandInReady = true;
		public static bool StandInFailed;

		static TGSDK()
		{
			NextFrame.OnReset(() => {
				SDKInitFinishedCallback = null;
				AdShowSuccessCallback = null;
				AdShowFailedCallback = null;
				StandInReady = true;
				StandInFailed = false;
			});
		}

		public static void SetDebugModel(bool debug) { }

		public static void Initialize(string appId) { Initialize(appId, ""); }

		public static void Initialize(string appId, string channelId)
		{
			if (SDKInitFinishedCallback != null) SDKInitFinishedCallback("");
		}

		public static void PreloadAd() { }

		public static bool CouldShowAd(string sceneId) { return StandInReady; }

		public static void ShowAd(string sceneId)
		{
			bool failed = StandInFailed;
			NextFrame.Post(() => {
				Action<string> callback = failed ? AdShowFailedCallback : AdShowSuccessCallback;
				if (callback != null) callback(sceneId);
			});
		}

		public static void ShowTestView(string sceneId) { ShowAd(sceneId); }
	}
}
