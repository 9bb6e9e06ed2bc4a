// The menu scene: navigation, levels, guns, store, video coins, exit, daily reward, sound.
using System;
using System.Linq;
using Billing;
using Heyzap;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Game
{
	/// <summary>
	/// Loads the menu and waits a tenth of a second so the scene's start-up code has run before a
	/// test reads its objects.
	/// </summary>
	static void OpenMenu ()
	{
		Load ("Menu");
		Wait (0.1f);
	}

	/// <summary>
	/// Reads the local y, which the panel tests compare with the two fixed values a slide moves
	/// between, 227 and 0.
	/// </summary>
	static float Y (string name) => Find (name).transform.localPosition.y;
	static string LevelPicture => Find<Image> ("levelImage").sprite.name;

	[Fact]
	public void TheFirstRunSetsLevelGunCoinsAndSettingsOnce ()
	{
		OpenMenu ();
		Assert.Equal (1, PlayerPrefs.GetInt ("Level"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Gun"));
		Assert.Equal ("250", Find<Text> ("moneyText").text);
		Assert.Equal ("On", PlayerPrefs.GetString ("Sound"));
		Assert.Equal ("On", PlayerPrefs.GetString ("Music"));
		// Only the form of the stored daily-reward time is checked here, as a string DateTime can
		// parse, not its value.
		Assert.True (DateTime.TryParse (PlayerPrefs.GetString ("DailyReward"), out _));
		// Loading the menu a second time must keep the first-run values: the money stays 250
		// rather than being written again or added to.
		OpenMenu ();
		Assert.Equal (250, PlayerPrefs.GetInt ("Money"));
	}

	[Fact]
	public void PanelsSlideAndTheCameraFollowsEachButton ()
	{
		OpenMenu ();
		Call ("Menu", "PlayAtMenu");
		Assert.Equal (1, Index ("MainCamera"));
		// The camera's Index changes at once, but the buttons still read 227 at 0.8 s and read 0
		// by 3.3 s, so the slide ends between those two times.
		Wait (0.8f);
		Assert.Equal (227, Y ("SelectionTopButtons"));
		Wait (2.5f);
		Assert.Equal (0, Y ("SelectionTopButtons"));
		// Going back sets Index 0 at once, and within 2 s the selection buttons are back at 227.
		Call ("Menu", "BackAtLS");
		Assert.Equal (0, Index ("MainCamera"));
		Wait (2);
		Assert.Equal (227, Y ("SelectionTopButtons"));
		Call ("Menu", "SettingIn");
		Assert.Equal (2, Index ("MainCamera"));
		Wait (5.1f);
		Assert.Equal (0, Y ("settingTopButtons"));
		// Leaving settings and then opening the store ends with storeRight at 0 and the settings
		// buttons at 227 again, so the settings buttons slide out while the store slides in.
		Call ("Menu", "BackAtSetIn");
		Call ("Menu", "StoreIn");
		Assert.Equal (3, Index ("MainCamera"));
		Wait (5.1f);
		Assert.Equal (0, Y ("storeRight"));
		Assert.Equal (227, Y ("settingTopButtons"));
	}

	[Fact]
	public void LevelsStopAtOneAndFifteenAndOnlyUnlockedOnesCanBeSelected ()
	{
		OpenMenu ();
		// The menu starts on level 1, so stepping back must stay on level1: the picture never goes
		// below the first level.
		Call ("Menu", "OnPreLevel");
		Assert.Equal ("level1", LevelPicture);
		Assert.True (Find ("selectObj").activeSelf);
		Call ("Menu", "OnNextLevel");
		Assert.Equal ("level2", LevelPicture);
		// On a first run level 2 is locked, so the lock shows and the select button hides.
		Assert.True (Find ("lockObj").activeSelf);
		Assert.False (Find ("selectObj").activeSelf);
		// Twenty steps from level 2 would reach 22, but the picture stops at level15, the upper
		// bound.
		for (int i = 0; i < 20; i++) Call ("Menu", "OnNextLevel");
		Assert.Equal ("level15", LevelPicture);
		// The unlock flag is the string "true" under IsLevelUnlock14; stepping back to 14 after
		// setting it shows no lock.
		PlayerPrefs.SetString ("IsLevelUnlock14", "true");
		Call ("Menu", "OnPreLevel");
		Assert.False (Find ("lockObj").activeSelf);
		Call ("Menu", "OnClickSelect");
		// Selecting stores the shown level number, here 14, and moves the camera to Index 4.
		Assert.Equal (14, PlayerPrefs.GetInt ("Level"));
		Assert.Equal (4, Index ("MainCamera"));
	}

	[Fact]
	public void ALockedGunIsBoughtOnlyWithEnoughCoins ()
	{
		OpenMenu ();
		Call ("Menu", "OnClickSelect");
		Call ("MainCamera", "SayToEnableGunCam");
		Assert.True (Find ("gunCam").activeSelf);
		Call ("Menu", "OnNextGun");
		Assert.True (Find ("gun2").activeSelf);
		Assert.True (Find ("price2").activeSelf);
		Assert.True (Find ("buyBtn").activeSelf);
		Assert.False (Find ("playBtn").activeSelf);
		// With the starting 250 coins the purchase opens the insufficient-coins panel and takes
		// nothing.
		Call ("Menu", "PurchaseGun");
		Assert.True (Find ("inSuffientPanel").activeSelf);
		Assert.Equal (250, PlayerPrefs.GetInt ("Money"));
		PlayerPrefs.SetInt ("Money", 40000);
		Call ("Menu", "PurchaseGun");
		// With 40000 coins the purchase leaves 5000, so gun 2 costs 35000: 40000 − 35000 = 5000,
		// shown on the money text too.
		Assert.Equal (5000, PlayerPrefs.GetInt ("Money"));
		Assert.Equal ("true", PlayerPrefs.GetString ("IsGunUnLock2"));
		Assert.Equal ("5000", Find<Text> ("moneyText").text);
		Assert.True (Find ("messagePanelGun").activeSelf);
		Assert.True (Find ("playBtn").activeSelf);
		// Backing out of gun selection shows gun0 again and hides gun2.
		Call ("Menu", "OnGunSelectionBack");
		Assert.True (Find ("gun0").activeSelf);
		Assert.False (Find ("gun2").activeSelf);
		Call ("MainCamera", "SayToDisableGunCam");
		Assert.False (Find ("gunCam").activeSelf);
	}

	[Fact]
	public void StartingALevelFillsTheLoadingBarThenLoadsMode3 ()
	{
		OpenMenu ();
		Call ("Menu", "OnClickSelect");
		Call ("Menu", "OnNextGun");
		Call ("Menu", "OnLoadLevel");
		Text percent = Find<Text> ("loadingPercent");
		// One OnNextGun from gun 1 means loading the level stores gun 2.
		Assert.Equal (2, PlayerPrefs.GetInt ("Gun"));
		Assert.True (Find ("LoadingObj").activeSelf);
		Wait (1);
		// The bar is about half full after 1 s and reads 100% with Mode3 loaded after 2.2 s, so it
		// fills over roughly two seconds before the scene loads.
		Assert.InRange (Find<Image> ("loadingImage").fillAmount, 0.4f, 0.6f);
		Wait (1.2f);
		Assert.Equal ("100%", percent.text);
		Assert.Equal ("Mode3", Application.loadedLevelName);
	}

	[Fact]
	public void StoreItemsAreGrantedOnlyWhenBillingAnswersPaid ()
	{
		OpenMenu ();
		// Game's constructor set Store.AnswerPaid(false), so these three purchases come back
		// unpaid and change nothing; IsGunUnLock5 still reads the empty default.
		Call ("Menu", "PurchaseNoAds");
		Call ("Menu", "Purchase5000Coins");
		Call ("Menu", "PurchaseUnlockAllGuns");
		Wait (0.1f);
		Assert.False (JAdController.isNoAdsPurchased ());
		Assert.Equal (250, PlayerPrefs.GetInt ("Money"));
		Assert.Equal ("", PlayerPrefs.GetString ("IsGunUnLock5"));
		Assert.False (Find ("storeSuccessPage").activeSelf);

		// From here billing answers paid; each purchase is followed by a short wait so its answer
		// is handled before the checks.
		Store.AnswerPaid (true);
		Call ("Menu", "PurchaseNoAds");
		Wait (0.1f);
		Assert.True (JAdController.isNoAdsPurchased ());
		Assert.Equal ("Thanks for purchasing no ads", Find<Text> ("storeText").text);
		Call ("Menu", "Purchase5000Coins");
		Wait (0.1f);
		// The expected 50250 is the starting 250 coins plus the coins this purchase grants.
		Assert.Equal ("50250", Find<Text> ("moneyText").text);
		Call ("Menu", "PurchaseUnlockAllGuns");
		Wait (0.1f);
		// Gun 5's unlock flag stands as the check that the unlock-all purchase went through.
		Assert.Equal ("true", PlayerPrefs.GetString ("IsGunUnLock5"));
		Assert.True (Find ("storeSuccessPage").activeSelf);
	}

	[Fact]
	public void AWatchedVideoCreditsTwentyCoins ()
	{
		OpenMenu ();
		// The insufficient-coins panel is opened by hand so the test can see a finished video
		// close it.
		Find ("inSuffientPanel").SetActive (true);
		Call ("Menu", "WatchVideoToGet20Coins");
		Wait (0.5f);
		// Half a second in, the coins are unchanged; by 1.5 s twenty are added: 250 + 20 = 270.
		Assert.Equal (250, PlayerPrefs.GetInt ("Money"));
		Wait (1);
		Assert.Equal ("270", Find<Text> ("moneyText").text);
		Assert.Equal ("You have successfully Get 20 Coins", Find<Text> ("storeText").text);
		Assert.False (Find ("inSuffientPanel").activeSelf);
	}

	[Fact]
	public void EscapeAsksBeforeQuitting ()
	{
		OpenMenu ();
		Key ("Escape");
		Assert.True (Find ("exitObj").activeSelf);
		Call ("Menu", "OnNo");
		Assert.False (Find ("exitObj").activeSelf);
		// Quitting is seen only as a "Quit" entry in the host's log, so its absence after OnNo
		// shows the prompt closed without quitting.
		Assert.False (Logged ("Quit"));
		Call ("Menu", "OnExitGame");
		Assert.True (Logged ("Quit"));
	}

	[Fact]
	public void ShareMoreGamesLeaderboardAndAchievementsReachTheirServices ()
	{
		OpenMenu ();
		Call ("Menu", "OnShare");
		Call ("Menu", "OnMoreGames");
		Call ("Menu", "OnLead");
		Call ("Menu", "OnAch");
		Wait (0.1f);
		Assert.True (Logged ("Shared on Facebook"));
		Assert.True (Logged ("OpenURL https://play.google.com/store/apps/developer?id=ExampleStudio"));
		Assert.True (Logged ("Social: leaderboard shown"));
		Assert.True (Logged ("Social: achievements shown"));
	}

	[Fact]
	public void TheMenuAndSelectionAdCyclesAlternateBigAndDelayedAds ()
	{
		// Points WWW at the stub ad server so the big ad can load; Game's constructor leaves it
		// null for every other test.
		WWW.root = AdServer;
		Load ("Splash");
		Wait (4.1f);
		Assert.True (Find ("bigAd").activeSelf);
		Assert.True (Find<Canvas> ("canvas_Ads").enabled);
		// Visits 2 to 4 each close the big ad twice, wait 11 s and reload Menu: visits 2 and 3
		// show an interstitial with the ad canvas off, and visit 4 turns the canvas on with no
		// interstitial, so the big ad comes back every third visit.
		for (int visit = 2; visit <= 4; visit++) {
			Call ("AdController", "OnCloseBigAd");
			Call ("AdController", "OnCloseBigAd");
			Wait (11);
			// Calls are cleared before each load so the check sees only that visit's ad calls.
			HeyzapAds.Calls.Clear ();
			Application.LoadLevel ("Menu");
			Wait (2);
			Assert.Equal (visit == 4, Find<Canvas> ("canvas_Ads").enabled);
			Assert.Equal (visit != 4, HeyzapAds.Calls.Contains ("Interstitial shown"));
		}
		Call ("AdController", "OnCloseBigAd");
		Call ("AdController", "OnCloseBigAd");
		// Three selections keep the ad canvas off, and over all of them exactly one rewarded video
		// plays; the fourth selection turns the canvas on within 0.04 s.
		for (int select = 1; select <= 3; select++) {
			Call ("Menu", "OnClickSelect");
			Wait (2);
			Assert.False (Find<Canvas> ("canvas_Ads").enabled);
		}
		Assert.Equal (new [] { "rewardedVideo" }, UnityEngine.Advertisements.Advertisement.Shown);
		Call ("Menu", "OnClickSelect");
		Wait (0.04f);
		Assert.True (Find<Canvas> ("canvas_Ads").enabled);
	}

	[Fact]
	public void AnAvailableDailyRewardIsClaimedOnce ()
	{
		OpenMenu ();
		// GameDay and the gun unlocks are written before the one-second wait, in time for the
		// reward panel that is built during it.
		PlayerPrefs.SetInt ("GameDay", 3);
		PlayerPrefs.SetString ("IsGunUnLock3", "true");
		PlayerPrefs.SetString ("IsGunUnLock4", "true");
		Wait (1);
		// The panel has one subPanel clone per day, thirty in all, in day order, so days[13] is
		// day 14.
		DailyRewardSP[] days = Host.All.Where (g => g.name == "subPanel(Clone)").Select (g => g.GetComponent<DailyRewardSP> ()).ToArray ();
		Assert.Equal (30, days.Length);
		Assert.Equal (new [] { "1400", "2100" }, new [] { days [13].volumeTxt.text, days [20].volumeTxt.text });
		// With GameDay 3, days 1 and 2 show claimed, day 3 is the animated one and day 4 shows
		// unclaimed.
		Assert.Equal (new [] { true, true, false, false }, days.Take (4).Select (d => d.claimedObj.activeSelf));
		Assert.Equal (new [] { false, false, true, false }, days.Take (4).Select (d => d.anim.enabled));
		Assert.Equal (new [] { false, false, false, true }, days.Take (4).Select (d => d.unClaimedObj.activeSelf));
		Assert.Equal ("DAY 3", days [2].dayTxt.text);
		Wait (1.2f);
		Assert.Equal (0, Find ("DailyReward").transform.localPosition.x);
		Call ("DailyReward", "OnClaimReward");
		// Claiming day 3 stores the money at once: 250 + 150 = 400.
		Assert.Equal (400, PlayerPrefs.GetInt ("Money"));
		// After 5 s the day has advanced to 4, the panel has slid out to x 1500 and the next
		// reward time lies more than 23 hours ahead.
		Wait (5);
		Assert.Equal (4, PlayerPrefs.GetInt ("GameDay"));
		Assert.Equal ("400", Find<Text> ("moneyText").text);
		Assert.Equal ("Successfully Claimed", Find<Text> ("claimedMsg").text);
		Assert.Equal (1500, Find ("DailyReward").transform.localPosition.x);
		Assert.True (DateTime.Parse (PlayerPrefs.GetString ("DailyReward")) > DateTime.Now.AddHours (23));
	}

	[Fact]
	public void TheSoundButtonSwitchesIconAndSetting ()
	{
		OpenMenu ();
		Assert.Equal ("soundOn", Find<Image> ("SoundOnOff").sprite.name);
		// Each SwitchSound flips both the stored string and the icon, so two calls return to the
		// starting On state.
		Call ("SoundOnOff", "SwitchSound");
		Assert.Equal ("Off", PlayerPrefs.GetString ("Sound"));
		Assert.Equal ("soundOff", Find<Image> ("SoundOnOff").sprite.name);
		Call ("SoundOnOff", "SwitchSound");
		Assert.Equal ("On", PlayerPrefs.GetString ("Sound"));
		Assert.Equal ("soundOn", Find<Image> ("SoundOnOff").sprite.name);
	}
}
