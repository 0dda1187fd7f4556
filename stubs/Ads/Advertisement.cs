// Stand-in for Unity Ads' UnityEngine.Advertisements (not Unity's code): Advertisement, ShowOptions, ShowResult.
// Ads are ready by default and showing one calls ShowOptions.resultCallback on the next frame with StandInResult
// (Finished unless the host or a test sets Skipped or Failed).
using System;
using StandIn.Ads;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		// Host/test switches, back to their defaults when the engine resets.
		public static bool StandInReady = true;
		public static ShowResult StandInResult = ShowResult.Finished;

		static Advertisement()
		{
			NextFrame.OnReset(() => {
				isInitialized = false;
				StandInReady = true;
				StandInResult = ShowResult.Finished;
			});
		}

		public static bool isInitialized { get; private set; }
		public static bool isSupported { get { return true; } }
		public static string gameId { get { return ""; } }

		public static void Initialize(string appId) { isInitialized = true; }

		public static bool IsReady(string placementId) { return StandInReady; }

		public static void Show(string placementId, ShowOptions options)
		{
			ShowResult result = StandInResult;
			NextFrame.Post(() => {
				if (options != null && options.resultCallback != null) options.resultCallback(result);
			});
		}
	}
}
