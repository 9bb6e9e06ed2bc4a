// Ads: the configuration from the ad server stand-in, house ads, legacy house ads, network ads.
using System;
using System.IO;
using System.Linq;
using Heyzap;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class AdsTests : Game
{
	static JAdsHandler Handler => JAdsHandler.instance;
	/// <summary>
	/// The call text must match exactly, so "Banner shown top" is not counted together with other
	/// banner calls.
	/// </summary>
	static int Count (string call) => HeyzapAds.Calls.Count (c => c == call);

	static void OpenMenu (string server = AdServer)
	{
		// The root is set before Load, so the scene's requests go to the chosen server copy; the
		// half-second wait gives them game time to finish before the test looks.
		WWW.root = server;
		Load ("Menu");
		Wait (0.5f);
	}

	/// <summary>A copy of the ad server whose game configuration has one value changed.</summary>
	static string Server (params (string from, string to)[] changes)
	{
		// The GUID gives every call its own folder, so a test that edits the configuration cannot
		// change the files another test reads.
		string root = Path.Combine (Path.GetTempPath (), "www" + Guid.NewGuid ().ToString ("N"));
		foreach (string file in Directory.GetFiles (AdServer, "*", SearchOption.AllDirectories)) {
			string copy = Path.Combine (root, Path.GetRelativePath (AdServer, file));
			Directory.CreateDirectory (Path.GetDirectoryName (copy));
			File.Copy (file, copy);
		}
		string config = Path.Combine (root, "games.example/mobilegames/datagames/coconutshooter3d.xml");
		// Replacements are applied in turn to the whole text, and a from-string that does not
		// occur leaves the file unchanged without any error.
		File.WriteAllText (config, changes.Aggregate (File.ReadAllText (config), (xml, c) => xml.Replace (c.from, c.to)));
		return root;
	}

	[Fact]
	public void TheServerConfigurationRoutesEachScreenWithItsCooldown ()
	{
		WWW.root = AdServer;
		Load ("Menu");
		Wait (0.1f);
		JAdController ads = JAdController.instance;
		// Each screen maps to a route code; the expected order is menu, levelsel, levelcom,
		// levelfail, levelpas and gamewin.
		Assert.Equal (new [] { "ad", "u", "ad", "c", "ad", "u" }, new [] { ads.menu, ads.levelsel, ads.levelcom, ads.levelfail, ads.levelpas, ads.gamewin });
		Assert.Equal ("market://details?id=com.studio.coconutshooter", ads.storepage);
		Assert.Equal ("ad", ads.upgradepage);
		Assert.Equal ("Start YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.Calls [0]);
		// The post-level fetch is absent at 0.1 seconds and present after a further second, so the
		// fetch comes later than the start call.
		Assert.Equal (0, Count ("Fetch post-level"));
		Wait (1);
		Assert.Equal (1, Count ("Fetch post-level"));
		// At 1.1 seconds the menu interstitial is still held back; after 9 more seconds one is
		// shown, and the upgradepage call straight after it adds no second one.
		ads.ShowAd ("menu");
		Assert.Equal (0, Count ("Interstitial shown"));
		Wait (9);
		ads.ShowAd ("menu");
		ads.ShowAd ("upgradepage");
		Assert.Equal (1, Count ("Interstitial shown"));
		// Levelsel's "u" route shows nothing this soon after the interstitial; gamewin, 10 seconds
		// later, does show the rewarded video.
		ads.ShowAd ("levelsel");
		Assert.Empty (Advertisement.Shown);
		Wait (10);
		ads.ShowAd ("gamewin");
		Assert.Equal (new [] { "rewardedVideo" }, Advertisement.Shown);
		// With ads disabled, the menu interstitial is refused, yet the banner is still shown once.
		JAdController.IsAdsdisable = true;
		Wait (11);
		ads.ShowAd ("menu");
		Assert.Equal (1, Count ("Interstitial shown"));
		ads.ShowBanner ();
		Assert.Equal (1, Count ("Banner shown top"));
	}

	[Fact]
	public void WithoutTheServerTheBuiltInSequenceIsUsedAndHeyzapStaysSilent ()
	{
		Load ("Menu");
		Wait (2);
		JAdController ads = JAdController.instance;
		Assert.Equal (new [] { "ad", "u", "ad", "u", "u", "u" }, new [] { ads.menu, ads.levelsel, ads.levelcom, ads.levelfail, ads.levelpas, ads.gamewin });
		Wait (9);
		ads.ShowAd ("menu");
		ads.ShowBanner ();
		ads.HideBanner ();
		JHeyZap.instance.FetchAd ();
		Assert.Empty (HeyzapAds.Calls);
	}

	[Fact]
	public void HouseAdsAreBuiltFromTheConfigurationAndItsPictures ()
	{
		OpenMenu ();
		BigAd2017 big = Object.FindObjectOfType<BigAd2017> ();
		MoreGame2017 more = MoreGame2017.instance;
		Assert.Equal (new [] { "bottleshooter", "trainsim", "archery" }, big.moreGamesList.Select (g => g.gameId));
		Assert.Equal ("market://details?id=com.studio.trainsim", big.moreGamesList [1].marketUrl);
		// Skip(1) passes over index 0, which is not a game picture; the texture widths 40, 41 and
		// 42 identify which picture file each slot received.
		Assert.Equal (new [] { 40, 41, 42 }, big.allAdsPic.Skip (1).Select (p => p.GetComponentInChildren<Image> ().sprite.texture.width));
		Assert.Equal (4, more.moreGamesList.Count);
		Assert.Same (more.ContentScorller.transform, more.ParentObj.transform.parent);
		Assert.Equal (1020, ((RectTransform)more.ContentScorller.transform).sizeDelta.y);
		// The more-games panel gets one child named MoreGame per listed game, in list order,
		// identified by texture widths 20 to 23.
		Assert.Equal (new [] { 20, 21, 22, 23 }, more.ParentObj.transform.Cast<Transform> ().Where (t => t.name.StartsWith ("MoreGame"))
			.Select (t => t.GetComponentInChildren<Image> ().sprite.texture.width));
		Assert.Equal (32, more.featureSprite.sprite.texture.width);
		Assert.Equal (36, more.exitSprite.sprite.texture.width);
		Assert.Same (more.moreGameSprite [1], SmallAd2017.instance.adPic.sprite);
		more.exitSprite.GetComponent<Button> ().onClick.Invoke ();
		Assert.True (Logged ("OpenURL market://details?id=com.studio.racing"));
	}

	[Fact]
	public void ABigAdShowsAloneAndItsFirstCloseOpensItsStorePage ()
	{
		OpenMenu ();
		Call ("AdController", "ShowCBigAds");
		BigAd2017 big = Object.FindObjectOfType<BigAd2017> ();
		// Single fails unless exactly one game picture is active, which is what "shows alone"
		// means here.
		GameObject shown = big.allAdsPic.Skip (1).Single (p => p.activeSelf);
		Assert.True (Find ("bigAd").activeSelf && Find ("camera_Ads").activeSelf && Handler.canvas_Ads.enabled && Handler.isShowing);
		// Picture slots are one ahead of the games list, so the slot at index 2 holds the store
		// URL of moreGamesList[1].
		Assert.Equal (big.moreGamesList [Array.IndexOf (big.allAdsPic, shown) - 1].marketUrl, Handler.closeUrl);
		// The first close opens the store page and keeps the ad up; only the second close hides it
		// and the canvas.
		Call ("AdController", "OnCloseBigAd");
		Assert.True (Logged ("OpenURL " + Handler.closeUrl));
		Assert.True (Find ("bigAd").activeSelf);
		Call ("AdController", "OnCloseBigAd");
		Assert.False (Find ("bigAd").activeSelf || Handler.canvas_Ads.enabled);
		// isShowing stays true just after closing and is clear 0.3 seconds later.
		Assert.True (Handler.isShowing);
		Wait (0.3f);
		Assert.False (Handler.isShowing);
		JAdController.SetNoAdsPurchased ();
		Call ("AdController", "ShowCBigAds");
		Assert.False (Find ("bigAd").activeSelf);
	}

	[Fact]
	public void TheSmallAdSwapsItsPictureWhenClosed ()
	{
		OpenMenu ();
		MoreGame2017 more = MoreGame2017.instance;
		Image picture = SmallAd2017.instance.adPic;
		// Closes the small ad six times and records the sprite after each close; every sprite must
		// come from moreGameSprite past index 0, and at least one must differ from the first.
		Sprite[] seen = Enumerable.Range (0, 6).Select (_ => { SmallAd2017.instance.Close (); return picture.sprite; }).ToArray ();
		Assert.Contains (seen, s => s != more.moreGameSprite [1]);
		Assert.All (seen, s => Assert.Contains (s, more.moreGameSprite.Skip (1)));
		picture.GetComponent<Button> ().onClick.Invoke ();
		int shown = Array.IndexOf (more.moreGameSprite, picture.sprite);
		Assert.True (Logged ("OpenURL " + more.moreGamesList [shown - 1].marketUrl));
	}

	[Fact]
	public void AConfigurationShortOfBigAdGamesStillShowsTheListedOnes ()
	{
		// noOfBigAd asks for 9 games, but only 3 are listed, so the list holds 3; showexit 0 keeps
		// the exit page hidden.
		OpenMenu (Server (("noOfBigAd=\"4\"", "noOfBigAd=\"9\""), ("showexit=\"1\"", "showexit=\"0\""), ("utime=\"20\"", "utime=\"29\"")));
		Assert.Equal (3, Object.FindObjectOfType<BigAd2017> ().moreGamesList.Count);
		Call ("AdController", "ShowCBigAds");
		Assert.True (Find ("bigAd").activeSelf);
		Handler.ShowExitPage ();
		Assert.False (Find ("adsExitPage").activeSelf);
		JAdController.instance.ShowBanner ();
		Assert.Equal (0, Count ("Banner shown top"));
	}

	[Theory]
	[InlineData ("Exit", true)]
	[InlineData ("Missing", false)]
	public void TheExitPageShowsWhenItsPictureIsReady (string picture, bool shows)
	{
		// With a picture name that has no file, the exit page stays hidden and the big ad shows in
		// its place, while the more-games panel still reports ready and nothing is logged as an
		// error.
		OpenMenu (Server (("appextraname=\"Exit\"", "appextraname=\"" + picture + "\"")));
		Handler.ShowExitPage ();
		Assert.Equal (shows, Find ("adsExitPage").activeSelf && Handler.canvas_Ads.enabled && Handler.isShowing);
		Assert.Equal (!shows, Find ("bigAd").activeSelf);
		Assert.True (MoreGame2017.instance.isMoreGameReady);
		Assert.Empty (Errors);
	}

	static T Legacy<T> (bool clickable = true) where T : MonoBehaviour
	{
		T handler = Scenes.Make<T> (typeof (T).Name);
		GameObject picture = Scenes.Make<GUITexture> ("smallBannerTexture", handler.transform).gameObject;
		GUITexture close = Scenes.Make<GUITexture> ("closeGui", handler.transform, false);
		close.transform.position = new Vector3 (0.9f, 0.9f, 0);
		// GetField finds only public fields, so renaming smallBannerTexture, closeGui or packageId
		// in a handler makes GetField return null and SetValue then throws.
		typeof (T).GetField ("smallBannerTexture").SetValue (handler, picture);
		typeof (T).GetField ("closeGui").SetValue (handler, close);
		typeof (T).GetField ("packageId").SetValue (handler, "coconutshooter");
		// Short wait so the handler starts with the fields set above.
		Wait (0.1f);
		return handler;
	}

	[Fact]
	public void TheLegacyBigAdOpensItsGameAndMovesAwayWhenClosed ()
	{
		OpenMenu ();
		BigAdHandler handler = Legacy<BigAdHandler> ();
		Assert.Equal (new Rect (0, 0, 1280, 800), Find<GUITexture> ("smallBannerTexture").pixelInset);
		Assert.True (Find ("closeGui").activeSelf);
		Click (100, 100);
		Assert.Contains (Host.Logs, l => l.StartsWith ("OpenURL market://details?id=com.studio."));
		// The close button is placed at (0.9, 0.9) of the 1280 by 800 screen, that is (1152, 720),
		// and (1190, 760) falls on its texture.
		Click (1190, 760);
		Wait (0.7f);
		// After closing, the ad slides off to x = -5 within 0.7 seconds, checked to three decimal
		// places.
		Assert.Equal (-5, handler.transform.position.x, 3);
	}

	[Fact]
	public void TheLegacySmallAdReloadsEveryMinuteAndLeavesOnASceneLoad ()
	{
		OpenMenu ();
		SmallAdsHandler handler = Legacy<SmallAdsHandler> ();
		Click (100, 100);
		Assert.True (Logged ("OpenURL market://details?id=com.studio.trainsim"));
		// A minute later the same spot opens a different game, trainsim before and archery after.
		Wait (60);
		Click (100, 100);
		Assert.True (Logged ("OpenURL market://details?id=com.studio.archery"));
		Application.LoadLevel ("Range");
		Wait (0.7f);
		Assert.Equal (-2, handler.transform.position.x, 3);
	}

	[Fact]
	public void NetworkAdsPayOnlyForACompletedRewardedVideo ()
	{
		OpenMenu ();
		Wait (1);
		JHeyZap.instance.ShowFullAd ();
		Assert.Equal (1, Count ("Interstitial shown"));
		Call ("Menu", "WatchVideoToGet20Coins");
		Assert.Equal (1, Count ("Incentivized shown post-level"));
		Wait (1.1f);
		// The first rewarded video, shown through Heyzap, pays before its 1.1-second wait ends;
		// the second goes to Unity Ads and pays 20 more, taking 270 to 290.
		Assert.Equal (270, PlayerPrefs.GetInt ("Money"));
		Call ("Menu", "WatchVideoToGet20Coins");
		Wait (1.1f);
		Assert.Equal (1, Count ("Incentivized shown post-level"));
		Assert.Equal (new [] { "rewardedVideo" }, Advertisement.Shown);
		Assert.Equal (290, PlayerPrefs.GetInt ("Money"));
		// A video shown straight through JHeyZap, not through the menu's reward call, is recorded
		// but pays nothing.
		JHeyZap.instance.FetchAd ();
		JHeyZap.instance.ShowVideoAd ();
		Wait (1.1f);
		Assert.Equal (2, Count ("Incentivized shown post-level"));
		Assert.Equal (290, PlayerPrefs.GetInt ("Money"));
		Key ("Escape");
		Assert.Equal (1, Count ("Back pressed"));

		Wait (8);
		// After Advertisement.Reset, JUnityAds.ShowAds records no Unity Ads show, and the
		// interstitial count has reached 2 by the end of the test.
		Advertisement.Reset ();
		JUnityAds.instance.ShowAds ();
		Wait (0.5f);
		Assert.Empty (Advertisement.Shown);
		Assert.Equal (2, Count ("Interstitial shown"));
	}
}
