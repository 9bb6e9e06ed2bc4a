// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements), the members JUnityAds calls. No
// ads are shown: once initialised an ad is ready, and a shown ad is "watched" for a second, then
// its callback hears Finished. Shown before initialising, the callback hears Failed.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;
		/// <summary>Host side: every ad shown, by zone.</summary>
		public static readonly List<string> Shown = new List<string> ();

		public static bool isSupported => true;

		public static void Initialize (string gameId)
		{
			initialized = true;
			Debug.Log ("Unity Ads: initialised " + gameId);
		}

		public static bool IsReady () => initialized;

		public static void Show (string zoneId, ShowOptions options)
		{
			ShowResult result = initialized ? ShowResult.Finished : ShowResult.Failed;
			if (initialized) Shown.Add (zoneId);
			Debug.Log ("Unity Ads: show " + zoneId);
			Host.Later (initialized ? 1 : Host.FrameTime, () => options?.resultCallback?.Invoke (result));
		}

		/// <summary>Host side: forgets the SDK's state.</summary>
		public static void Reset ()
		{
			initialized = false;
			Shown.Clear ();
		}
	}
}
