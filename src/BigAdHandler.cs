/*
 * Downloads an XML ad list and picks one promoted app, either fixed or at random from numbered
 * attributes. If it is not this app and this app's own entry allows it, it downloads that app's
 * banner into a full-screen GUITexture with a close button. Start does the first fetch and
 * ResetAgain repeats it after the close button is pressed. Update polls the mouse each frame: the
 * close button slides the object away and refetches, while a click on the banner opens the store
 * link built from comId and appId1. ShowAd slides it in only if countLoad is still 0 and an image
 * loaded.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class BigAdHandler : MonoBehaviour
{
	XmlNode node1,node2;

	string mgName1, appId1, comId;
	public string packageId;
	string shouldShowS;
	public string playMod;
	public static bool isShowing = false;
	string shouldUse;
	string randId1,randId2,randId3,randId4;

	public GameObject smallBannerTexture;
	public GUITexture closeGui;

	string comMarketLink = "market://details?id=";
	string comImageLink = "https://images.example/allurl-mg/";

	bool isLoadedSuccessfully = false;

	/// <summary>
	/// Reference layout size; GuiTextureSizer scales sizes given against it to the real screen.
	/// </summary>
	private float buildTexPageWidth = 1280f;
	private float buildTexPageHeight = 800f;

	/// <summary>
	/// Set to 27 when no banner should be shown; ShowAd only acts while it is 0, and nothing in
	/// this class sets it back.
	/// </summary>
	int countLoad = 0;

	IEnumerator Start ()
	{
		// 95 x 95 on the 1280 x 800 reference; on a 1920 x 1080 screen the close button becomes
		// 142.5 x 128.25 pixels.
		GuiTextureSizer(closeGui,95,95);
		DontDestroyOnLoad (gameObject);
		string url = "http://games.example/mobilegames/datagames/bottleshooter3d.xml";
		WWW www = new WWW(url);
		yield return www;
		// On a failed request nothing is read and the banner stays unloaded.
		if (www.error == null) {
			XmlDocument doc = new XmlDocument ();
			doc.LoadXml (www.text);

			node1 = doc.SelectNodes ("GameName/bigAdToShow") [0];
			mgName1 = node1.Attributes.GetNamedItem ("appName").Value;
			appId1 = node1.Attributes.GetNamedItem ("appId").Value;
			comId = node1.Attributes.GetNamedItem ("comId").Value;
			shouldUse = node1.Attributes.GetNamedItem ("shouldUse").Value;

			if (shouldUse == "true") {
				// Overwrites the appId and comId just read with a randomly numbered pair.
				TakeRandomId ();
			}

			// The element named after packageId holds this app's own shouldShow flag and must
			// exist for the read below to succeed.
			node2 = doc.SelectNodes ("GameName/"+packageId) [0];
			shouldShowS = node2.Attributes.GetNamedItem ("shouldShow").Value;

			// A banner loads only when the chosen app differs from this one and shouldShow is the
			// text true.
			if (appId1 != packageId&&shouldShowS=="true") {
				StartCoroutine (
				LoadTexture (smallBannerTexture, comImageLink + appId1 + "BigAd"+playMod+".jpg"));
			} else {
				countLoad = 27;
			}
		}
	}

	IEnumerator ResetAgain()
	{
		// Repeats Start's fetch and choice so a fresh ad can replace the closed one; it does not
		// call DontDestroyOnLoad again and leaves isLoadedSuccessfully as it was.
		GuiTextureSizer(closeGui,95,95);
		string url = "http://games.example/mobilegames/datagames/bottleshooter3d.xml";
		WWW www = new WWW(url);
		yield return www;
		if (www.error == null) {
			XmlDocument doc = new XmlDocument ();
			doc.LoadXml (www.text);

			node1 = doc.SelectNodes ("GameName/bigAdToShow") [0];
			mgName1 = node1.Attributes.GetNamedItem ("appName").Value;
			appId1 = node1.Attributes.GetNamedItem ("appId").Value;
			comId = node1.Attributes.GetNamedItem ("comId").Value;
			shouldUse = node1.Attributes.GetNamedItem ("shouldUse").Value;

			if (shouldUse == "true") {
				TakeRandomId ();
			}

			node2 = doc.SelectNodes ("GameName/"+packageId) [0];
			shouldShowS = node2.Attributes.GetNamedItem ("shouldShow").Value;

			if (appId1 != packageId&&shouldShowS=="true") {
				StartCoroutine (
					LoadTexture (smallBannerTexture, comImageLink + appId1 + "BigAd"+playMod+".jpg"));
			} else {
				countLoad = 27;
			}
		}
	}

	void TakeRandomId()
	{
		// With int arguments Random.Range returns 1 to 8, so each case reads its matching numbered
		// appId/comId pair, which must exist on bigAdToShow.
		switch (Random.Range (1, 9)) {
		case 1:
			{
				appId1 = node1.Attributes.GetNamedItem ("appId1").Value;
				comId = node1.Attributes.GetNamedItem ("comId1").Value;
				break;
			}
		case 2:
			{
				appId1 = node1.Attributes.GetNamedItem ("appId2").Value;
				comId = node1.Attributes.GetNamedItem ("comId2").Value;
				break;
			}
		case 3:
			{
				appId1 = node1.Attributes.GetNamedItem ("appId3").Value;
				comId = node1.Attributes.GetNamedItem ("comId3").Value;
				break;
			}
		case 4:
			{
				appId1 = node1.Attributes.GetNamedItem ("appId4").Value;
				comId = node1.Attributes.GetNamedItem ("comId4").Value;
				break;
			}
		case 5:
			{
				appId1 = node1.Attributes.GetNamedItem ("appId5").Value;
				comId = node1.Attributes.GetNamedItem ("comId5").Value;
				break;
			}
		case 6:
			{
				appId1 = node1.Attributes.GetNamedItem ("appId6").Value;
				comId = node1.Attributes.GetNamedItem ("comId6").Value;
				break;
			}
		case 7:
			{
				appId1 = node1.Attributes.GetNamedItem ("appId7").Value;
				comId = node1.Attributes.GetNamedItem ("comId7").Value;
				break;
			}
		case 8:
			{
				appId1 = node1.Attributes.GetNamedItem ("appId8").Value;
				comId = node1.Attributes.GetNamedItem ("comId8").Value;
				break;
			}
		default:
			{
				appId1 = node1.Attributes.GetNamedItem ("appId1").Value;
				comId = node1.Attributes.GetNamedItem ("comId1").Value;
				break;
			}
		}
	}

	IEnumerator LoadTexture(GameObject texturename, string imglink) {
		WWW www2 = new WWW(imglink);
		yield return www2;
		if (www2.error == null) {
			DontDestroyOnLoad (texturename);
			// Sizes the banner to the full 1280 x 800 reference, which is the whole screen, and
			// shows the close button only after a successful download.
			GuiTextureSizer(smallBannerTexture.GetComponent<GUITexture>(),buildTexPageWidth,buildTexPageHeight);
			closeGui.gameObject.SetActive (true);
			texturename.GetComponent<GUITexture> ().texture = www2.texture;
			isLoadedSuccessfully = true;
		} else {
			Debug.Log ("Failed To Load");
		}
	}

	void ShowAd()
	{
		// Both checks must pass: countLoad 0 means a banner was wanted, and isLoadedSuccessfully
		// means its image arrived.
		if (countLoad == 0) {
			if (isLoadedSuccessfully) {
				iTween.MoveTo (this.gameObject, iTween.Hash ("x", 0f,"y",0f, "time", 0.55, "delay", 0.1, "easetype", "spring"));
			}
		}
	}

	void GuiTextureSizer(GUITexture guitextureName,float textureWidth,float textureHeight)
	{
		// Width and height scale separately, so the result stretches when the screen's aspect
		// differs from 1280:800.
		guitextureName.pixelInset = new Rect (0f, 0f,Screen.width * (textureWidth/buildTexPageWidth),Screen.height * (textureHeight/buildTexPageHeight));
	}

	void Update ()
	{
		ButtonClick ();
	}

	void ButtonClick () {

		// GetScreenRect and Input.mousePosition are both in screen pixels, so this tests whether
		// the press landed on the close button.
		if(closeGui.GetScreenRect().Contains(Input.mousePosition) && Input.GetMouseButtonDown(0)) {
			if(closeGui.gameObject.activeInHierarchy)
			{
				// Slides the ad away and starts loading the next one.
				iTween.MoveTo (this.gameObject, iTween.Hash ("x", -5, "time", 0.55, "delay", 0.1, "easetype", "spring"));
				StartCoroutine (ResetAgain());
			}
		}
		// Banner clicks are ignored while the pointer is over the close button, so closing does
		// not also open the store.
		if (!closeGui.GetScreenRect().Contains (Input.mousePosition)) {
			if (smallBannerTexture.GetComponent<GUITexture> ().GetScreenRect ().Contains (Input.mousePosition) && Input.GetMouseButtonDown (0)) {
				if (smallBannerTexture.GetComponent<GUITexture> ().gameObject.activeInHierarchy) {
					Application.OpenURL (comMarketLink + comId + appId1);
				}
			}
		}


	}

}
