// Stand-in for the Heyzap ad SDK (namespace Heyzap), the members JHeyZap calls. No ads are shown:
// each call is logged and recorded. Once started, a fetched rewarded (incentivized) ad is available
// until it is shown: it is "watched" for a second, then its listener hears it completed. An
// unavailable one is not shown.
using System.Collections.Generic;
using UnityEngine;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;
		internal static bool started;
		/// <summary>Host side: every call made to the SDK, in order.</summary>
		public static readonly List<string> Calls = new List<string> ();

		internal static void Record (string call)
		{
			Calls.Add (call);
			Debug.Log ("Heyzap: " + call);
		}

		public static void Start (string publisherId, int options)
		{
			started = true;
			Record ("Start " + publisherId);
		}

		public static void ShowMediationTestSuite () => Record ("ShowMediationTestSuite");

		/// <summary>Handles the back key only while an ad is on screen.</summary>
		public static bool OnBackPressed ()
		{
			Record ("Back pressed");
			return HZIncentivizedAd.showing;
		}

		/// <summary>Host side: forgets the SDK's state.</summary>
		public static void Reset ()
		{
			started = HZIncentivizedAd.showing = false;
			HZIncentivizedAd.fetched.Clear ();
			HZIncentivizedAd.listener = null;
			Calls.Clear ();
		}
	}

	public class HZShowOptions
	{
		public string Tag = "default";
	}

	public class HZIncentivizedShowOptions : HZShowOptions { }

	public class HZBannerShowOptions
	{
		public string Position;
	}

	public static class HZInterstitialAd
	{
		public static void Fetch (string tag) => HeyzapAds.Record ("Fetch " + tag);
		public static void Show () => HeyzapAds.Record ("Interstitial shown");
	}

	public static class HZBannerAd
	{
		public static void ShowWithOptions (HZBannerShowOptions options) => HeyzapAds.Record ("Banner shown " + options?.Position);
		public static void Hide () => HeyzapAds.Record ("Banner hidden");
	}

	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener (string adState, string adTag);
		internal static AdDisplayListener listener;
		internal static bool showing;
		internal static readonly HashSet<string> fetched = new HashSet<string> ();

		public static void SetDisplayListener (AdDisplayListener displayListener) => listener = displayListener;

		public static void Fetch (string tag)
		{
			if (HeyzapAds.started) fetched.Add (tag);
			HeyzapAds.Record ("Fetch incentivized " + tag);
		}

		public static bool IsAvailable (string tag) => fetched.Contains (tag);

		public static void ShowWithOptions (HZIncentivizedShowOptions options)
		{
			if (!fetched.Remove (options.Tag)) {
				HeyzapAds.Record ("Incentivized unavailable " + options.Tag);
				return;
			}
			HeyzapAds.Record ("Incentivized shown " + options.Tag);
			showing = true;
			Host.Later (1, () => {
				showing = false;
				listener?.Invoke ("incentivized_result_complete", options.Tag);
			});
		}
	}
}
