// Stand-in for Unity's social API (UnityEngine.Social) and the sign-in service behind it: sign-in
// succeeds on a later frame; the leaderboard and achievements pages are logged and counted.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate (Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : SocialPlatforms.ILocalUser
		{
			public void Authenticate (Action<bool> callback)
			{
				Debug.Log ("Social: sign-in asked");
				Host.Later (Host.FrameTime, () => callback (true));
			}
		}

		public static SocialPlatforms.ILocalUser localUser { get; } = new LocalUser ();
		public static void ShowLeaderboardUI () => Debug.Log ("Social: leaderboard shown");
		public static void ShowAchievementsUI () => Debug.Log ("Social: achievements shown");
	}
}
