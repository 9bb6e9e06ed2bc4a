/*
 * Reads ad settings and a list of promoted apps from a supplied XML document. It downloads one
 * image per app in turn, then builds a clickable copy of a UI template for each image. Initialize
 * starts FetchData, which passes flags on to JAdsHandler, sizes the arrays via CountListedGames
 * and ends by calling AddImages; ShowBigAd then shows one random copy. The arrays are indexed from
 * 1 with slot 0 left empty, while moreGamesList is indexed from 0, so ad i matches list entry i -
 * 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine.UI;

public class BigAd2017 : MonoBehaviour
{
	[HideInInspector]
	public bool canShow;

	GUITexture[] moreGamesTextues;
	public GameObject GuiTextuerHolder;
	public List<MoreGameClass> moreGamesList;
	string url = "http://games.example/mobilegames/datagames/trainsimulatorindiafreegames.xml";

	string images_Link = "https://images.example/allurl-mg/";
	string market_Link = "market://details?id=";

	public string playMod;
	public static bool showInvalid=false;
	public bool canclickable=false;
	public static int noOfClickDone=0;
	public GameObject MObj;
	public GameObject[] allAdsPic;
	public int currentUrlNo;
	public int maxCount=6;

	public void Initialize(XmlDocument xmlDoc) {
		// Keeps this object alive across scene loads so the downloaded ads are kept.
		DontDestroyOnLoad (gameObject);
		moreGamesList = new List<MoreGameClass> ();
		StartCoroutine (FetchData (xmlDoc));
	}

	IEnumerator FetchData(XmlDocument xmlDoc)
	{
		// All settings come from the first noof element; a missing attribute makes GetNamedItem
		// return null and the .Value read throw.
		XmlNode node_NoOf = xmlDoc.SelectNodes("GameName/noof")[0];
		string noOf = node_NoOf.Attributes.GetNamedItem("noOfBigAd").Value;
		string canclickable_=node_NoOf.Attributes.GetNamedItem("canclickable").Value;
		string canshowinvalid = node_NoOf.Attributes.GetNamedItem("canshowinvalid").Value;

		string showExit=node_NoOf.Attributes.GetNamedItem("showexit").Value;
		string showbanner=node_NoOf.Attributes.GetNamedItem("showbanner").Value;
		string showmoregames=node_NoOf.Attributes.GetNamedItem("showmoregames").Value;

		// int.Parse throws if any of these attributes is not an integer, which ends the coroutine
		// before any ad loads.
		JAdsHandler.instance.showBanner = int.Parse (showbanner);
		JAdsHandler.instance.showExit = int.Parse (showExit);
		JAdsHandler.instance.showMoreGames = int.Parse (showmoregames);

		// showInvalid is static and only ever set to true here, so once enabled it stays on for
		// every later instance.
		if (canshowinvalid == "1") {
			showInvalid = true;
		}
		// maxCount becomes one more than the number of usable ads, so the loops below run i from 1
		// to maxCount - 1.
		maxCount = CountListedGames (xmlDoc, int.Parse (noOf));
		if (canclickable_ == "1") {
			canclickable = true;
		}

		moreGamesTextues = new GUITexture[maxCount];
		for (int i = 1; i < maxCount; i++) {
			XmlNode node = xmlDoc.SelectNodes ("GameName/bigAdToShow") [0];

			string mgName = node.Attributes.GetNamedItem ("appName").Value;
			string shouldUse = node.Attributes.GetNamedItem ("shouldUse").Value;

			string gamid = node.Attributes.GetNamedItem ("appId" + i).Value;
			string comId = node.Attributes.GetNamedItem ("comId" + i).Value;
			string marketUrl = market_Link + comId + gamid;

			GameObject newMoreGui = Instantiate (GuiTextuerHolder);
			moreGamesTextues [i] = newMoreGui.GetComponent <GUITexture> ();
			newMoreGui.transform.parent = GuiTextuerHolder.transform.parent.transform;

			// Waiting on the nested coroutine downloads images one at a time, so the texture is in
			// place before it is copied into the MoreGameClass below.
			yield return StartCoroutine (LoadTexture (moreGamesTextues [i], images_Link + gamid + "BigAd"+playMod+".jpg"));

			MoreGameClass mg = new MoreGameClass ();
			mg.comId = comId;
			mg.gameId = gamid;
			mg.marketUrl = marketUrl;
			mg.texture = moreGamesTextues [i].texture as Texture2D;
			moreGamesList.Add (mg);
		}
		AddImages ();
	}

	/// <summary>
	/// Counts numbered appId/comId attribute pairs from 1 upward, stopping at the first missing
	/// pair or at requested. With requested 6 and pairs 1 to 3 present, available goes 1, 2, 3, 4
	/// and stops when appId4 is absent, returning 4.
	/// </summary>
	private int CountListedGames(XmlDocument xmlDoc, int requested)
	{
		XmlNode adNode = xmlDoc.SelectNodes ("GameName/bigAdToShow") [0];
		int available = 1;
		while (available < requested
			&& adNode.Attributes.GetNamedItem ("appId" + available) != null
			&& adNode.Attributes.GetNamedItem ("comId" + available) != null) {
			available++;
		}
		return available;
	}

	public void OnClickAble()
	{
		if (canclickable) {
			// noOfClickDone is static, so across all instances only the first click opens the
			// link.
			if (noOfClickDone == 0) {
				Application.OpenURL ("https://play.google.com/store/apps/developer?id=Sample+Studio");
				noOfClickDone = noOfClickDone + 1;
			}
		}
	}
		
	void AddImages()
	{
		GameObject lastObj = null;
		allAdsPic = new GameObject[maxCount];

		for (int i = 1; i < maxCount; i++) {
			
				GameObject obj = Instantiate (MObj) as GameObject;
				obj.name = "MoreGame" + i;
				obj.transform.parent = MObj.transform.parent;
				obj.transform.localPosition = MObj.transform.localPosition;
				obj.transform.localScale = MObj.transform.localScale;
				// GetComponentInChildren checks the clone itself first, so this zeroes the first
				// RectTransform found on or under the clone.
				obj.GetComponentInChildren<RectTransform> ().sizeDelta = Vector2.zero;

				allAdsPic [i] = obj;
				Sprite sp = null;
				// Only slots whose GUITexture holds a texture get a sprite and a click handler,
				// and set canShow.
				if (moreGamesTextues [i].texture) {
					ConvertTextureToSprite (moreGamesTextues [i].texture as Texture2D, out sp);

					obj.GetComponentInChildren<Image> ().sprite = sp;
					Button bt = obj.GetComponentInChildren<Image> ().GetComponent<Button> ();

					// Copying the URL into a local on each pass gives each listener its own link
					// rather than one shared value.
					string currentGameUrl = moreGamesList [i - 1].marketUrl;
					bt.onClick.AddListener (delegate () {
						OpenUrl (currentGameUrl);
					});

					canShow = true;
				}
				lastObj = obj;
		}

	}
			
	public void ShowBigAd()
	{
		// Hides every ad clone before one is turned on again below.
		for (int i = 1; i < allAdsPic.Length; i++) {
			allAdsPic [i].SetActive (false);
		}
		// With int arguments Random.Range excludes the upper bound, so currentUrlNo is 1 to
		// maxCount - 1 and matches moreGamesList entry currentUrlNo - 1.
		currentUrlNo = UnityEngine.Random.Range (1, maxCount);
		allAdsPic [currentUrlNo].SetActive (true);
		JAdsHandler.instance.closeUrl = moreGamesList [currentUrlNo-1].marketUrl;
	}

	void ConvertTextureToSprite(Texture2D fromTexture,out Sprite toSprite)
	{
		// Uses the whole texture with a centred pivot.
		Rect rec = new Rect (0, 0, fromTexture.width, fromTexture.height);
		Vector2 pivot = new Vector2 (0.5f, 0.5f);
		toSprite = Sprite.Create (fromTexture, rec, pivot);
	}

	private void OpenUrl(string _url)
	{
		Application.OpenURL (_url);
	}

	IEnumerator LoadTexture(GUITexture texture, string imglink)
	{
		WWW www2 = new WWW(imglink);
		yield return www2;
		// On a download error the GUITexture keeps whatever texture it already had.
		if (www2.error == null) {

			texture.texture = www2.texture;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		
	}

}
