// The shooting-range menu and loading scenes, and the range's video reward.
using System.Linq;
using Facebook.Unity;
using Heyzap;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RangeTests : Game
{
	static void OpenRange ()
	{
		Load ("Range");
		Wait (0.1f);
	}

	/// <summary>
	/// Tap calls a method on the range menu object, the way its buttons do.
	/// </summary>
	static void Tap (string method) => Call ("MenuManager_Range", method);
	static string StageText => Find<Text> ("stageText").text;

	[Fact]
	public void TheTitleFillsThenTapToPlayShowsTheFirstStage ()
	{
		WWW.root = AdServer;
		OpenRange ();
		Wait (1);
		// The two title images fill in turn: at 1 s "shooting" is partly filled while "range" is
		// still empty, and by 5 s "range" is full and the tap prompt shows.
		Assert.InRange (Find<Image> ("shooting").fillAmount, 0.3f, 0.7f);
		Assert.Equal (0, Find<Image> ("range").fillAmount);
		Wait (4);
		Assert.True (Find<Image> ("range").fillAmount >= 1);
		Assert.True (Find ("taptoPlay").activeSelf);
		Tap ("OnTapToPlay");
		Assert.False (Find ("taptoPlay").activeSelf);
		// Tapping to play resets both fills to 0, shows stage 1 and sets the character's Index to
		// 1.
		Assert.Equal (0, Find<Image> ("shooting").fillAmount);
		Assert.Equal (0, Find<Image> ("range").fillAmount);
		Assert.Equal ("STAGE 1", StageText);
		Assert.Equal (1, Index ("mainChar"));
		Assert.Contains ("Banner shown top", HeyzapAds.Calls);
		Wait (0.6f);
		// Comparing to three decimal places lets the panels settle to 0 without an exact float
		// match.
		Assert.Equal (0, Find ("middlePanel").transform.localPosition.x, 3);
		Assert.Equal (0, Find ("stage1Anim").transform.localPosition.x, 3);
		Assert.Equal (0, Find ("bottomPanel").transform.localPosition.y, 3);
		Assert.True (Find ("bigAd").activeSelf);
		Call ("AdController", "OnCloseBigAd");
		Call ("AdController", "OnCloseBigAd");
		// After the big ad is closed, Escape and another tap to play must not bring it back within
		// 0.6 s.
		Key ("Escape");
		Tap ("OnTapToPlay");
		Wait (0.6f);
		Assert.False (Find ("bigAd").activeSelf);
	}

	[Fact]
	public void StagesCycleAndOnlyAnUnlockedStageStarts ()
	{
		OpenRange ();
		Tap ("OnTapToPlay");
		// A Next tapped straight after tap to play leaves stage 1, while one tapped 0.7 s later
		// moves on, so Next waits less than 0.7 s between steps.
		Tap ("HandleNextButton");
		Assert.Equal ("STAGE 1", StageText);
		Wait (0.7f);
		Tap ("HandleNextButton");
		Assert.Equal ("STAGE 2", StageText);
		Assert.Equal ("lockSprite", Find<Image> ("spRend").sprite.name);
		Assert.Equal ("LOCKED", Find<Text> ("stageLock2").text);
		Tap ("OnPlayBtn");
		Wait (0.1f);
		// Playing a locked stage stays in Range.
		Assert.Equal ("Range", Application.loadedLevelName);
		Wait (0.6f);
		Tap ("HandleNextButton");
		Assert.Equal ("STAGE 3", StageText);
		Wait (0.7f);
		Tap ("HandleNextButton");
		// After stage 3 the stages wrap to stage 1.
		Assert.Equal ("STAGE 1", StageText);
		// A stage is unlocked by the string "false" under IsStageLock2; the next visit to stage 2
		// shows the play sprite and blank lock text.
		PlayerPrefs.SetString ("IsStageLock2", "false");
		Wait (0.7f);
		Tap ("HandleNextButton");
		Assert.Equal ("playSprite", Find<Image> ("spRend").sprite.name);
		Assert.Equal ("", Find<Text> ("stageLock2").text);
		// While a big ad shows, Play is ignored; the flag is cleared right after so the next Play
		// counts.
		BigAdHandler.isShowing = true;
		Tap ("OnPlayBtn");
		BigAdHandler.isShowing = false;
		Wait (0.1f);
		Assert.Equal ("Range", Application.loadedLevelName);
		Tap ("OnPlayBtn");
		Wait (0.1f);
		// Playing stage 2 stores 11 under Level1 and loads the Loading scene.
		Assert.Equal (11, PlayerPrefs.GetInt ("Level1"));
		Assert.Equal ("Loading", Application.loadedLevelName);
	}

	[Fact]
	public void BackWalksSelectionMenuExitAndYesQuits ()
	{
		OpenRange ();
		Tap ("OnTapToPlay");
		Key ("Escape");
		// The first Escape from stage selection goes back to stage 0 without opening the exit
		// page.
		Assert.Equal ("STAGE 0", StageText);
		Assert.False (Find ("exitPage").activeSelf);
		Key ("Escape");
		Assert.True (Find ("exitPage").activeSelf);
		Assert.False (Find ("gamePage").activeSelf);
		Tap ("OnNo");
		Assert.False (Find ("exitPage").activeSelf);
		Assert.True (Find ("gamePage").activeSelf);
		Key ("Escape");
		Assert.False (Logged ("Quit"));
		// Escape reopens the exit page after No closed it, and only Yes logs the quit.
		Tap ("OnYes");
		Assert.True (Logged ("Quit"));
	}

	[Fact]
	public void RateFacebookLeaderboardAndAchievementsEachPlayTheClick ()
	{
		OpenRange ();
		Tap ("OnRate");
		Tap ("OnFacebook");
		Tap ("Leaderboard");
		Tap ("Achievements");
		Wait (0.1f);
		Assert.True (Logged ("OpenURL market://details?id=elverio.coconutshooter3d"));
		Assert.True (FB.IsLoggedIn);
		Assert.Contains ("user_friends", FB.Permissions);
		Assert.True (Logged ("Social: leaderboard shown") && Logged ("Social: achievements shown"));
		GameObject[] clicks = Host.All.Where (g => g.name == "Click(Clone)").ToArray ();
		Assert.Equal (4, clicks.Length);
		// Each of the four taps leaves one Click clone at the camera's position.
		Assert.All (clicks, c => Assert.Equal (Camera.main.transform.position, c.transform.position));
	}

	[Fact]
	public void LoadingCyclesItsDotsKeepsOneMusicAndLoadsInGame ()
	{
		OpenRange ();
		// The menu music object found in Range must be the same one after Loading loads, moved to
		// that scene's camera, with no second copy made.
		GameObject music = Host.All.Single (g => g.GetComponent<MenuClipBg> ());
		Load ("Loading");
		Assert.Equal (Camera.main.transform.position, music.transform.position);
		Assert.Single (Host.All, g => g.GetComponent<MenuClipBg> ());
		string[] seen = new string [10];
		// Ten samples 0.06 s apart see the text from no dots up to seven, and never eight, so the
		// dots wrap after seven.
		for (int i = 0; i < 10; i++) {
			seen [i] = Find<Text> ("loadingText").text;
			Wait (0.06f);
		}
		Assert.Contains ("LOADING", seen);
		Assert.Contains ("LOADING.......", seen);
		Assert.DoesNotContain ("LOADING........", seen);
		// Loading is still showing 2.0 s after it was loaded and InGame is loaded by 2.2 s; the
		// music object is still alive.
		Wait (1.3f);
		Assert.Equal ("Loading", Application.loadedLevelName);
		Wait (0.2f);
		Assert.Equal ("InGame", Application.loadedLevelName);
		Assert.True (music);
	}

	[Fact]
	public void ARewardedVideoInTheRangeCreditsItsCoins ()
	{
		Load ("InGame");
		Wait (0.1f);
		Object.FindObjectOfType<JUnityAds> ().GiveRewards ();
		Wait (1.1f);
		Assert.Equal (250, PlayerPrefs.GetInt ("Money"));
		Object.FindObjectOfType<JUnityAds> ().ShowAds ();
		Wait (1.1f);
		Assert.Equal (250, PlayerPrefs.GetInt ("Money"));
	}
}
