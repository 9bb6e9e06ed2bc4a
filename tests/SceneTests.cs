// The start: each scene as the program loads it, and the flows between scenes.
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTests : Game
{
	[Theory]
	[InlineData ("Splash")]
	[InlineData ("Menu")]
	[InlineData ("Mode3")]
	[InlineData ("Range")]
	[InlineData ("Loading")]
	[InlineData ("InGame")]
	public void EachSceneRunsWithNoError (string scene)
	{
		Load (scene);
		Wait (3);
		// Every log line starting with "Error" fails the scene, over its first three seconds.
		Assert.Empty (Errors);
	}

	[Fact]
	public void SplashFillsTheScreenThenLoadsMenuKeepingTheRunLongObjects ()
	{
		Load ("Splash");
		Wait (0.1f);
		// The splash background must cover the whole 1280 × 800 screen.
		Assert.Equal (new Rect (0, 0, 1280, 800), Find<GUITexture> ("bg").GetScreenRect ());
		Wait (3.8f);
		// The splash is still showing at 3.9 s and Menu is loaded by 4.1 s.
		Assert.Equal ("Splash", Application.loadedLevelName);
		Wait (0.2f);
		Assert.Equal ("Menu", Application.loadedLevelName);
		// SplashLoader is gone after the load, while the three objects that run the ads and
		// services are still found.
		Assert.Null (Find ("SplashLoader"));
		foreach (string kept in new [] { "AdController", "JGameServices", "JFacebook" })
			Assert.NotNull (GameObject.Find (kept));
	}

	[Fact]
	public void RangePlayLoadsLoadingThenInGameWithOneMenuMusic ()
	{
		Load ("Range");
		Wait (0.1f);
		Call ("MenuManager_Range", "OnTapToPlay");
		Call ("MenuManager_Range", "OnPlayBtn");
		Wait (0.1f);
		Assert.Equal ("Loading", Application.loadedLevelName);
		Wait (1.8f);
		// Loading is still the scene 1.9 s after play and InGame by 2.2 s, with a single
		// menu-music object.
		Assert.Equal ("Loading", Application.loadedLevelName);
		Wait (0.3f);
		Assert.Equal ("InGame", Application.loadedLevelName);
		Assert.Single (Host.All, g => g.GetComponent<MenuClipBg> ());
	}

	[Fact]
	public void MenuLevelAndGunChoiceReachMode3 ()
	{
		Load ("Menu");
		Call ("Menu", "PlayAtMenu");
		Call ("Menu", "OnClickSelect");
		Call ("Menu", "OnLoadLevel");
		Wait (2.5f);
		Assert.Equal ("Mode3", Application.loadedLevelName);
		// With no level or gun changed, the default level 1 is the one played.
		Assert.Equal (1, PlayerPrefs.GetInt ("Level"));
	}
}
