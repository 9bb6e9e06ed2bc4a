// Game services, Facebook, the rate panel and the small components.
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test loads the Menu scene, moves time forward with Wait, and then checks messages that were
/// logged or the state of components.
/// </summary>
public class SocialTests : Game
{
	[Fact]
	public void GameServicesSignInFiveSecondsAfterStart ()
	{
		Load ("Menu");
		// The two waits bracket the five-second mark: at 4.9 s nothing has been logged yet, and at
		// 5.1 s the sign-in message has appeared.
		Wait (4.9f);
		Assert.False (Logged ("You've successfully logged in"));
		Wait (0.2f);
		Assert.True (Logged ("You've successfully logged in"));
	}

	[Fact]
	public void FacebookInitialisesSignsInWithItsPermissionsAndShares ()
	{
		Load ("Menu");
		Wait (0.1f);
		Assert.True (Logged ("Facebook initialised"));
		JFacebook.instance.SignIn ();
		Wait (0.1f);
		Assert.True (Logged ("Facebook login succeeded"));
		// Assert.Equal compares the two sequences in order, so the permissions must come in
		// exactly this order.
		Assert.Equal (new [] { "public_profile", "email", "user_friends" }, FB.Permissions);
		JFacebook.instance.PostMsg ();
		Wait (0.1f);
		Assert.True (Logged ("Shared on Facebook"));

		GUITexture picture = Scenes.Make<GUITexture> ("avatar");
		Texture2D own = new Texture2D (8, 8), player = new Texture2D (16, 16);
		picture.texture = own;
		FacebookAvatar avatar = picture.gameObject.AddComponent<FacebookAvatar> ();
		// The test expects a nonzero first argument to put the player's texture on the picture,
		// and zero to restore the texture the picture had before.
		avatar.SetAvatar (1, player);
		Assert.Same (player, picture.texture);
		avatar.SetAvatar (0, player);
		Assert.Same (own, picture.texture);
	}

	[Fact]
	public void TheRatePanelsButtonsAnswerAPressOnThem ()
	{
		Load ("Menu");
		Wait (0.1f);
		// Builds a fresh panel each time it is called, so the rate case and the no case each start
		// from a panel nobody has touched.
		GameObject Panel ()
		{
			GameObject panel = Scenes.Make ("MessagePanel");
			Animator anim = panel.AddComponent<Animator> ();
			panel.AddComponent<MessagePanel> ().anim = anim;
			string[] messages = { "OnRate", "OnNo", "OnSignInFacebook", "OnSignIn", "OnNothing" };
			for (int i = 0; i < messages.Length; i++) {
				Button3D button = Scenes.Make<Button3D> (messages [i], panel.transform);
				// x = 2 * i - 4 places the five buttons at -4, -2, 0, 2 and 4, so no two buttons
				// share a spot.
				button.transform.position = new Vector3 (2 * i - 4, 1, 0);
				button.gameObject.AddComponent<BoxCollider> ();
				button.messageTo = panel;
				button.msg = messages [i];
			}
			return panel;
		}
		GameObject rate = Panel ();
		// Pressing a button whose message has no handler must not cause errors, which is checked
		// with Errors further on.
		ClickAt (Find ("OnNothing"));
		ClickAt (Find ("OnSignInFacebook"));
		ClickAt (Find ("OnSignIn"));
		Wait (0.1f);
		Assert.True (Logged ("Facebook: share"));
		Assert.True (Logged ("You've successfully logged in"));
		Assert.Empty (Errors);
		ClickAt (Find ("OnRate"));
		Assert.True (Logged ("OpenURL market://details?id=elverio.coconutshooter3d"));
		Assert.Equal (1, PlayerPrefs.GetInt ("IsRated"));
		// After the rate press, Index is 1 by 0.6 s and the panel is gone by 1.1 s.
		Wait (0.6f);
		Assert.Equal (1, rate.GetComponent<Animator> ().GetInteger ("Index"));
		Wait (0.5f);
		// A destroyed Unity object converts to false, so this checks that the panel was destroyed.
		Assert.False (rate);

		GameObject no = Panel ();
		ClickAt (Find ("OnNo"));
		Assert.Equal (1, no.GetComponent<Animator> ().GetInteger ("Index"));
		Wait (0.4f);
		// After the no press, the panel still exists at 0.4 s and is gone by 0.5 s.
		Assert.True (no);
		Wait (0.1f);
		Assert.False (no);
	}

	[Fact]
	public void SmallComponentsDoTheirOneThing ()
	{
		Load ("Menu");
		Wait (0.1f);
		AnimMessanger messenger = Scenes.Make<AnimMessanger> ("AnimMessanger");
		messenger.anim = messenger.gameObject.AddComponent<Animator> ();
		messenger.anim.SetInteger ("Index", 2);
		messenger.ChangeAnimation ();
		// ChangeAnimation is expected to negate the index, so 2 becomes -2.
		Assert.Equal (-2, messenger.anim.GetInteger ("Index"));

		Camera.main.SendMessage ("SayToEnableGunCam");
		Assert.True (Find ("gunCam").activeSelf);
		Assert.Equal (30, Camera.main.fieldOfView);
		Camera.main.SendMessage ("SayToDisableGunCam");
		Assert.False (Find ("gunCam").activeSelf);
		Assert.Equal (60, Camera.main.fieldOfView);

		LookMe looker = Scenes.Make<LookMe> ("LookMe");
		looker.lookAtObj = Scenes.Make ("target");
		looker.lookAtObj.transform.position = new Vector3 (5, 0, 0);
		MeshRenderer mesh = Scenes.Make<MeshRenderer> ("mesh");
		mesh.gameObject.AddComponent<SortingTheMesh> ().sortNo = 3;
		Wait (0.04f);
		Assert.Equal (Vector3.right, looker.transform.forward);
		looker.lookAtObj.transform.position = new Vector3 (0, 0, -5);
		Wait (0.04f);
		Assert.Equal (new Vector3 (0, 0, -1), looker.transform.forward);
		Assert.Equal (3, mesh.sortingOrder);

		LevelHandler level = Scenes.Make<LevelHandler> ("LevelHandler");
		GameObject shelf = Scenes.Make ("shelf");
		// The null gap checks that DropBottle skips missing entries, and Where (b => b) leaves
		// nulls out of the checks.
		level.bottle = new [] { Scenes.Make ("bottle1", shelf.transform), null, Scenes.Make ("bottle2", shelf.transform) };
		level.DropBottle ();
		Assert.All (level.bottle.Where (b => b), b => Assert.Null (b.transform.parent));
		Wait (0.5f);
		// Ending below -1 after 0.5 s shows that the bottles fall once they are detached from the
		// shelf.
		Assert.All (level.bottle.Where (b => b), b => Assert.True (b.transform.position.y < -1));
	}
}
