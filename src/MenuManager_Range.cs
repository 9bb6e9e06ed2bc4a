/*
 * Drives the main menu: a title fill animation, a tap-to-play step that slides in stage selection,
 * and cycling through three stages whose lock state comes from PlayerPrefs strings. currentPage
 * holds the page, and CheckBackButton moves between the Menu, Selection and Exit pages on Escape
 * or No. Starting a stage writes the first level to PlayerPrefs and loads the Loading scene. Ads
 * are spaced by random delays and by static counters that keep their values across scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MenuManager_Range : MonoBehaviour
{
	public Image shooting, range;
	public GameObject mainChar;
	public GameObject taptoPlay;
	public GameObject bottomPanel;
	public GameObject middlePanel;
	/// <summary>
	/// Counts tap-to-play presses in a cycle of three and goes back to 0 once it reaches 3.
	/// </summary>
	public static int theSignCount;
	public static int specialAdsCount;

	private string currentPage;
	public GameObject gamePage, exitPage;
	//Stage Select
	public Image spRend;
	public Sprite lockSprite, playSprite;
	public Animator stage1Anim, stage2Anim, stage3Anim;
	/// <summary>
	/// 0 means the title page, with no stage shown. Values 1 to 3 pick the visible stage and build
	/// the IsStageLock key.
	/// </summary>
	private int stageIndex;
	public Text stageText;
	public Text stageLock2;
	public Text stageLock3;
	public GameObject nextBtn;

	void Awake ()
	{
		CheckSound ();
	}

	/// <summary>
	/// Reuses an existing MenuClipBg, moving it to the camera, and loads the MenuBg prefab only
	/// when none exists, so a second copy is never made.
	/// </summary>
	void CheckSound ()
	{
		if (FindObjectOfType<MenuClipBg> ()) {
			GameObject g = FindObjectOfType<MenuClipBg> ().gameObject;
			g.transform.position = Camera.main.transform.position;
			return;
		}
		GameObject g1 = Instantiate (Resources.Load ("MenuBg")) as GameObject;
		g1.transform.position = Camera.main.transform.position;
	}

	void Start ()
	{
		// Stage 1 is always stored as unlocked, so OnPlayBtn accepts it.
		PlayerPrefs.SetString ("IsStageLock1", "false");
		StartCoroutine (ShowAd ("menu", 0.45f, 0.75f));
		CheckStageIndex ();
		TweenTitle ();
		currentPage = "Menu";
	}

	void SendDataToGoogle ()
	{
	}


	IEnumerator ShowAd (string at, float xval, float yval)
	{
		// The float overload can return any delay between xval and yval, for example 0.45 to 0.75
		// s for the menu ad.
		yield return new WaitForSeconds (Random.Range (xval, yval));
		if (JAdController.instance) {
			JAdController.instance.ShowAd (at);
		}
	}

	void ShowGPlus ()
	{
	}

	void HideGPlus ()
	{
	}

	void ShowBanner ()
	{
		if (FindObjectOfType<JAdController> ())
			FindObjectOfType<JAdController> ().ShowBanner ();
	}

	void HideBanner ()
	{
		if (FindObjectOfType<JAdController> ())
			FindObjectOfType<JAdController> ().HideBanner ();
	}

	void ShowCBigAds ()
	{
		if (GameObject.Find ("AdController"))
			GameObject.Find ("AdController").SendMessage ("ShowCBigAds");
	}

	void TweenTitle ()
	{
		StartCoroutine (FillTitles ());
	}

	/// <summary>
	/// Fills shooting and then range by 0.01 per step, about 100 waits of at least 0.01 s each. The
	/// tap prompt appears one second after that.
	/// </summary>
	IEnumerator FillTitles ()
	{
		yield return new WaitForSeconds (0f);
		while (shooting.fillAmount < 1) {
			shooting.fillAmount += 0.01f;
			yield return new WaitForSeconds (0.01f);
		}
		while (range.fillAmount < 1) {
			range.fillAmount += 0.01f;
			yield return new WaitForSeconds (0.01f);
		}
		yield return new WaitForSeconds (1f);
		taptoPlay.SetActive (true);
	}

	public void OnPlayBtn ()
	{
		FindObjectOfType<PopUpLoader> ().LoadPopUp (PopUpLoader.thePopUps.click);
		if (BigAdHandler.isShowing)
			return;


		// A stage can start only when its IsStageLock value is exactly the string "false".
		if (PlayerPrefs.GetString ("IsStageLock" + stageIndex) != "false")
			return;
		// Stage is always 1 here, so the start level goes to key Level1: 1, 11 or 21 for stages 1,
		// 2 and 3.
		PlayerPrefs.SetInt ("Stage", 1);
		switch (stageIndex) {
		case 1:
			PlayerPrefs.SetInt ("Level" + (PlayerPrefs.GetInt ("Stage")), 1);
			break;
		case 2:
			PlayerPrefs.SetInt ("Level" + (PlayerPrefs.GetInt ("Stage")), 11);
			break;
		case 3:
			PlayerPrefs.SetInt ("Level" + (PlayerPrefs.GetInt ("Stage")), 21);
			break;
		}

		Application.LoadLevel ("Loading");
	}


	/// <summary>
	/// Reverses the slides from OnTapToPlay by moving the panels and the next button back to their
	/// off-screen positions.
	/// </summary>
	void OnTapBack ()
	{
		mainChar.GetComponent<Animator> ().SetInteger ("Index", 0);
		iTween.MoveTo (bottomPanel.gameObject, iTween.Hash ("y", -203.97f, "islocal", true, "time", 0.35f, "delay", 0.1f, "easetype", "linear"));
		iTween.MoveTo (middlePanel.gameObject, iTween.Hash ("x", 444f, "islocal", true, "time", 0.35f, "delay", 0.1f, "easetype", "linear"));
		iTween.MoveTo (nextBtn.gameObject, iTween.Hash ("x", 500f, "islocal", true, "time", 0.25f, "delay", 0.1f, "easetype", "linear"));
	}

	public void OnTapToPlay ()
	{
		FindObjectOfType<PopUpLoader> ().LoadPopUp (PopUpLoader.thePopUps.click);
		if (theSignCount >= 3)
			theSignCount = 0;

		if (theSignCount == 0 && FindObjectOfType<JGameServices> ()) {
		}
		theSignCount++;
		currentPage = "Selection";
		ShowGPlus ();
		ShowBanner ();
		taptoPlay.SetActive (false);
		mainChar.GetComponent<Animator> ().SetInteger ("Index", 1);
		// Selection always opens on stage 1.
		stageIndex = 1;
		iTween.MoveTo (bottomPanel.gameObject, iTween.Hash ("y", 0, "islocal", true, "time", 0.35f, "delay", 0.1f, "easetype", "linear"));
		iTween.MoveTo (middlePanel.gameObject, iTween.Hash ("x", 0, "islocal", true, "time", 0.35f, "delay", 0.1f, "easetype", "linear"));
		iTween.MoveTo (nextBtn.gameObject, iTween.Hash ("x", 0f, "islocal", true, "time", 0.25f, "delay", 0.1f, "easetype", "linear"));
		CheckStageIndex ();
		// Resets the title fills to 0, so FillTitles can play again when the user goes back to the
		// menu.
		range.fillAmount = 0;
		shooting.fillAmount = 0;



		ShowAdSpecial ();
	}

	void ShowAdSpecial ()
	{
		// While the counter is 0 or at least 3, a big ad is queued and the counter restarts at 1.
		// Otherwise a short-delay "levelsel" ad is shown and the counter goes up.
		if (specialAdsCount == 0 || specialAdsCount >= 3) {
			Invoke ("ShowCBigAds", 0.35f);
			specialAdsCount = 0;
			specialAdsCount++;
			HideBanner ();
			return;
		}
		StartCoroutine (ShowAd ("levelsel", 0f, 0.45f));
		specialAdsCount++;
	}

	public void OnYes ()
	{
		FindObjectOfType<PopUpLoader> ().LoadPopUp (PopUpLoader.thePopUps.click);
		Application.Quit ();
	}

	public void OnNo ()
	{
		FindObjectOfType<PopUpLoader> ().LoadPopUp (PopUpLoader.thePopUps.click);
		CheckBackButton ();
	}

	/// <summary>
	/// Moves one page back. Menu opens Exit, Exit returns to Menu, and Selection returns to Menu
	/// with stageIndex 0, which slides every stage card away through the default case.
	/// </summary>
	void CheckBackButton ()
	{
		switch (currentPage) {
		case "Menu":
			FindObjectOfType<PopUpLoader> ().LoadPopUp (PopUpLoader.thePopUps.click);
			currentPage = "Exit";
			gamePage.SetActive (false);
			exitPage.SetActive (true);
			HideBanner ();
			break;
		case "Selection":
			FindObjectOfType<PopUpLoader> ().LoadPopUp (PopUpLoader.thePopUps.click);
			currentPage = "Menu";
			TweenTitle ();
			stageIndex = 0;
			CheckStageIndex ();
			OnTapBack ();
			break;
		case "Exit":
			FindObjectOfType<PopUpLoader> ().LoadPopUp (PopUpLoader.thePopUps.click);
			currentPage = "Menu";
			gamePage.SetActive (true);
			exitPage.SetActive (false);
			break;
		}
	}


	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			CheckBackButton ();
		}
	}

	/// <summary>
	/// Clears the lock label of stage 2 or 3 once its key reads "false". It then shows the play or
	/// lock sprite for the current stage, and stage 1 always gets play.
	/// </summary>
	void CheckLock ()
	{
		if (PlayerPrefs.GetString ("IsStageLock2") == "false") {
			stageLock2.text = string.Empty;
		}
		if (PlayerPrefs.GetString ("IsStageLock3") == "false") {
			stageLock3.text = string.Empty;
		}
		switch (stageIndex) {
		case 1:
			spRend.sprite = playSprite;
			break;
		case 2:
			if (PlayerPrefs.GetString ("IsStageLock2") == "false") {
				spRend.sprite = playSprite;
			} else {
				spRend.sprite = lockSprite;
			}

			break;
		case 3:
			if (PlayerPrefs.GetString ("IsStageLock3") == "false") {
				spRend.sprite = playSprite;
			} else {
				spRend.sprite = lockSprite;
			}
			break;
		}
	}

	void CheckStageIndex ()
	{
		CheckLock ();
		// The chosen card gets animator Index 0 and slides to x 0 over 0.5 s. The other cards get
		// Index 1 and move to x 500 after a 0.5 s delay.
		switch (stageIndex) {
		case 1:
			stage1Anim.SetInteger ("Index", 0);
			stage2Anim.SetInteger ("Index", 1);
			stage3Anim.SetInteger ("Index", 1);
			iTween.MoveTo (stage1Anim.gameObject, iTween.Hash ("x", 0f, "islocal", true, "time", 0.5f, "delay", 0.1f, "easetype", "linear"));
			iTween.MoveTo (stage2Anim.gameObject, iTween.Hash ("x", 500f, "islocal", true, "time", 0.1f, "delay", 0.5f, "easetype", "linear"));
			iTween.MoveTo (stage3Anim.gameObject, iTween.Hash ("x", 500f, "islocal", true, "time", 0.1f, "delay", 0.5f, "easetype", "linear"));
			// Stage 1 shows the stage 2 lock label and hides the stage 3 label; stage 2 turns on
			// the stage 3 label; stage 3 hides the stage 2 label.
			stageLock3.gameObject.SetActive (false);
			stageLock2.gameObject.SetActive (true);
			break;
		case 2:
			stage2Anim.SetInteger ("Index", 0);
			stage3Anim.SetInteger ("Index", 1);
			stage1Anim.SetInteger ("Index", 1);
			iTween.MoveTo (stage2Anim.gameObject, iTween.Hash ("x", 0f, "islocal", true, "time", 0.5f, "delay", 0.1f, "easetype", "linear"));
			iTween.MoveTo (stage1Anim.gameObject, iTween.Hash ("x", 500f, "islocal", true, "time", 0.1f, "delay", 0.5f, "easetype", "linear"));
			iTween.MoveTo (stage3Anim.gameObject, iTween.Hash ("x", 500f, "islocal", true, "time", 0.1f, "delay", 0.5f, "easetype", "linear"));
			stageLock3.gameObject.SetActive (true);
			break;
		case 3:
			stage3Anim.SetInteger ("Index", 0);
			stage2Anim.SetInteger ("Index", 1);
			stage1Anim.SetInteger ("Index", 1);
			iTween.MoveTo (stage3Anim.gameObject, iTween.Hash ("x", 0f, "islocal", true, "time", 0.5f, "delay", 0.1f, "easetype", "linear"));
			iTween.MoveTo (stage2Anim.gameObject, iTween.Hash ("x", 500f, "islocal", true, "time", 0.1f, "delay", 0.5f, "easetype", "linear"));
			iTween.MoveTo (stage1Anim.gameObject, iTween.Hash ("x", 500f, "islocal", true, "time", 0.1f, "delay", 0.5f, "easetype", "linear"));
			stageLock2.gameObject.SetActive (false);
			break;

		default:
			stage2Anim.SetInteger ("Index", 1);
			stage3Anim.SetInteger ("Index", 1);
			stage1Anim.SetInteger ("Index", 1);
			iTween.MoveTo (nextBtn.gameObject, iTween.Hash ("x", 500f, "islocal", true, "time", 0.25f, "delay", 0.1f, "easetype", "linear"));
			iTween.MoveTo (stage1Anim.gameObject, iTween.Hash ("x", 500f, "islocal", true, "time", 0.25f, "delay", 0.1f, "easetype", "linear"));
			iTween.MoveTo (stage2Anim.gameObject, iTween.Hash ("x", 500f, "islocal", true, "time", 0.25f, "delay", 0.1f, "easetype", "linear"));
			iTween.MoveTo (stage3Anim.gameObject, iTween.Hash ("x", 500f, "islocal", true, "time", 0.25f, "delay", 0.1f, "easetype", "linear"));

			break;
		}
		// On the title page this reads "STAGE 0".
		stageText.text = "STAGE " + stageIndex;
	}

	public void HandleNextButton ()
	{
		FindObjectOfType<PopUpLoader> ().LoadPopUp (PopUpLoader.thePopUps.click);
		// Ignores presses while any stage card still has an iTween component, which means a tween
		// is still running, so slides never overlap.
		if (stage1Anim.GetComponent<iTween> () || stage2Anim.GetComponent<iTween> () || stage3Anim.GetComponent<iTween> ())
			return;
		// Cycles 1 → 2 → 3 → 1; from 0 it goes to 1.
		if (stageIndex >= 3)
			stageIndex = 1;
		else
			stageIndex++;
		CheckStageIndex ();
	}

	public void OnFacebook ()
	{
		FindObjectOfType<PopUpLoader> ().LoadPopUp (PopUpLoader.thePopUps.click);
		if (FindObjectOfType<JFacebook> ()) {
			FindObjectOfType<JFacebook> ().SignIn ();
		}
	}

	public void OnRate ()
	{
		FindObjectOfType<PopUpLoader> ().LoadPopUp (PopUpLoader.thePopUps.click);
		Application.OpenURL ("market://details?id=elverio.coconutshooter3d");
	}

	public void Achievements ()
	{
		FindObjectOfType<PopUpLoader> ().LoadPopUp (PopUpLoader.thePopUps.click);
		// Opens nothing while BigAdHandler.isShowing is true. The click sound has already played
		// by then.
		if (BigAdHandler.isShowing)
			return;
		Social.ShowAchievementsUI ();
	}

	public void Leaderboard ()
	{
		FindObjectOfType<PopUpLoader> ().LoadPopUp (PopUpLoader.thePopUps.click);
		if (BigAdHandler.isShowing)
			return;
		Social.ShowLeaderboardUI ();
	}

}
