// The stone-throwing scene: placing the level, aiming and throwing, bombs, the level-fail screen.
using System.Linq;
using Heyzap;
using UnityEngine;
using Xunit;

public class Mode3Tests : Game
{
	/// <summary>
	/// Placed finds instances by the "(Clone)" suffix instantiation gives their names.
	/// </summary>
	static GameObject[] Placed (string prefab) => Host.All.Where (g => g.name == prefab + "(Clone)").ToArray ();
	static Mode3Mananger Manager => Object.FindObjectOfType<Mode3Mananger> ();
	/// <summary>
	/// Maps an x position to a slot with (x + 7) / 2 rounded: x = −7 gives slot 0 and x = 7 gives
	/// slot 7, so the eight slots are 0 to 7.
	/// </summary>
	static int Point (GameObject placed) => (int)System.Math.Round ((placed.transform.position.x + 7) / 2);

	static void ClickOn (string gui)
	{
		// Clicks the centre of a GUITexture's screen rectangle: a rect at 448, 240 sized 78 × 180
		// is clicked at 487, 330.
		Rect r = Find<GUITexture> (gui).GetScreenRect ();
		Click (r.x + r.width / 2, r.y + r.height / 2);
	}

	[Fact]
	public void WithBombsTheLevelIsPlacedOneEvery032SecondsWithASound ()
	{
		Load ("Mode3");
		Wait (0.5f);
		// With bombs the level is placed one object at a time: two are down after 0.5 s, and all
		// six bottles and two bombs by 3 s.
		Assert.Equal (2, Placed ("Bottle").Length + Placed ("Bomb").Length);
		Wait (2.5f);
		Assert.Equal (6, Placed ("Bottle").Length);
		Assert.Equal (2, Placed ("Bomb").Length);
		Assert.Equal (8, Host.Logs.Count (l => l.StartsWith ("PlayClipAtPoint bottlePlace")));
		// Sorted together, the slots of bottles and bombs must be exactly 0 to 7, so each slot is
		// filled once and none twice.
		Assert.Equal (Enumerable.Range (0, 8), Placed ("Bottle").Concat (Placed ("Bomb")).Select (Point).OrderBy (p => p));
	}

	[Fact]
	public void WithoutBombsEveryPointIsFilledAtOnce ()
	{
		Load ("Mode3");
		// howManyBom is set to 0 before the scene's first update at 0.04 s, which is when all
		// eight bottles must already be there.
		Manager.howManyBom = 0;
		Wait (0.04f);
		Assert.Equal (8, Placed ("Bottle").Length);
		Assert.Empty (Placed ("Bomb"));
	}

	/// <summary>
	/// For one bomb only the count is checked; with three bombs the second lowest bomb slot is 3 at
	/// level 3 and 4 at level 12, so the level changes the pick.
	/// </summary>
	[Theory]
	[InlineData (1, 1, 3)]
	[InlineData (3, 3, 3)]
	[InlineData (3, 12, 4)]
	public void TheBombCountPicksThePoints (int bombs, int level, int pointAfterFirst)
	{
		Load ("Mode3");
		// The level is written after Load but before the wait, in time for the placement.
		PlayerPrefs.SetInt ("Level", level);
		Manager.howManyBom = bombs;
		Wait (3);
		int[] points = Placed ("Bomb").Select (Point).OrderBy (p => p).ToArray ();
		Assert.Equal (bombs, points.Length);
		if (bombs == 3) Assert.Equal (pointAfterFirst, points [1]);
	}

	[Fact]
	public void TheAimFollowsThePointerAndAStoneFliesOnlyAfterSwipeTime ()
	{
		Load ("Mode3");
		// The first click only aims: the aim moves to the pointer's world point at depth 22 with
		// its y held at 1.5, and no stone is thrown yet.
		Click (900, 100);
		GameObject aim = Find ("DragForStonesDirection");
		Vector3 expected = Camera.main.ScreenToWorldPoint (new Vector3 (900, 100, 22));
		Assert.Equal (expected.x, aim.transform.position.x, 3);
		Assert.Equal (1.5f, aim.transform.position.y);
		Assert.Empty (Placed ("Stone"));
		Wait (1);
		Click (900, 100);
		GameObject stone = Placed ("Stone").Single ();
		Wait (0.2f);
		Vector3 thrower = Find ("StoneController").transform.position;
		// Both vectors are unit length, so a dot product above 0.99 keeps the stone within about 8
		// degrees of the line from thrower to aim.
		Assert.True (Vector3.Dot ((stone.transform.position - thrower).normalized, (aim.transform.position - thrower).normalized) > 0.99f);
	}

	[Fact]
	public void AStoneHittingABombBreaksItAndFailsTheLevel ()
	{
		Load ("Mode3");
		Wait (3);
		GameObject bomb = Placed ("Bomb").First ();
		Assert.False (Find ("LevelFail").activeSelf);
		ClickAt (bomb);
		Wait (0.6f);
		Assert.True (Find ("LevelFail").activeSelf);
		Assert.True (Manager.stopStoning);
		// One hit bomb fails the level, stops stoning and stores a score of 1000 and one bottle
		// shot.
		Assert.Equal (1000, PlayerPrefs.GetInt ("Score"));
		Assert.Equal (1, PlayerPrefs.GetInt ("bottleShooted"));
		Assert.True (Logged ("PlayClipAtPoint explosion") && Logged ("PlayClipAtPoint BottleBreak"));
		Assert.Equal (bomb.transform.position + new Vector3 (0, 2.25f, 0), Find ("SmallExplosion(Clone)").transform.position);
		Assert.False (bomb.GetComponent<MeshRenderer> ().enabled);
		Assert.Null (bomb.transform.parent);
		Transform piece = bomb.transform.Find ("Split1");
		Assert.Equal (0.1f, piece.GetComponent<Rigidbody> ().mass);
		bomb.GetComponent<Bomb> ().SplitTheBottle ();
		// A second SplitTheBottle call leaves the score at 1000, so one bomb scores once.
		Assert.Equal (1000, PlayerPrefs.GetInt ("Score"));
		Wait (2);
		Assert.Null (Find ("SmallExplosion(Clone)"));
		// Destroyed Unity objects compare false, so these show the bomb and its piece are gone
		// after 2 s.
		Assert.False (bomb);
		Assert.False (piece);
		Click (640, 100);
		// Once stoning has stopped, a further click adds no second stone.
		Assert.Empty (Placed ("Stone").Skip (1));
	}

	[Fact]
	public void TheLevelFailScreenIsSizedShowsItsAdsAndItsButtonsWork ()
	{
		WWW.root = AdServer;
		Load ("Mode3");
		Wait (11);
		Call ("Mode3Mananger", "LevelFailByTime");
		Wait (2);
		Rect play = Find<GUITexture> ("playGui").GetScreenRect (), frame = Find<GUITexture> ("frameGui").pixelInset;
		// Values are rounded to three places so float noise in the screen-size scaling does not
		// fail the exact comparison.
		Assert.Equal (new [] { 448f, 240, 78, 180 }, new [] { play.x, play.y, play.width, play.height }.Select (v => (float)System.Math.Round (v, 3)));
		Assert.Equal (new [] { 494f, 386 }, new [] { frame.width, frame.height }.Select (v => (float)System.Math.Round (v, 3)));
		Assert.Contains ("Banner shown top", HeyzapAds.Calls);
		Assert.True (Find ("smallAd").activeSelf);
		Assert.True (Find<UnityEngine.UI.Canvas> ("canvas_Ads").enabled);
		Assert.Contains ("Interstitial shown", HeyzapAds.Calls);

		// 540, 200 lies outside the play button's rect, which spans x 448–526 and y 240–420, so
		// this click must leave the scene and the fail screen as they are.
		Click (540, 200);
		Assert.Equal ("Mode3", Application.loadedLevelName);
		Assert.True (Find ("LevelFail").activeSelf);
		ClickOn ("moreGui");
		Assert.True (Find ("moreGameContent").activeSelf);
		ClickOn ("playGui");
		Assert.True (Logged ("PlayClipAtPoint LoadGun"));
		Assert.False (Find ("LevelFail").activeSelf);

		// Over fails 2 to 4 the interstitial shows on the second and third, and the fourth shows
		// the post-level rewarded video instead.
		for (int fail = 2; fail <= 4; fail++) {
			Wait (11);
			HeyzapAds.Calls.Clear ();
			Call ("Mode3Mananger", "LevelFailByTime");
			Wait (2);
			Assert.Equal (fail < 4, HeyzapAds.Calls.Contains ("Interstitial shown"));
			Assert.Equal (fail == 4, HeyzapAds.Calls.Contains ("Incentivized shown post-level"));
			if (fail < 4) ClickOn ("playGui");
		}
		ClickOn ("homeGui");
		Assert.Equal ("Menu", Application.loadedLevelName);
	}
}
