// What every test starts from: a new run of the game on the engine stand-in, one scene loaded as
// the start loads it, and the ways a player acts on it.
using System.Linq;
using Billing;
using Facebook.Unity;
using Heyzap;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public abstract class Game
{
	static Game () => Scenes.Register ();

	protected Game ()
	{
		Host.Reset ();
		HeyzapAds.Reset ();
		Advertisement.Reset ();
		FB.Reset ();
		Store.AnswerPaid (false);
		WWW.root = null;
		Menu.specialAdsCount = 0;
		LevelFail.adscount = 0;
		MenuManager_Range.specialAdsCount = MenuManager_Range.theSignCount = 0;
		JHeyZap.isForRewarded = false;
		JAdController.IsAdsdisable = false;
		BigAdHandler.isShowing = false;
		UnityEngine.Random.InitState (7);
	}

	/// <summary>The ad server stand-in, from where the tests run.</summary>
	protected const string AdServer = "../../../../stubs/www";

	protected static void Load (string scene) => Host.Load (scene);
	protected static void Wait (float seconds) => Host.Wait (seconds);
	protected static void Click (float x, float y) => Program.Run (new [] { "click", x + "", y + "" });
	/// <summary>Clicks where the object is seen on screen.</summary>
	protected static void ClickAt (GameObject g)
	{
		Vector3 p = Camera.main.WorldToScreenPoint (g.transform.position);
		Click (p.x, p.y);
	}

	protected static void Key (string key) => Program.Run (new [] { "key", key });
	protected static void Call (string obj, string method, string arg = null) =>
		Program.Run (arg == null ? new [] { "call", obj, method } : new [] { "call", obj, method, arg });

	/// <summary>An object in the scene, active or not.</summary>
	protected static GameObject Find (string name) => Host.All.FirstOrDefault (g => g.name == name);
	protected static T Find<T> (string name) where T : Component => Find (name).GetComponent<T> ();
	protected static int Index (string name) => Find<Animator> (name).GetInteger ("Index");
	protected static string[] Errors => Host.Logs.Where (l => l.StartsWith ("Error")).ToArray ();
	protected static bool Logged (string text) => Host.Logs.Any (l => l.Contains (text));
}
