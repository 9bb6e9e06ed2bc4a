/*
 * Drives the main menu scene: it sets first-run defaults in PlayerPrefs, slides UI panels with
 * iTween, and switches the camera Animator's "Index" for each screen (main, level/gun selection,
 * settings, store). Level and gun browsing share the fields currentLevelNo and currentGunIndex,
 * and CheckCurrentLevel and CheckGunIndex redraw lock, price and play/buy buttons from them.
 * Purchases, rewarded video and gun buys all change the "Money" pref and then call
 * UpdateMoneyText. OnLoadLevel saves the chosen gun, runs a timed loading bar and loads the
 * "Mode3" scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;
using System.Text;
using System;
using Billing;



public class Menu : MonoBehaviour
{
	public Camera animatedCam;
	public GameObject rightObjMenu; 
	public GameObject topObjMenu; 

	
	/// <summary>
	/// Set in Awake to the last Menu that woke, so other scripts can reach this component.
	/// </summary>
	public static Menu instance;
	public Texture2D[] levelTexture;
	public Texture2D lockTexture;
	private Sprite lockSprite;
	public Image lockImage;
	
	public Text moneyText;
	/// <summary>
	/// Static, so the count survives scene reloads and the ad cadence carries across visits to this
	/// menu.
	/// </summary>
	public static int specialAdsCount;
	public GameObject exitObj;
	
	
	//Anim Menu 
	public GameObject SelectionTopButtons;
	public GameObject settingTopButtons;
	public GameObject storeRight;
	
	public GameObject inSuffientPanel;
	public GameObject messagePanelGun;
	public GameObject levelRight;
	public GameObject nextButton;
	public GameObject preButton;
	public GameObject pricObj;
	public GameObject priceBtn;
	public GameObject buyBtn;
	public GameObject playBtn;
	
	[HideInInspector]
	public Sprite[] levelsSprite;
	public Image levelImage;
	
	private int currentLevelNo;
	public GameObject lockObj;
	public GameObject lockBtn;
	public GameObject selectObj;
	
	public GameObject gunCam;
	public GameObject[] priceObj;
	/// <summary>
	/// Indexed by currentGunIndex; guns 0 and 1 cost nothing, and CheckGunIndex only shows a price
	/// for indexes above 1.
	/// </summary>
	private int[] priceOfGun = {0,0,35000,40000,50000,60000};
	private int currentGunIndex;
 	
 	//loading
 	public Image loadingImage;
	public Text loadingPercent;
	public GameObject LoadingObj;
	
	
	//store Success 
	public GameObject storeSuccessPage;
	public Text storeText;
	/// <summary>
	/// Set by WatchVideoToGet20Coins; case 4 of ItemPurchaseSuccessfully grants coins only when
	/// this is true.
	/// </summary>
	private bool isPurchaseClick;
	
	public GameObject[] guns  ;
	
	
	void Awake ()
	{
		instance = this;
		ConvertLevelTexture();
	}

	void Start ()
	{
		// PlayerPrefs.GetInt returns 0 for a missing key, so a 0 means first launch and the
		// defaults are written here.
		if(PlayerPrefs.GetInt("Level") == 0)
		{
			PlayerPrefs.SetInt("Level" , 1);
		}
		if(PlayerPrefs.GetInt("Gun") == 0)
		{
			PlayerPrefs.SetInt("Gun" , 1);
		}
		if(PlayerPrefs.GetInt("FirstTimeCoins") == 0)
		{
			PlayerPrefs.SetInt("FirstTimeCoins" , 1);
			PlayerPrefs.SetInt("Money" , PlayerPrefs.GetInt("Money")+ 250);
		}
		
		// "Com" makes the menu open straight on the level/gun selection screen; any other value
		// shows the animated main menu.
		if(PlayerPrefs.GetString("ComeFrom") == "Com")
		{
			LoadGunSelection();
			ShowAdSpecialAtSel();
			ShowGPlus();
		}
		else 
		{
			ShowAdSpecialAtMenu();
			AnimatedMenu();
		}
		
		SendDataToGoogle();
		
		
		// Reset so that the next load of this scene shows the main menu unless the value is set to
		// "Com" again.
		PlayerPrefs.SetString("ComeFrom" , "Menu");

		currentLevelNo = PlayerPrefs.GetInt("Level");
		
		currentGunIndex	 = PlayerPrefs.GetInt("Gun");
		
		// Runs again because LoadGunSelection may already have called CheckGunIndex while
		// currentGunIndex still held its initial 0.
		CheckGunIndex();
				

		CheckCurrentLevel();
		UpdateMoneyText();
		HideBanner();
	}
	
	/// <summary>
	/// levelTexture must have at least as many entries as levelsSprite, or the loop throws.
	/// </summary>
	private void ConvertLevelTexture ()
	{
		for (int i = 0; i < levelsSprite.Length; i++) {
			ConvertTextureToSprite(levelTexture[i],out levelsSprite[i]);
		}
		ConvertTextureToSprite(lockTexture,out lockSprite);
		lockImage.sprite = lockSprite;
	}
	
	private void ConvertTextureToSprite (Texture2D fromTexture , out Sprite toSprite)
	{
		Rect rect = new Rect(0,0,fromTexture.width,fromTexture.height);
        Vector2 pivot = new Vector2(0.5f,0.5f);
		toSprite = Sprite.Create(fromTexture,rect,pivot);
	}
	
	public void UpdateMoneyText()
	{
		moneyText.text = PlayerPrefs.GetInt("Money") + string.Empty;
	}

	private void ShowAdSpecialAtSel ()
	{
		// Shows the big ad on the first call and again once the count reaches 4, then restarts the
		// count at 1. Example: counts 0→big ad (count 1), 1→delayed ad (2), 2→(3), 3→(4), 4→big ad
		// (1).
		if(specialAdsCount == 0 || specialAdsCount >=4)
		{
			Invoke("ShowCBigAds",0);
			specialAdsCount = 0;
			HideBanner();
			
			specialAdsCount++;
			return ;
		}
	
		
		specialAdsCount++;
		
		StartCoroutine(ShowAd("levelsel" , 1.45f , 1.65f));
	}
	
	private void ShowAdSpecialAtMenu ()
	{
		// Same cadence as at selection but with a threshold of 3, so the big ad shows every third
		// call.
		if(specialAdsCount == 0 || specialAdsCount >= 3)
		{
			Invoke("ShowCBigAds",0);
			specialAdsCount = 0;
			HideBanner();
			
			specialAdsCount++;
			
			return ;
		}
		
		StartCoroutine(ShowAd("menu" , 1.45f , 1.65f));
		

		specialAdsCount++;
		
		
	}
	
	private void SendDataToGoogle ()
	{
	}
	
	/// <summary>
	/// Waits a random time between xval and yval seconds, then asks the JAdController, if one
	/// exists, to show an ad tagged with the given location.
	/// </summary>
	private IEnumerator ShowAd (string at,float xval,float yval)
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(xval,yval));
		
		if(FindObjectOfType<JAdController>())
		{
			FindObjectOfType<JAdController>().ShowAd(at);
		}
	}
	
	private void ShowGPlus ()
	{
	}
	
	private void HideGPlus ()
	{
	}

	private void ShowBanner()
	{
		if(FindObjectOfType<JAdController>())
		{
			FindObjectOfType<JAdController>().ShowBanner();
		}
	}
	
	private void HideBanner()
	{
		if(FindObjectOfType<JAdController>())
		{
			FindObjectOfType<JAdController>().HideBanner();
		}
	}
	
	/// <summary>
	/// Called by name through Invoke and reaches the ad object by its scene name "AdController"
	/// with SendMessage.
	/// </summary>
	private void ShowCBigAds()
	{
		if(GameObject.Find("AdController"))
		{
			GameObject.Find("AdController").SendMessage("ShowCBigAds");
		}
	}
	
	public void OnExitGame ()
	{
		Application.Quit();
	}
	
	public void OnNo ()
	{
		exitObj.SetActive(false);
	}
	
	public void OnExitByEscape (){
		exitObj.SetActive(true);
	}
	
	
	void AnimatedMenu ()
	{
		// Slides the top and right panels to local 0 (into view) with a half-second delay.
		iTween.MoveTo(topObjMenu.gameObject, iTween.Hash("y", 0 , "islocal" , true ,"time" ,2 ,"delay", .5,"easetype", "bounce"));
		iTween.MoveTo(rightObjMenu.gameObject, iTween.Hash("x", 0 , "islocal" , true ,"time" ,2 ,"delay", 0.5,"easetype", "bounce"));
	}
	
	void LoadGunSelection ()
	{
		ShowGPlus();
		OnLevelClick();
		// Time 0 moves the main menu panels off-screen at once, so the selection screen is shown
		// without the main menu sliding away.
		iTween.MoveTo(topObjMenu.gameObject, iTween.Hash("y", 1203.97 , "islocal" , true ,"time" ,0 ,"delay", .35f,"easetype", "bounce"));
		iTween.MoveTo(rightObjMenu.gameObject, iTween.Hash("x", 1203.97 , "islocal" , true ,"time" ,0 ,"delay", 0.35f,"easetype", "bounce"));
		
	}

	public void OnMoreGames ()
	{
		if(GameObject.Find("AdController"))
		{
			GameObject.Find("AdController").SendMessage("ShowMoreGame");
		}
	}
	
	public void OnLead (){
		Social.ShowLeaderboardUI();
	}

	public void OnAch (){
		Social.ShowAchievementsUI();
	}

	public void PlayAtMenu ()
	{
		OnClickSound();
		ShowGPlus();
		ShowBanner();
		
		// Animator Index values used here: 0 main, 1 selection, 2 settings, 3 store, 4 level/gun.
		animatedCam.GetComponent<Animator>().SetInteger("Index" , 1);
		
		// 1203.97 pushes a panel off-screen and 227 hides the top button bars; 0 brings a panel
		// into view.
		iTween.MoveTo(topObjMenu.gameObject,iTween.Hash("y", 1203.97 , "islocal" , true ,"time" ,7 ,"delay", .35f,"easetype", "bounce"));
		iTween.MoveTo(SelectionTopButtons.gameObject, iTween.Hash("y", 0 , "islocal" , true ,"time" ,2,"delay" , 1,"easetype", "bounce"));
		iTween.MoveTo(rightObjMenu.gameObject, iTween.Hash("x", 1203.97 , "islocal" , true ,"time" ,1,"delay", .35f,"easetype", "bounce"));
	
	}
	
	public void BackAtLS ()
	{
		OnClickSound();
		HideBanner();
		HideGPlus();
		
		animatedCam.GetComponent<Animator>().SetInteger("Index" , 0);
		
		iTween.MoveTo(topObjMenu.gameObject, iTween.Hash("y", 0 , "islocal" , true ,"time" ,2 ,"delay", .5,"easetype", "bounce"));
		iTween.MoveTo(rightObjMenu.gameObject, iTween.Hash("x", 0 , "islocal" , true ,"time" ,2 ,"delay", 0.5,"easetype", "bounce"));
		iTween.MoveTo(SelectionTopButtons.gameObject, iTween.Hash("y", 227 , "islocal" , true ,"time" ,1 ,"delay", .5,"easetype", "bounce"));
	
	}
	
	public void SettingIn ()
	{
		OnClickSound();
		
		ShowBanner();
		
		animatedCam.GetComponent<Animator>().SetInteger("Index" , 2);
		
		iTween.MoveTo(topObjMenu.gameObject, iTween.Hash("y", 1203.97 , "islocal" , true ,"time" ,7 ,"delay", 0,"easetype", "bounce"));
		iTween.MoveTo(rightObjMenu.gameObject, iTween.Hash("x", 1203.97 , "islocal" , true ,"time" ,7 ,"delay", 0,"easetype", "bounce"));
		iTween.MoveTo(settingTopButtons.gameObject, iTween.Hash("y", 0 , "islocal" , true ,"time" ,5 ,"delay", 0,"easetype", "bounce"));
	}
	
	public void BackAtSetIn ()
	{
		OnClickSound();
		HideBanner();
		
		animatedCam.GetComponent<Animator>().SetInteger("Index" , 0);
		
		iTween.MoveTo(topObjMenu.gameObject, iTween.Hash("y", 0 , "islocal" , true ,"time" ,7 ,"delay", 0,"easetype", "bounce"));
		iTween.MoveTo(rightObjMenu.gameObject, iTween.Hash("x", 0 , "islocal" , true ,"time" ,7 ,"delay", 0,"easetype", "bounce"));
		iTween.MoveTo(settingTopButtons.gameObject, iTween.Hash("y", 227 , "islocal" , true ,"time" ,1.5 ,"delay", .5,"easetype", "bounce"));
	}
	
	public void StoreIn ()
	{
		OnClickSound();
		HideBanner();
		
		animatedCam.GetComponent<Animator>().SetInteger("Index" , 3);
		
		iTween.MoveTo(topObjMenu.gameObject, iTween.Hash("y", 1203.97 , "islocal" , true ,"time" ,7 ,"delay", 0,"easetype", "bounce"));
		iTween.MoveTo(rightObjMenu.gameObject, iTween.Hash("x", 1203.97 , "islocal" , true ,"time" ,7 ,"delay", 0,"easetype", "bounce"));
		iTween.MoveTo(storeRight.gameObject, iTween.Hash("y", 0 , "islocal" , true ,"time" ,5 ,"delay", 0,"easetype", "bounce"));
	}
	
	public void BackAtStore ()
	{
		OnClickSound();
		HideBanner();
		
		animatedCam.GetComponent<Animator>().SetInteger("Index" , 0);
		
		iTween.MoveTo(topObjMenu.gameObject, iTween.Hash("y", 0 , "islocal" , true ,"time" ,7 ,"delay", 0,"easetype", "bounce"));
		iTween.MoveTo(rightObjMenu.gameObject, iTween.Hash("x", 0 , "islocal" , true ,"time" ,7 ,"delay", 0,"easetype", "bounce"));
		iTween.MoveTo(storeRight.gameObject, iTween.Hash("y", 227 , "islocal" , true ,"time" ,1.5 ,"delay", .5,"easetype", "bounce"));
	}
	
	public void PurchaseGun ()
	{
		OnClickSound();
		
		// Buys only when the balance covers the price and the gun is not already unlocked.
		// Example: 40000 coins and gun 3 (price 40000) passes, leaving 0 coins.
		if(PlayerPrefs.GetInt("Money") >= priceOfGun[currentGunIndex] && PlayerPrefs.GetString("IsGunUnLock" + currentGunIndex) != "true")
		{
			PlayerPrefs.SetInt("Money" , PlayerPrefs.GetInt("Money") - priceOfGun[currentGunIndex]);
			PlayerPrefs.SetString("IsGunUnLock" + currentGunIndex , "true");
			CheckGunIndex();
			UpdateMoneyText();
			MessageSuccessGun();
		}
		else if(PlayerPrefs.GetInt("Money") <= priceOfGun[currentGunIndex])
		{
			messagePanelInsufficient();
		}
	}
	
	void messagePanelInsufficient ()
	{
		inSuffientPanel.SetActive(true);
	}
	
	public void OnCloseInsuffPanel ()
	{
		OnClickSound();
		OnCloseMessage();
		
		inSuffientPanel.SetActive(false);
	}

	public void MessageSuccessGun ()
	{
		messagePanelGun.SetActive(true);
		
		ShowBanner();
	}
	
	public void OnCloseMessageGun ()
	{
		OnClickSound();
		
		messagePanelGun.SetActive(false);
		OnCloseMessage();
		
		HideBanner();
	}
	
	public void OnCloseMessage ()
	{
	}

	public void OnPreLevel ()
	{
		OnClickSound();
		
		if(currentLevelNo  > 1)
		{
			currentLevelNo -- ;
			CheckCurrentLevel();
		}
	}
	
	void CheckCurrentLevel ()
	{
		// Wraps any saved level above 15 back to 1 before the sprite index is used.
		if(currentLevelNo > 15 )
		{
			currentLevelNo = 1;
		}
		
		// Levels are numbered from 1, so levelsSprite needs 15 entries.
		levelImage.sprite = levelsSprite[currentLevelNo - 1];
		
		// Level 1 is always open; other levels need "IsLevelUnlock<n>" to be the string "true".
		if(PlayerPrefs.GetString("IsLevelUnlock" + currentLevelNo) == "true" || currentLevelNo == 1)
		{
			lockBtn.SetActive(false);
			lockObj.SetActive(false);
			selectObj.SetActive(true);
		}
		else 
		{
			lockObj.SetActive(true);
			lockBtn.SetActive(true);
			selectObj.SetActive(false);
		}
	}
	
	public void OnNextLevel ()
	{
		OnClickSound();
		
		if(currentLevelNo < 15)
		{
			currentLevelNo ++ ;
			CheckCurrentLevel();
		}
	}

	public void OnClickSelect ()
	{
		OnClickSound();
		ShowAdSpecialAtSel();
		
		PlayerPrefs.SetInt("Level" , currentLevelNo);
		OnLevelClick();
		
	}

	public void OnLevelClick ()
	{
		HideBanner();
		
		animatedCam.GetComponent<Animator>().SetInteger("Index" , 4);
		
		iTween.MoveTo(levelRight.gameObject, iTween.Hash("y", 0 , "islocal" , true ,"time" ,5 ,"delay", 0,"easetype", "bounce"));
		
		iTween.MoveTo(SelectionTopButtons.gameObject, iTween.Hash("y",  227 , "islocal" , true ,"time" ,1.2 ,"delay", .5,"easetype", "bounce"));
		iTween.MoveTo(nextButton.gameObject, iTween.Hash("x",  0 , "islocal" , true ,"time" ,2 ,"delay", 1 ,"easetype", "bounce"));
		iTween.MoveTo(preButton.gameObject, iTween.Hash("x",  0, "islocal" , true ,"time" ,2 ,"delay", 1 ,"easetype", "bounce"));
		iTween.MoveTo(pricObj.gameObject, iTween.Hash("y",  0 , "islocal" , true ,"time" ,2 ,"delay", 1 ,"easetype", "bounce"));
		CheckGunIndex();
	}

	public void OnGunSelectionBack ()
	{
		// Ignored while a big ad is on screen.
		if(BigAdHandler.isShowing)
		return ;
		
		OnClickSound();
		
		ShowBanner();
		
		animatedCam.GetComponent<Animator>().SetInteger("Index" , 1);
		
		iTween.MoveTo(levelRight.gameObject, iTween.Hash("y",  227 , "islocal" , true ,"time" ,1.5 ,"delay", .5,"easetype", "bounce"));
		
		iTween.MoveTo(SelectionTopButtons.gameObject, iTween.Hash("y", 0 , "islocal" , true ,"time" ,1.5 ,"delay", .5,"easetype", "bounce"));
		iTween.MoveTo(nextButton.gameObject, iTween.Hash("x",  500 , "islocal" , true ,"time" ,1.2 ,"delay", .5 ,"easetype", "bounce"));
		iTween.MoveTo(preButton.gameObject, iTween.Hash("x",  -500 , "islocal" , true ,"time" ,1.2 ,"delay", .5 ,"easetype", "bounce"));
		iTween.MoveTo(pricObj.gameObject, iTween.Hash("y",  -500 , "islocal" , true ,"time" ,2 ,"delay", 1 ,"easetype", "bounce"));
		
		// Leaving the selection screen resets the gun browser to index 0.
		currentGunIndex = 0;
		CheckGunIndex();
	}
	
	public void DisableGunCam  ()
	{
		gunCam.SetActive(false);
	}
	
	public void EnableGunCam  ()
	{
		gunCam.SetActive(true);
	}

	public void OnNextGun ()
	{
		OnClickSound();
		
		// Stops at the last gun instead of wrapping.
		if(currentGunIndex < guns.Length-1)
		{
			currentGunIndex ++ ;
		}
		
		CheckGunIndex();
	}
	
	public void OnPreGun ()
	{
		OnClickSound();
		
		// Stops at index 1, so index 0 is only reached through OnGunSelectionBack.
		if(currentGunIndex > 1)
		{
			currentGunIndex -- ;
		}
		
		CheckGunIndex();
	}
	
	/// <summary>
	/// Hides every gun and price tag, then shows the current gun; priceObj must have at least
	/// guns.Length entries.
	/// </summary>
	void CheckGunIndex ()
	{
		for(int i = 0; i <guns.Length ; i++)
		{
			guns[i].SetActive(false);
			priceObj[i].SetActive(false);
		}
		
		guns[currentGunIndex].SetActive(true);
		
		// A gun above index 1 that is not saved as unlocked shows its price and the buy button in
		// place of play.
		if(currentGunIndex > 1  && PlayerPrefs.GetString("IsGunUnLock" + currentGunIndex) != "true")
		{
			priceBtn.SetActive(true);
			priceObj[currentGunIndex].SetActive(true);
			playBtn.SetActive(false);
			buyBtn.SetActive(true);
		}
		else
		{
			priceBtn.SetActive(false);
			priceObj[currentGunIndex].SetActive(false);
			playBtn.SetActive(true);
			buyBtn.SetActive(false);
		}
		
	}
	
	public void OnLoadLevel ()
	{
		PlayerPrefs.SetInt("Gun" , currentGunIndex);
		
		LoadingObj.SetActive(true);
		
	
		
		StartCoroutine(OnLoad());
	
	}
	
	private IEnumerator OnLoad() {
		int i = 0 ;
		
		// Counts 0 to 100, that is 101 steps of 0.02 s each, so the bar takes about two seconds
		// before the scene loads.
		while (i < 101)
		{
			loadingImage.fillAmount = i / 100f;
				
			yield return new WaitForSeconds(0.02f);

			// Read after the wait, so the text shows the fill that was just set. Example: i = 37
			// gives "37%".
			float percent = loadingImage.fillAmount * 100;

			loadingPercent.text = string.Empty + percent+"%";

			i ++;
			
		}
		
		Application.LoadLevel("Mode3");
		
	}

	public void PurchaseNoAds ()
	{
		// The callback's bool tells whether payment went through; each product maps to an item
		// code handled by ItemPurchaseSuccessfully.
		Store.Buy("noads", paid => { if(paid) ItemPurchaseSuccessfully(1); });
	}
	
	public void Purchase5000Coins ()
	{
		Store.Buy("coins", paid => { if(paid) ItemPurchaseSuccessfully(2); });
	}

	public void PurchaseUnlockAllGuns ()
	{
		Store.Buy("unlockallguns", paid => { if(paid) ItemPurchaseSuccessfully(3); });
	}
	
	
	public void WatchVideoToGet20Coins ()
	{
		isPurchaseClick = true;
		
		if(FindObjectOfType<JUnityAds>())
		{
			FindObjectOfType<JUnityAds>().GiveRewards();
		}
		
	}
	
	void ShowSuccessfullyPurchase (string msg)
	{
		storeText.text = msg;
		storeSuccessPage.SetActive(true);
		ShowBanner();
	}
	
	public void OnExitStoreMessage ()
	{
		OnCloseMessage();
		storeSuccessPage.SetActive(false);
		HideBanner();
	}
	
	public void OnShare ()
	{
		if(FindObjectOfType<JFacebook>())
		{
			FindObjectOfType<JFacebook>().PostMsg();
		}
	}
	
	private void OnClickSound ()
	{
		GameObject go = Instantiate(Resources.Load("Click")) as GameObject;
		go.transform.position = Camera.main.transform.position;
	}
	
	/// <summary>
	/// Codes 1 to 3 come from store purchases and 4 from the rewarded video callback; other codes
	/// do nothing.
	/// </summary>
	public void ItemPurchaseSuccessfully (int item)
	{
		switch(item)
		{
			case 1:
				JAdController.SetNoAdsPurchased();
				ShowSuccessfullyPurchase("Thanks for purchasing no ads");
				break;
			case 2:
				PlayerPrefs.SetInt("Money" , PlayerPrefs.GetInt("Money")+50000);
				ShowSuccessfullyPurchase("You have successfully got 50000 Coins");
				UpdateMoneyText();
				break;
			case 3:
				// Indexes 0 through 5 match the six entries of priceOfGun.
				for(int i = 0 ; i <= 5 ; i ++)
				{
					PlayerPrefs.SetString("IsGunUnLock" + i , "true");
				}
				ShowSuccessfullyPurchase("You have successfully unlocked all Guns ");
				break;
			case 4 : 
				// Grants 20 coins and closes the insufficient-money panel only when the video was
				// started from this menu.
				if(isPurchaseClick)
				{
					PlayerPrefs.SetInt("Money" , PlayerPrefs.GetInt("Money") + 20);
					ShowSuccessfullyPurchase("You have successfully Get 20 Coins");
					
					inSuffientPanel.SetActive(false);
					UpdateMoneyText();
				}
				break;
		}
	}
	
	public void OnCallBackVideo ()
	{
		ItemPurchaseSuccessfully(4);
	}
	
	public void OnClaimDailyReward ()
	{
		UpdateMoneyText();
	}
	
	void Update ()
	{
		

		// Escape only opens the exit panel; OnExitGame quits and OnNo closes the panel.
		if (Input.GetKeyDown(KeyCode.Escape))
		{

			OnExitByEscape();
			
		}
	}
}
