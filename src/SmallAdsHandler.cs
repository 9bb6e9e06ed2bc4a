/*
 * Shows one downloaded banner picture with a close box; both are GUITextures sized against a
 * 1280x800 reference layout. Start downloads an XML file once. ResetAds then downloads from
 * another address every 60 seconds. Each download reads the bannerAdToShow entry and, when
 * shouldUse is "true", swaps in one of eight alternate app ids. The banner image is fetched only
 * when that app differs from packageId and this game's own node has shouldShow set to "true".
 * Update checks clicks every frame: clicking the close box slides the object off-screen with
 * iTween, and clicking the banner opens a store link.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class SmallAdsHandler : MonoBehaviour {
	
	
	/// <summary>
	/// Kept as a field so that TakeRandomId can read the alternate ids from the same node.
	/// </summary>
	private XmlNode node1;
	private XmlNode node2;
	
	private string mgName1;
	string appId1;
	private string shouldShowS;
	
	/// <summary>
	/// Used both as the name of this game's node in the XML and as the id that must not match the
	/// chosen banner app.
	/// </summary>
	public string packageId;
	string comId;
	private string shouldUse;
	string randId1,randId2,randId3,randId4;
	
	public GameObject smallBannerTexture;
	
	public GUITexture closeGui;
	
	string comMarketLink = "market://details?id=";
	string comImageLink = "https://sites.google.com/a/studio.example/studio_lab/allurl-mg/";
	
	/// <summary>
	/// GuiTextureSizer scales sizes given in these reference units by the screen's ratio to this
	/// layout.
	/// </summary>
	float buildTexPageWidth = 1280.0f;
    float buildTexPageHeight = 800.0f;
	
	IEnumerator Start()
    {
        GuiTextureSizer(closeGui, 55.0f, 55.0f);

        DontDestroyOnLoad(this.gameObject);

        string url = "http://games.example/mobilegames/datagames/bottleshooter3d.xml";
		
		WWW www = new WWW(url);
        yield return www;
        // ResetAds starts whether or not this download worked, so the refresh loop always begins.
        StartCoroutine(ResetAds());
		
		if(www.error == null)
		{
			XmlDocument xmlDoc = new XmlDocument();
			// A null XmlResolver stops the parser from fetching external resources that the XML
			// refers to.
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(www.text);
			
			
			
			node1 = xmlDoc.SelectNodes("GameName/bannerAdToShow")[0];
			
			mgName1 = node1.Attributes.GetNamedItem("appName").Value;
			appId1 = node1.Attributes.GetNamedItem("appId").Value;
			comId = node1.Attributes.GetNamedItem("comId").Value;
			shouldUse = node1.Attributes.GetNamedItem("shouldUse").Value;
			
			if(shouldUse == "true")
			{
				TakeRandomId();
			}
			
			// packageId is used directly as an element name; if no such node exists, node2 is null
			// and the next line throws.
			node2 = xmlDoc.SelectNodes("GameName/" + packageId)[0];		
			shouldShowS = node2.Attributes.GetNamedItem("shouldShow").Value;
			
			if(appId1 != packageId && shouldShowS == "true")
			{
				StartCoroutine(LoadTexture(smallBannerTexture, comImageLink + appId1 + "Banner.jpg"));
			}	
		}
    }


    /// <summary>
    /// Each run waits 60 seconds and starts the next ResetAds before parsing, so the refresh keeps
    /// going even if this parse throws.
    /// </summary>
    IEnumerator ResetAds()
    {
        yield return new WaitForSeconds(60);

        GuiTextureSizer(closeGui, 55.0f, 55.0f);

        DontDestroyOnLoad(this.gameObject);

        string url = "http://games.example/AndroidGames/myassetmg/mgstudio.xml";

        WWW www = new WWW(url);
        yield return www;
        StartCoroutine(ResetAds());

        if (www.error == null)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(www.text);

            node1 = xmlDoc.SelectNodes("GameName/bannerAdToShow")[0];

            mgName1 = node1.Attributes.GetNamedItem("appName").Value;
            appId1 = node1.Attributes.GetNamedItem("appId").Value;
            comId = node1.Attributes.GetNamedItem("comId").Value;
            shouldUse = node1.Attributes.GetNamedItem("shouldUse").Value;

            if (shouldUse == "true")
            {
                TakeRandomId();
            }

            node2 = xmlDoc.SelectNodes("GameName/" + packageId)[0];
            shouldShowS = node2.Attributes.GetNamedItem("shouldShow").Value;

            if (appId1 != packageId && shouldShowS == "true")
            {
                StartCoroutine(LoadTexture(smallBannerTexture, comImageLink + appId1 + "Banner.jpg"));
            }
        }
    }
	
	void TakeRandomId()
	{
		// Integer Random.Range leaves out the upper bound, so this picks 1 to 8 and the default
		// branch is not reached.
		int randomNumber = Random.Range(1, 9);
		
		switch(randomNumber)
		{
			case 1:
				appId1 = node1.Attributes.GetNamedItem("appId1").Value;
				comId = node1.Attributes.GetNamedItem("comId1").Value;
				break;
				
			case 2:
				appId1 = node1.Attributes.GetNamedItem("appId2").Value;
				comId = node1.Attributes.GetNamedItem("comId2").Value;
				break;
				
			case 3:
				appId1 = node1.Attributes.GetNamedItem("appId3").Value;
				comId = node1.Attributes.GetNamedItem("comId3").Value;
				break;
				
			case 4:
				appId1 = node1.Attributes.GetNamedItem("appId4").Value;
				comId = node1.Attributes.GetNamedItem("comId4").Value;
				break;
				
			case 5:
				appId1 = node1.Attributes.GetNamedItem("appId5").Value;
				comId = node1.Attributes.GetNamedItem("comId5").Value;
				break;
				
			case 6:
				appId1 = node1.Attributes.GetNamedItem("appId6").Value;
				comId = node1.Attributes.GetNamedItem("comId6").Value;
				break;
				
			case 7:
				appId1 = node1.Attributes.GetNamedItem("appId7").Value;
				comId = node1.Attributes.GetNamedItem("comId7").Value;
				break;
				
			case 8:
				appId1 = node1.Attributes.GetNamedItem("appId8").Value;
				comId = node1.Attributes.GetNamedItem("comId8").Value;
				break;
				
			default:
				appId1 = node1.Attributes.GetNamedItem("appId1").Value;
				comId = node1.Attributes.GetNamedItem("comId1").Value;
				break;
		}
	}
	
	void ShowAd()
	{
		// GUITexture objects are placed in viewport units, so x 0.78 is on screen and x -2 is off
		// the left edge.
		iTween.MoveTo(transform.gameObject,iTween.Hash("x", 0.78f,"y", 0.25f, "time", 0.55, "delay", 0.1f, "easetype", "spring"));
		// Starts the 10-second wait after which the ad slides back out.
		StartCoroutine(CloseIn());
	}
	
	public void HideAd()
	{
		iTween.MoveTo(transform.gameObject,iTween.Hash("x", -2,"time", 0.55, "delay", 0.1f, "easetype", "spring"));
	}
	
	IEnumerator CloseIn()
	{
		yield return new WaitForSeconds(10f);
		iTween.MoveTo(transform.gameObject,iTween.Hash("x", -2,"time", 0.55, "delay", 0.1f, "easetype", "spring"));
	}
	
	/// <summary>
	/// The banner is resized and the close box shown only after a successful download, so a failed
	/// download shows neither.
	/// </summary>
	IEnumerator LoadTexture(GameObject texturename,string imglink)
	{
		WWW www2 = new WWW(imglink);
        yield return www2;
		if(www2.error == null)
		{
			DontDestroyOnLoad(texturename);
			GuiTextureSizer(smallBannerTexture.GetComponent<GUITexture>(), 300.0f, 300.0f);
			
			closeGui.gameObject.SetActive(true);
			texturename.GetComponent<GUITexture>().texture = www2.texture;
		}
	}

  void GuiTextureSizer(GUITexture guitextureName, float textureWidth, float textureHeight)
  {
      // On a 1920x1080 screen, a 55x55 size becomes 1920*55/1280 = 82.5 wide and 1080*55/800 =
      // 74.25 tall.
      guitextureName.pixelInset = new Rect(0, 0, Screen.width * (textureWidth / buildTexPageWidth), Screen.height * (textureHeight / buildTexPageHeight));
  }
	
	// Update is called once per frame
	void Update () 
	{	
		ButtonClick();
	}
	
	void OnLevelWasLoaded(int level) 
	{
        // Loading any scene other than TryAgain slides the ad off-screen.
        if (Application.loadedLevelName != "TryAgain")
		{
			iTween.MoveTo(transform.gameObject,iTween.Hash("x", -2,"time", 0.55, "delay", 0.1f, "easetype", "spring"));
		}
    }
	
	void ButtonClick()
	{
		// The screen rect and Input.mousePosition both use pixels measured from the bottom-left
		// corner.
		if( closeGui.GetScreenRect().Contains(Input.mousePosition ))
		{
			if(Input.GetMouseButtonDown(0))
			{
				if(closeGui.gameObject.activeInHierarchy)
				{
					iTween.MoveTo(transform.gameObject,iTween.Hash("x", -2,"time", 0.55, "delay", 0.1f, "easetype", "spring"));
				}
			}
		}
		
		// A click over the close box is not treated as a banner click, so closing the ad does not
		// also open the store.
		if(!closeGui.GetScreenRect().Contains(Input.mousePosition ))
		{
			if(smallBannerTexture.GetComponent<GUITexture>().GetScreenRect().Contains(Input.mousePosition ))
			{
				if(Input.GetMouseButtonDown(0))
				{
					if(smallBannerTexture.GetComponent<GUITexture>().gameObject.activeInHierarchy)
					{
						// Uses the market prefix plus comId and appId1, as last set by a download
						// or by TakeRandomId.
						Application.OpenURL(comMarketLink + comId + appId1);
					}
				}
			}
		}
	}
}
