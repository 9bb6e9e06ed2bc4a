// Stand-in for the Facebook SDK (sign-in and sharing), called by JFacebook only. It logs each call
// and answers its callback on a later frame: initialising and signing in succeed, and a share is
// posted once initialised (the share dialog needs no sign-in).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public static class FB
	{
		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get; private set; }
		public static IEnumerable<string> Permissions { get; private set; } = new string[0];
		/// <summary>True when the last share was posted.</summary>
		public static bool Shared { get; private set; }

		public static void Init (Action onInitComplete, Action<bool> onHideUnity)
		{
			Debug.Log ("Facebook: init");
			Host.Later (Host.FrameTime, () => { IsInitialized = true; onInitComplete (); });
		}

		public static void LogInWithReadPermissions (IEnumerable<string> permissions, Action callback)
		{
			Debug.Log ("Facebook: sign-in asked for " + string.Join (", ", permissions));
			Host.Later (Host.FrameTime, () => { IsLoggedIn = IsInitialized; Permissions = permissions; callback (); });
		}

		public static void ShareLink (Action callback)
		{
			Debug.Log ("Facebook: share");
			Host.Later (Host.FrameTime, () => { Shared = IsInitialized; callback (); });
		}

		/// <summary>Host side: signs out and forgets.</summary>
		public static void Reset () => IsInitialized = IsLoggedIn = Shared = false;
	}
}
