/*
 * Runs a level-failed screen. On start it scales six GUITextures to the current screen, schedules
 * interstitial and banner ads, and may give rewards. Each frame it polls mouse clicks on the play,
 * home and more buttons to reload the current level, load the menu, or open more games. Ad calls
 * go to a JAdController or to an object named "AdController", and only when one exists.
 */
using UnityEngine;
using System.Collections;

public class LevelFail : MonoBehaviour {
	
	public GUITexture frameGui ;
	public GUITexture titleGui ;
	public GUITexture homeGui ;
	public GUITexture moreGui ;
	public GUITexture playGui ;
	public GUITexture soundGui ;
	/// <summary>
	/// Sizes passed to GuiTextureSizer are pixels on a 1280x800 reference layout.
	/// </summary>
	private float buildTexPageWidth = 1280f ;
	private float buildTexPageHeight = 800f ;
	
	/// <summary>
	/// Static, so the count survives scene reloads between failures.
	/// </summary>
	public static int adscount;
	
	void Start () 
	{
		
		GuiTextureSizer(frameGui,494,386);	
		GuiTextureSizer(titleGui,324,50);	
		GuiTextureSizer(homeGui,78,180);	
		GuiTextureSizer(playGui,78,180);
		GuiTextureSizer(moreGui,91,180);
		GuiTextureSizer(soundGui,68,68);
		Invoke("ShowCBannerAds",0.2f);
		
		ShowSpecialFailedAds();
		
		SendDataToGoogle();
		ShowBanner();
	}
	
	void ShowBanner()
	{
		if(FindObjectOfType<JAdController>())
		{
			FindObjectOfType<JAdController>().ShowBanner();
		}
	}
	
	void HideBanner()
	{
		if(FindObjectOfType<JAdController>())
		{
			FindObjectOfType<JAdController>().HideBanner();
		}
	}
	
	void ShowSpecialFailedAds()
	{
		// Starting from 0, the first three calls show an ad and raise the count to 3. The fourth
		// gives rewards and resets it to 0, and the increment below makes it 1. After that, every
		// third call gives rewards.
		if(adscount>=3)
		{
			if(FindObjectOfType<JUnityAds>())
			{
				FindObjectOfType<JUnityAds>().GiveRewards();
			}
			adscount = 0;
		}
		else
		{
			StartCoroutine(ShowAd("levelfail",0.45f,1.5f));
		}
		adscount++;
	}
	
	void SendDataToGoogle()
	{
	}
	
	void ShowGPlus()
	{
	}
	
	void HideGplus()
	{
	}
	
	
	 IEnumerator ShowAd (string at,float xval,float yval){
		 // Waits a random 0.45 to 1.5 seconds before asking for the ad.
		 yield return new WaitForSeconds(Random.Range(xval,yval));
		 if(JAdController.instance)
			JAdController.instance.ShowAd(at);
	 }
	
	
	
	void ShowCBannerAds()
	{
		if(GameObject.Find("AdController"))
			GameObject.Find("AdController").SendMessage("ShowCBannerAds");
	}
	
	void LoadFullAdd()
	{
		if(GameObject.Find("AdController"))
			GameObject.Find("AdController").SendMessage("LoadJAdFullScreen");
	}
	
	void Update () 
	{
		ButtonClick();
	}
	
	void ButtonClick()
	{
		// A click counts only on the frame the left button goes down while the pointer is inside
		// the button's screen rect.
		if(playGui.GetScreenRect().Contains(Input.mousePosition) && Input.GetMouseButtonDown(0))
		{
			AudioSource.PlayClipAtPoint(Resources.Load("LoadGun") as AudioClip,GameObject.FindWithTag("MainCamera").transform.position);
			Application.LoadLevel(Application.loadedLevelName);
			HideBanner();
			HideGplus();
		}
		if(homeGui.GetScreenRect().Contains(Input.mousePosition) && Input.GetMouseButtonDown(0))
		{
			AudioSource.PlayClipAtPoint(Resources.Load("LoadGun") as AudioClip,GameObject.FindWithTag("MainCamera").transform.position);
			Application.LoadLevel("Menu");
			HideGplus();
			HideBanner();
		}
		if(moreGui.GetScreenRect().Contains(Input.mousePosition) && Input.GetMouseButtonDown(0))
		{
			OpenMoreGame();
			HideBanner();
		}
		
		
	}
	
	void OpenMoreGame()
	{
		if(GameObject.Find("AdController"))
			GameObject.Find("AdController").SendMessage("ShowMoreGame");
	}
	
	void GuiTextureSizer(GUITexture guitextureName,float textureWidth,float textureHeight)
	{
		// For example, the 494-wide frame on a 1920-wide screen gets 1920*(494/1280) = 741 pixels.
		// The inset starts at the texture's own position.
		guitextureName.pixelInset = new Rect(0f, 0f,Screen.width*(textureWidth/buildTexPageWidth),Screen.height*(textureHeight/buildTexPageHeight));
	}
}
