// The game's scenes as Unity would load them: one builder per scene name the scripts load. Each
// creates the objects its scene's scripts look up or are wired to, named as the scripts find them
// or after the field they fill; art is blank placeholders.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Pairs each scene name the scripts load with the method that builds that scene's objects;
/// Program.Main calls Register before its first Host.Load, so every name must be registered before
/// it is loaded.
/// </summary>
public static class Scenes
{
	public static void Register ()
	{
		Host.Register ("Splash", Splash);
		Host.Register ("Menu", Menu);
		Host.Register ("Mode3", Mode3);
		Host.Register ("Range", Range);
		Host.Register ("Loading", Loading);
		Host.Register ("InGame", InGame);
	}

	/// <summary>
	/// Parents with worldPositionStays false, so a child keeps local position zero relative to its
	/// parent; a null parent leaves the object at the scene root. Activation comes last, so an
	/// object made inactive is already parented when it turns off.
	/// </summary>
	public static GameObject Make (string name, Transform parent = null, bool active = true)
	{
		GameObject g = new GameObject (name);
		if (parent) g.transform.SetParent (parent, false);
		g.SetActive (active);
		return g;
	}

	/// <summary>
	/// Returns the added component, not the object, so callers reach the object through .gameObject
	/// or .transform.
	/// </summary>
	public static T Make<T> (string name, Transform parent = null, bool active = true) where T : Component => Make (name, parent, active).AddComponent<T> ();

	/// <summary>
	/// Adds each listed component type, in the order given, to the object Host.Prefab returns;
	/// scenes then tune those components by type.
	/// </summary>
	public static GameObject Prefab (string name, params Type[] components)
	{
		GameObject g = Host.Prefab (name);
		foreach (Type t in components) g.AddComponent (t);
		return g;
	}

	/// <summary>
	/// The position is local to the parent because Make does not keep world position; for example,
	/// x 500 puts the object 500 units right of its parent.
	/// </summary>
	static GameObject Ui (string name, Transform parent, bool active = true, float x = 0, float y = 0)
	{
		GameObject g = Make (name, parent, active);
		g.AddComponent<RectTransform> ().localPosition = new Vector3 (x, y, 0);
		return g;
	}

	static Text Label (string name, Transform parent, string text = "")
	{
		Text t = Ui (name, parent).AddComponent<Text> ();
		t.text = text;
		return t;
	}

	/// <summary>
	/// A fill of 1 shows the whole image; the loading bars pass 0 so they start empty.
	/// </summary>
	static Image Picture (string name, Transform parent, float fill = 1)
	{
		Image i = Ui (name, parent).AddComponent<Image> ();
		i.fillAmount = fill;
		return i;
	}

	/// <summary>
	/// The Button sits on the same object as the Image, so the picture itself is what gets clicked.
	/// </summary>
	static Image ButtonPicture (string name, Transform parent)
	{
		Image i = Picture (name, parent);
		i.gameObject.AddComponent<Button> ();
		return i;
	}

	/// <summary>
	/// The name is the only thing that tells blank placeholders apart.
	/// </summary>
	static Texture2D Blank (string name)
	{
		Texture2D t = new Texture2D (64, 64);
		t.name = name;
		return t;
	}

	/// <summary>
	/// The sprite covers the whole 64 by 64 blank texture, with its pivot at the centre.
	/// </summary>
	static Sprite BlankSprite (string name) => Sprite.Create (Blank (name), new Rect (0, 0, 64, 64), new Vector2 (0.5f, 0.5f));

	/// <summary>
	/// The "MainCamera" tag makes this camera Camera.main, which PopUpLoader uses to place pop-ups.
	/// </summary>
	static Camera MainCamera (Vector3 position, Vector3 angles)
	{
		Camera cam = Make<Camera> ("MainCamera");
		cam.tag = "MainCamera";
		cam.transform.position = position;
		cam.transform.eulerAngles = angles;
		return cam;
	}

	/// <summary>A scene started directly sets up the run as Splash would.</summary>
	static void StartOfRun ()
	{
		// RunLong keeps AdController across loads, so finding it means Splash or an earlier scene
		// already set up the run; without this check a later scene would make a second set of ads,
		// services and prefs manager.
		if (GameObject.Find ("AdController")) return;
		Make<PrefSetUpManager> ("PrefSetUpManager");
		RunLong ();
	}

	/// <summary>The objects that live for the whole run: ads, game services, Facebook.</summary>
	static void RunLong ()
	{
		// Every ad component shares this one object, and the pages below are its children, so they
		// all survive scene loads together.
		GameObject ads = Make ("AdController");
		Object.DontDestroyOnLoad (ads);
		ads.AddComponent<JAdController> ();
		JAdsHandler handler = ads.AddComponent<JAdsHandler> ();
		BigAd2017 big = ads.AddComponent<BigAd2017> ();
		SmallAd2017 small = ads.AddComponent<SmallAd2017> ();
		MoreGame2017 more = ads.AddComponent<MoreGame2017> ();
		ads.AddComponent<JHeyZap> ();
		ads.AddComponent<JUnityAds> ();

		// The ad canvas and camera are off until an ad shows; the pages under them stay active.
		handler.canvas_Ads = Make<Canvas> ("canvas_Ads", ads.transform);
		handler.canvas_Ads.enabled = false;
		Transform canvas = handler.canvas_Ads.transform;
		// The ad camera is made inactive and kept as its GameObject.
		handler.camera_Ads = Make<Camera> ("camera_Ads", ads.transform, false).gameObject;
		handler.bigAd = Ui ("bigAd", canvas);
		handler.smallAd = Ui ("smallAd", canvas);
		handler.exitPage = Ui ("adsExitPage", canvas);
		GameObject moreGames = Ui ("moreGameContent", canvas);
		// The more-games page is the only entry in moreGameContent.
		handler.moreGameContent = new [] { moreGames };

		big.GuiTextuerHolder = Make<GUITexture> ("GuiTextuerHolder", ads.transform).gameObject;
		big.MObj = Ui ("MObj", handler.bigAd.transform);
		ButtonPicture ("adPicture", big.MObj.transform);
		small.adPic = ButtonPicture ("adPic", handler.smallAd.transform);
		// The more-games script shares the big ad's GUITexture holder rather than getting its own.
		more.GuiTextuerHolder = big.GuiTextuerHolder;
		more.ContentScorller = Ui ("ContentScorller", moreGames.transform);
		more.ParentObj = Ui ("ParentObj", moreGames.transform);
		// Unlike the big ad's MObj, this one starts inactive.
		more.MObj = Ui ("MObj", more.ParentObj.transform, false);
		ButtonPicture ("gamePicture", more.MObj.transform);
		more.exitSprite = ButtonPicture ("exitSprite", handler.exitPage.transform);
		more.featureSprite = ButtonPicture ("featureSprite", moreGames.transform);

		// Game services and Facebook also live for the whole run and are made once per run through
		// the same guard.
		Object.DontDestroyOnLoad (Make<JGameServices> ("JGameServices"));
		Object.DontDestroyOnLoad (Make<JFacebook> ("JFacebook"));
	}

	/// <summary>
	/// Splash sets up the run itself instead of going through StartOfRun.
	/// </summary>
	static void Splash ()
	{
		MainCamera (Vector3.zero, Vector3.zero);
		SplashLoader loader = Make<SplashLoader> ("SplashLoader");
		loader.bg = Make<GUITexture> ("bg", loader.transform);
		Make<PrefSetUpManager> ("PrefSetUpManager");
		RunLong ();
	}

	/// <summary>
	/// The camera's Animator and the EventMessenger on it point back to the Menu object, so camera
	/// animation events can reach the menu.
	/// </summary>
	static void Menu ()
	{
		StartOfRun ();
		Camera cam = MainCamera (new Vector3 (0, 1, -10), Vector3.zero);
		cam.gameObject.AddComponent<Animator> ();
		GameObject menuObj = Make ("Menu");
		cam.gameObject.AddComponent<EventMessenger> ().menuObj = menuObj;
		Transform ui = Make<Canvas> ("Canvas").transform;

		Menu menu = menuObj.AddComponent<Menu> ();
		menu.animatedCam = cam;
		// Panels start where their tweens take them from.
		menu.topObjMenu = Ui ("topObjMenu", ui, true, 0, 1203.97f);
		menu.rightObjMenu = Ui ("rightObjMenu", ui, true, 1203.97f);
		menu.SelectionTopButtons = Ui ("SelectionTopButtons", ui, true, 0, 227);
		menu.settingTopButtons = Ui ("settingTopButtons", ui, true, 0, 227);
		menu.storeRight = Ui ("storeRight", ui, true, 0, 227);
		menu.levelRight = Ui ("levelRight", ui, true, 0, 227);
		menu.nextButton = Ui ("nextButton", ui, true, 500);
		menu.preButton = Ui ("preButton", ui, true, -500);
		menu.pricObj = Ui ("pricObj", ui, true, 0, -500);
		menu.moneyText = Label ("moneyText", menu.topObjMenu.transform);
		// Exit, insufficient-money and gun message panels start hidden.
		menu.exitObj = Ui ("exitObj", ui, false);
		menu.inSuffientPanel = Ui ("inSuffientPanel", ui, false);
		menu.messagePanelGun = Ui ("messagePanelGun", ui, false);

		// The fifteen level textures are named level1 to level15, and levelsSprite gets fifteen
		// empty slots to match.
		menu.levelTexture = Enumerable.Range (1, 15).Select (i => Blank ("level" + i)).ToArray ();
		menu.levelsSprite = new Sprite [15];
		menu.lockTexture = Blank ("lock");
		menu.levelImage = Picture ("levelImage", menu.SelectionTopButtons.transform);
		menu.lockImage = Picture ("lockImage", menu.SelectionTopButtons.transform);
		menu.lockObj = Ui ("lockObj", menu.SelectionTopButtons.transform);
		menu.lockBtn = Ui ("lockBtn", menu.SelectionTopButtons.transform);
		menu.selectObj = Ui ("selectObj", menu.SelectionTopButtons.transform);

		// The gun camera starts inactive, so every gun under it is inactive in the hierarchy until
		// it is turned on.
		menu.gunCam = Make<Camera> ("gunCam", null, false).gameObject;
		// Six guns, gun0 to gun5, each paired with a price label at the same index; for example,
		// index 2 gives gun2 and a label reading "35000", while guns 0 and 1 cost 0.
		int[] prices = { 0, 0, 35000, 40000, 50000, 60000 };
		menu.guns = prices.Select ((p, i) => Make ("gun" + i, menu.gunCam.transform)).ToArray ();
		menu.priceObj = prices.Select ((p, i) => Label ("price" + i, menu.pricObj.transform, p + "").gameObject).ToArray ();
		menu.priceBtn = Ui ("priceBtn", menu.pricObj.transform);
		menu.buyBtn = Ui ("buyBtn", menu.pricObj.transform);
		menu.playBtn = Ui ("playBtn", menu.pricObj.transform);

		menu.LoadingObj = Ui ("LoadingObj", ui, false);
		// The loading bar starts at fill 0.
		menu.loadingImage = Picture ("loadingImage", menu.LoadingObj.transform, 0);
		menu.loadingPercent = Label ("loadingPercent", menu.LoadingObj.transform);
		menu.storeSuccessPage = Ui ("storeSuccessPage", ui, false);
		menu.storeText = Label ("storeText", menu.storeSuccessPage.transform);

		DailyRewardPanel (ui);
		SoundOnOff sound = Ui ("SoundOnOff", ui).AddComponent<SoundOnOff> ();
		sound.gameObject.AddComponent<Image> ();
		sound.onTexture = BlankSprite ("soundOn");
		sound.OffTexture = BlankSprite ("soundOff");
	}

	/// <summary>Daily rewards: day 0 unused; coins on most days, a gun to unlock every seventh.</summary>
	static void DailyRewardPanel (Transform ui)
	{
		GameObject panel = Ui ("DailyReward", ui, true, 1500);
		DailyReward reward = panel.AddComponent<DailyReward> ();
		SubTimer timer = panel.AddComponent<SubTimer> ();
		// The timer's pref key and dictionary key are both "DailyReward", counting down 24 hours
		// and 0 minutes; text "{0}" is a format string that the timer fills in.
		timer.prefString = timer.dicKeyType = "DailyReward";
		timer.keys = new [] { "DailyReward" };
		timer.text = "{0}";
		timer.updateDelay = 1;
		timer.hoursToGo = 24;
		timer.minuteToGo = 0;
		timer.timeTextUI = Label ("timeTextUI", panel.transform);

		reward.panelParent = Ui ("panelParent", panel.transform);
		reward.scrollerContent = (RectTransform)Ui ("scrollerContent", reward.panelParent.transform).transform;
		reward.middleObj = Ui ("middleObj", Ui ("middle", panel.transform).transform);
		reward.messageTxt = Label ("messageTxt", panel.transform);
		reward.claimedMsg = Label ("claimedMsg", panel.transform);
		// There are 31 entries, indexed by day 0 to 30. Days 7, 14, 21 and 28 unlock IsGunUnLock2
		// to IsGunUnLock5 (day / 7 + 1; for example, 14 gives 3), the same numbers as the four
		// priced guns in Menu. Every other day pays day times 50 coins; for example, day 3 pays
		// "150" and day 30 pays "1500".
		reward.rewardsDetails = Enumerable.Range (0, 31).Select (day => day > 0 && day % 7 == 0
			? new DailyRewardVolume { prefValue = "IsGunUnLock" + (day / 7 + 1), volume = "1", currentNType = 1, rewardAction = DailyRewardVolume.TypeOfAction.unlock }
			: new DailyRewardVolume { prefValue = "Money", volume = day * 50 + "" }).ToArray ();
		// Used when no entry fits: 100 coins.
		reward.defaultRewardDetail = new DailyRewardVolume { prefValue = "Money", volume = "100" };

		// The single day panel is an inactive template inside the scroller's grid.
		GameObject sub = Ui ("subPanel", Ui ("grid", reward.scrollerContent).transform, false);
		DailyRewardSP drsp = sub.AddComponent<DailyRewardSP> ();
		drsp.dayTxt = Label ("dayTxt", sub.transform);
		drsp.volumeTxt = Label ("volumeTxt", sub.transform);
		// Index 0 is the coins image and index 1 the unlock image, matching the currentNType 1
		// that unlock entries set.
		drsp.imageType = new [] { Make<RawImage> ("coins", sub.transform, false), Make<RawImage> ("unlock", sub.transform, false) };
		drsp.anim = sub.AddComponent<Animator> ();
		// The day panel's Animator starts disabled.
		drsp.anim.enabled = false;
		drsp.claimedObj = Ui ("claimedObj", sub.transform, false);
		drsp.unClaimedObj = Ui ("unClaimedObj", sub.transform, false);
		reward.subPanel = sub;
	}

	static void Mode3 ()
	{
		StartOfRun ();
		MainCamera (new Vector3 (0, 2, -12), Vector3.zero);
		GameObject bottle = Prefab ("Bottle", typeof (MeshRenderer), typeof (BoxCollider));
		GameObject bomb = Prefab ("Bomb", typeof (MeshRenderer), typeof (SphereCollider), typeof (Bomb));
		// The bomb is a trigger of radius 0.6. Its three Split children stack upward at 0.3, 0.6
		// and 0.9.
		bomb.GetComponent<SphereCollider> ().isTrigger = true;
		bomb.GetComponent<SphereCollider> ().radius = 0.6f;
		for (int i = 1; i <= 3; i++)
			Make ("Split" + i, bomb.transform).AddComponent<MeshRenderer> ().transform.localPosition = new Vector3 (0, 0.3f * i, 0);
		GameObject stone = Prefab ("Stone", typeof (MeshRenderer), typeof (Rigidbody), typeof (SphereCollider));
		// Stones are tagged "Stone" and have radius 0.2.
		stone.tag = "Stone";
		stone.GetComponent<SphereCollider> ().radius = 0.2f;

		Mode3Mananger manager = Make<Mode3Mananger> ("Mode3Mananger");
		manager.bottle = bottle;
		manager.bomb = bomb;
		manager.howManyBom = 2;
		manager.swipeTime = 1;
		Mode3LevelHandler handler = Make<Mode3LevelHandler> ("Mode3LevelHandler");
		// Eight points, point0 to point7, run along x from -7 to 7 in steps of 2 (i 3 gives -1),
		// at height 0.5 and depth 10. Mode3Mananger waits a frame before asking the handler to
		// place bottles, so the handler caches these points first.
		handler.points = Enumerable.Range (0, 8).Select (i => Make ("point" + i, handler.transform)).ToArray ();
		for (int i = 0; i < 8; i++) handler.points [i].transform.position = new Vector3 (-7 + 2 * i, 0.5f, 10);

		GameObject aim = Make ("DragForStonesDirection");
		// The aim point sits at the same depth as the points. LookMe turns the thrower, placed
		// behind at (0, 2, -5), toward it, and CreateAndApForce throws along that forward axis;
		// 2000 replaces the default force of 1000.
		aim.transform.position = new Vector3 (0, 1.5f, 10);
		aim.AddComponent<DragForStonesDirection> ();
		StoneController thrower = Make<StoneController> ("StoneController");
		thrower.transform.position = new Vector3 (0, 2, -5);
		thrower.stone = stone;
		thrower.forcetoApply = 2000;
		thrower.gameObject.AddComponent<LookMe> ().lookAtObj = aim;

		// LevelFail stays inactive until LevelFailByTime turns it on.
		GameObject screen = Make ("LevelFail", null, false);
		manager.levelFail = screen;
		LevelFail fail = screen.AddComponent<LevelFail> ();
		// These GUITextures are placed in screen fractions: the frame at 0.3, 0.25, the buttons in
		// a row at height 0.3, and sound near the top right at 0.9, 0.88.
		fail.frameGui = Gui ("frameGui", screen.transform, 0.3f, 0.25f);
		fail.titleGui = Gui ("titleGui", screen.transform, 0.37f, 0.7f);
		fail.playGui = Gui ("playGui", screen.transform, 0.35f, 0.3f);
		fail.homeGui = Gui ("homeGui", screen.transform, 0.45f, 0.3f);
		fail.moreGui = Gui ("moreGui", screen.transform, 0.55f, 0.3f);
		fail.soundGui = Gui ("soundGui", screen.transform, 0.9f, 0.88f);
	}

	static GUITexture Gui (string name, Transform parent, float x, float y)
	{
		GUITexture g = Make<GUITexture> (name, parent);
		g.transform.position = new Vector3 (x, y, 0);
		g.texture = Blank (name);
		return g;
	}

	static void Range ()
	{
		StartOfRun ();
		MainCamera (Vector3.zero, Vector3.zero);
		Make<PopUpLoader> ("PopUpLoader");
		Transform ui = Make<Canvas> ("Canvas").transform;
		MenuManager_Range menu = Make<MenuManager_Range> ("MenuManager_Range");
		// Both title pictures start at fill 0.
		menu.shooting = Picture ("shooting", ui, 0);
		menu.range = Picture ("range", ui, 0);
		menu.mainChar = Make<Animator> ("mainChar").gameObject;
		menu.taptoPlay = Ui ("taptoPlay", ui, false);
		menu.gamePage = Ui ("gamePage", ui);
		menu.exitPage = Ui ("exitPage", ui, false);
		// The bottom panel sits 203.97 below the game page, and the middle panel sits 444 to the
		// right; the stage animators sit a further 500 right inside it.
		menu.bottomPanel = Ui ("bottomPanel", menu.gamePage.transform, true, 0, -203.97f);
		menu.middlePanel = Ui ("middlePanel", menu.gamePage.transform, true, 444);
		menu.nextBtn = Ui ("nextBtn", menu.middlePanel.transform, true, 500);
		menu.spRend = Picture ("spRend", menu.bottomPanel.transform);
		menu.lockSprite = BlankSprite ("lockSprite");
		menu.playSprite = BlankSprite ("playSprite");
		menu.stage1Anim = Ui ("stage1Anim", menu.middlePanel.transform, true, 500).AddComponent<Animator> ();
		menu.stage2Anim = Ui ("stage2Anim", menu.middlePanel.transform, true, 500).AddComponent<Animator> ();
		menu.stage3Anim = Ui ("stage3Anim", menu.middlePanel.transform, true, 500).AddComponent<Animator> ();
		menu.stageText = Label ("stageText", menu.middlePanel.transform);
		// Only stages 2 and 3 carry a "LOCKED" label.
		menu.stageLock2 = Label ("stageLock2", menu.stage2Anim.transform, "LOCKED");
		menu.stageLock3 = Label ("stageLock3", menu.stage3Anim.transform, "LOCKED");
	}

	static void Loading ()
	{
		StartOfRun ();
		MainCamera (Vector3.zero, Vector3.zero);
		// The Loading script's text is a label on a fresh canvas.
		Make<Loading> ("Loading").loadingText = Label ("loadingText", Make<Canvas> ("Canvas").transform);
	}

	static void InGame ()
	{
		StartOfRun ();
		Camera cam = MainCamera (new Vector3 (0, 1.5f, 0), Vector3.zero);
		// DemoPlayerController finds the shake with GetComponent in its Start, so the shake must
		// sit on the same camera object.
		cam.gameObject.AddComponent<sfx_Camera_Shake> ();
		DemoPlayerController player = cam.gameObject.AddComponent<DemoPlayerController> ();
		// The gun is a camera child set right, down and forward, and it fires from its own
		// position and rotation, so shots follow the camera as the player turns it.
		Object_Gun gun = Make<Object_Gun> ("Object_Gun", cam.transform);
		gun.transform.localPosition = new Vector3 (0.3f, -0.2f, 0.5f);
		player.currentGunObject = gun.gameObject;
		GameObject bullet = Prefab ("Bullet", typeof (Object_Projectile), typeof (Explosion_Object), typeof (Rigidbody), typeof (SphereCollider), typeof (Light), typeof (TrailRenderer));
		// Layer 2 is Unity's built-in Ignore Raycast layer. The bullet's collider has radius 0.05.
		bullet.layer = 2;
		bullet.GetComponent<SphereCollider> ().radius = 0.05f;
		gun.projectileObject = bullet.transform;

		// Object_Gun.Fire finds this object by the name "EXPLOSION_Module" to add a cartridge, so
		// the name must stay exactly this.
		Explosion_Controller controller = Make<Explosion_Controller> ("EXPLOSION_Module");
		controller.explosionLabelObject = Prefab ("BulletHole", typeof (Object_Label), typeof (MeshRenderer)).transform;
		controller.explosionLabelObject.GetComponent<Renderer> ().sharedMaterial = new Material { name = "bulletHole" };
		controller.explosionCartridgeObject = Prefab ("Cartridge", typeof (MeshRenderer), typeof (Rigidbody)).transform;
		controller.explosionSoundObject = Prefab ("ExplosionSound", typeof (AudioSource)).transform;
		controller.defaultExplosionSound = new [] { new AudioClip { name = "blast1" }, new AudioClip { name = "blast2" } };
		controller.effectsRegistry = new [] { Prefab ("Smoke", typeof (ParticleSystem)).transform, Prefab ("Sparks", typeof (ParticleSystem)).transform };
		controller.objectsRegistry = new [] { Prefab ("Debris", typeof (MeshRenderer)).transform, Prefab ("Shell", typeof (MeshRenderer)).transform };
		Make<sfx_Object_Wind> ("WIND_CALCULATOR");
		// Five empty root objects are given these exact names.
		foreach (string parent in new [] { "_ExplCartridges", "_ExplLabelEffects", "_ExplSoundEffects", "_ExplEffects", "_ExplMiscEffects" })
			Make (parent);

		// One TargetController stands far ahead at depth 30. Two TargetController2 targets stand
		// at x -9 and 9, depth 12, each set as the other's OtherToActive; only the right one has
		// shouldbeRotateFirst.
		Target<TargetController> ("TargetController", new Vector3 (0, 1.5f, 30));
		TargetController2 left = Target<TargetController2> ("TargetController2", new Vector3 (-9, 1.5f, 12));
		left.OtherToActive = Target<TargetController2> ("OtherToActive", new Vector3 (9, 1.5f, 12));
		left.OtherToActive.OtherToActive = left;
		left.OtherToActive.shouldbeRotateFirst = true;
		// GameManager sets its static instance in Awake.
		Make<range_mode.GameManager> ("GameManager");
	}

	/// <summary>
	/// Each target gets an Animator, a thin 2 by 2 by 0.2 box facing the camera along z, and a
	/// Detonation_Type_Projectile so projectiles can react to it. The returned component is where
	/// Program.Show reads the private "hits" field.
	/// </summary>
	static T Target<T> (string name, Vector3 position) where T : Component
	{
		GameObject g = Make (name);
		g.transform.position = position;
		g.AddComponent<Animator> ();
		g.AddComponent<BoxCollider> ().size = new Vector3 (2, 2, 0.2f);
		g.AddComponent<Detonation_Type_Projectile> ();
		return g.AddComponent<T> ();
	}
}
