/*
 * Reads a list of promoted games from a given XML document, downloads their images and turns them
 * into clickable UI that opens store pages. Initialize keeps the object across scene loads and
 * starts FetchData. FetchData reads the game count, a feature entry, entries mg1 to mg(count-1)
 * and an exit entry, and downloads each image in turn into a clone of the GUITexture holder. Once
 * every download has finished, SetFeaturePic and SetExitPic make sprites and click handlers.
 * AddToScroller then clones the MObj template for each game, lays the clones out and hands the
 * first game to SmallAd2017. SmallAd2017 reaches moreGamesList and moreGameSprite through the
 * static instance set in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;

public class MoreGame2017 : MonoBehaviour
{
	//this goes in the inspector
	public static MoreGame2017 instance;
	public int noOfImage;

	public GameObject ContentScorller;
	public GameObject ParentObj;
	public GameObject MObj;
	/// <summary>
	/// Entry k-1 holds the game read from node mgk, so this list lags moreGamesTextues and
	/// moreGameSprite by one index.
	/// </summary>
	public List<MoreGameClass> moreGamesList;

	//my code
	private GUITexture[] moreGamesTextues;
	private GUITexture exitTexture;
	private GUITexture featureTexture;
	public GameObject GuiTextuerHolder;
	private string exitMarketUrl;
	private string featureMarketUrl;

	//sprites for ui
	public Image exitSprite;
	public Image featureSprite;

	[HideInInspector]
	public bool isExitPicReady;
	[HideInInspector]
	public bool isFeaturePicReady;

	public bool isMoreGameReady;

	/// <summary>
	/// FetchData sizes this to the game count; slot 0 stays null, and a slot fills only when its
	/// image downloaded.
	/// </summary>
	public Sprite[] moreGameSprite;

	//parsable string
	private int noOfMoreGames = 5;//this number is decided based on icons given in website

	string url = "http://games.example/mobilegames/datagames/trainsimulatorindiafreegames.xml";

	/// <summary>
	/// Image URLs are this prefix, then appId, then appextraname, then .jpg.
	/// </summary>
	string images_Link = "https://sites.google.com/a/studio.example/studio_lab/allurl-mg/";

	/// <summary>
	/// Store links are this prefix followed by comId and then appId, joined with no separator.
	/// </summary>
	string market_Link = "market://details?id=";

	/// <summary>
	/// Nothing in this class assigns this, so it stays false and AddToScroller uses the two-column
	/// layout.
	/// </summary>
	bool isPortrait;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// DontDestroyOnLoad keeps this object, and the coroutine running on it, alive if the scene
	/// changes during the downloads.
	/// </summary>
	public void Initialize(XmlDocument xmlDoc)
	{
		DontDestroyOnLoad(this.gameObject);
		moreGamesList = new List<MoreGameClass>();
		StartCoroutine(FetchData(xmlDoc));
	}

	/// <summary>
	/// A missing node or attribute makes the chained SelectNodes and GetNamedItem calls throw,
	/// which ends the coroutine before any UI is built.
	/// </summary>
	IEnumerator FetchData(XmlDocument xmlDoc)
	{
		XmlNode node_NoOf = xmlDoc.SelectNodes("GameName/noof")[0];
		var noOf = node_NoOf.Attributes.GetNamedItem("noof").Value;

		// int.Parse throws on a non-numeric count. With a count of 5, the loop below reads mg1 to
		// mg4, which gives four games.
		noOfMoreGames = int.Parse(noOf);//decided by number of icons in website

		XmlNode node_FeatureImage = xmlDoc.SelectNodes("GameName/featureimage")[0];
		var featureImage_name = node_FeatureImage.Attributes.GetNamedItem("appName").Value;
		var featureImage_id = node_FeatureImage.Attributes.GetNamedItem("appId").Value;
		var featureImage_comid = node_FeatureImage.Attributes.GetNamedItem("comId").Value;
		var featureImage_appextraname = node_FeatureImage.Attributes.GetNamedItem("appextraname").Value;
		string marketUrl_featureImage = market_Link + featureImage_comid + featureImage_id;

		// The holder is cloned and placed beside the original, so each download gets its own
		// GUITexture.
		GameObject featureObj = Instantiate(GuiTextuerHolder);
		featureTexture = featureObj.GetComponent<GUITexture>();
		featureTexture.transform.SetParent(GuiTextuerHolder.transform.parent.transform);
		featureMarketUrl = marketUrl_featureImage;
		// Yielding on the nested coroutine makes the downloads run one after another, in order.
		yield return StartCoroutine(LoadTexture(featureTexture, images_Link + featureImage_id + featureImage_appextraname + ".jpg"));

		moreGamesTextues = new GUITexture[noOfMoreGames];
		moreGameSprite = new Sprite[noOfMoreGames];

		for (int i = 1; i < noOfMoreGames; i++)
		{
			XmlNode node = xmlDoc.SelectNodes("GameName/mg" + (i))[0];
			var mgName = node.Attributes.GetNamedItem("appName").Value;
			var gamid = node.Attributes.GetNamedItem("appId").Value;
			var comId = node.Attributes.GetNamedItem("comId").Value;
			var appextraname = node.Attributes.GetNamedItem("appextraname").Value;
			string marketUrl = market_Link + comId + gamid;

			GameObject newMoreGui = Instantiate(GuiTextuerHolder);

			moreGamesTextues[i] = newMoreGui.GetComponent<GUITexture>();

			newMoreGui.transform.SetParent(GuiTextuerHolder.transform.parent.transform);

			yield return StartCoroutine(LoadTexture(moreGamesTextues[i], images_Link + gamid + appextraname + ".jpg"));

			//first we set the moreGame data
			MoreGameClass mg = new MoreGameClass()
			{
				comId = comId,
				gameId = gamid,
				marketUrl = marketUrl,
				texture = moreGamesTextues[i].texture as Texture2D
			};
			// The entry is added even when the image failed and texture is null, so list positions
			// follow loop order.
			moreGamesList.Add(mg);
		}

		//fetch data of exitpic
		XmlNode nodeExit = xmlDoc.SelectNodes("GameName/exitpic")[0];
		var mgName_Exit = nodeExit.Attributes.GetNamedItem("appName").Value;
		var gamid_Exit = nodeExit.Attributes.GetNamedItem("appId").Value;
		var comId_Exit = nodeExit.Attributes.GetNamedItem("comId").Value;
		var extraNameForExitPic = nodeExit.Attributes.GetNamedItem("appextraname").Value;
		string marketUrl_Exit = market_Link + comId_Exit + gamid_Exit;

		//get gui for exit
		GameObject exitObj = Instantiate(GuiTextuerHolder);
		exitTexture = exitObj.GetComponent<GUITexture>();
		exitTexture.transform.SetParent(GuiTextuerHolder.transform.parent.transform);
		exitMarketUrl = marketUrl_Exit;
		yield return StartCoroutine(LoadTexture(exitTexture, images_Link + gamid_Exit + extraNameForExitPic + ".jpg"));

		// These run only after every download above has finished, because each download was
		// awaited.
		SetFeaturePic();
		SetExitPic();

		AddToScroller();
	}

	void SetFeaturePic()
	{
		// After a failed download the texture is null, so the ready flag stays false and no
		// listener is added.
		if (featureTexture && featureTexture.texture)
		{
			isFeaturePicReady = true;

			Sprite newSprite;
			ConvertTextureToSprite(featureTexture.texture as Texture2D, out newSprite);

			featureSprite.sprite = newSprite;

			Button btn = featureSprite.GetComponent<Button>();
			// The lambda reads featureMarketUrl when the button is clicked, not when the listener
			// is added.
			btn.onClick.AddListener(() => OpenUrl(featureMarketUrl));
		}
	}

	void SetExitPic()
	{
		if (exitTexture && exitTexture.texture)
		{
			isExitPicReady = true;

			Sprite newSprite;
			ConvertTextureToSprite(exitTexture.texture as Texture2D, out newSprite);

			exitSprite.sprite = newSprite;

			Button btn = exitSprite.GetComponent<Button>();
			btn.onClick.AddListener(() => OpenUrl(exitMarketUrl));
		}
	}


	/// <summary>
	/// On a download error the target keeps its old texture; callers detect a failure by finding
	/// that texture null.
	/// </summary>
	IEnumerator LoadTexture(GUITexture texture, string imglink)
	{

		WWW www2 = new WWW(imglink);
		yield return www2;

		if (www2.error == null)
		{
			texture.texture = www2.texture;
		}
	}

	//my code for  scroller

	private void AddToScroller()
	{
		if (isPortrait)
		{
			// Portrait gives each game a 430-unit row, so 5 games make the content 2150 tall.
			ContentScorller.GetComponent<RectTransform>().sizeDelta = new Vector2(0, (float)(noOfMoreGames * 430));
		}
		else
		{
			// Landscape uses two columns: integer division halves the count and one extra row is
			// added. For 5 games that is (5/2)*340+340 = 1020.
			ContentScorller.GetComponent<RectTransform>().sizeDelta = new Vector2(0, (float)((noOfMoreGames / 2) * 340) + 340);
		}

		GameObject newItem = null;



		for (int i = 1; i < noOfMoreGames; i++)
		{
			GameObject newMG = Instantiate(MObj);

			newMG.name = "MoreGame" + i;
			newMG.transform.parent = MObj.transform.parent;
			newMG.transform.localPosition = MObj.transform.localPosition;
			newMG.transform.localScale = MObj.transform.localScale;
			newMG.SetActive(true);

			Sprite spriteNew = null;

			// A game whose image failed still gets a clone, but no sprite, click handler or ready
			// flag.
			if (moreGamesTextues[i].texture)
			{
				//get sprite
				ConvertTextureToSprite(moreGamesTextues[i].texture as Texture2D, out spriteNew);

				moreGameSprite[i] = spriteNew;

				newMG.GetComponentInChildren<Image>().sprite = spriteNew;

				// Slot i of the arrays matches entry i-1 of moreGamesList.
				string currentGameUrl = moreGamesList[i - 1].marketUrl;

				// Only the first game goes to SmallAd2017, whose instance must already exist at
				// this point.
				if (i == 1)
				{
					//set this image to small image at the end
					SmallAd2017.instance.SetPics(spriteNew, currentGameUrl);
				}

				Button btn = newMG.GetComponentInChildren<Image>().GetComponent<Button>();
				// currentGameUrl is declared inside the loop, so each button captures its own
				// link.
				btn.onClick.AddListener(() => OpenUrl(currentGameUrl));

				isMoreGameReady = true;
			}

			// The first clone keeps the template's position; each later clone is placed relative
			// to the one before it.
			if (newItem)
			{
				//position it below the old item
				if (isPortrait)
				{
					newMG.transform.localPosition = newItem.transform.localPosition + new Vector3(0.0f, -320.0f, 0.0f);
				}
				else
				{
					// Even i goes in the right column at x 402 on the same row; odd i starts a new
					// row 320 lower at x 0. So i = 1, 2, 3 gives left, right, then left one row
					// down.
					if (i % 2 == 0)
					{
						newMG.transform.localPosition = new Vector3(402.0f, newItem.transform.localPosition.y, 0f);
					}
					else
					{
						newMG.transform.localPosition = new Vector3(0f, newItem.transform.localPosition.y - 320.0f, 0f);
					}
				}
			}

			newItem = newMG;
		}

		// The item container is moved under the scroll content only once every item exists.
		ParentObj.transform.parent = ContentScorller.transform;

	}


	void OpenUrl(string _url)
	{
		Application.OpenURL(_url);
	}


	/// <summary>
	/// The sprite covers the whole texture and has a centred pivot.
	/// </summary>
	void ConvertTextureToSprite(Texture2D fromTexture, out Sprite toSprite)
	{
		var rec = new Rect(0, 0, fromTexture.width, fromTexture.height);
		var pivot = new Vector2(0.5f, 0.5f);

		toSprite = Sprite.Create(fromTexture, rec, pivot);
	}


	void Update()
	{
	}
}

public class MoreGameClass
{
	public string marketUrl;
	public string gameId;
	public string comId;
	public Button button;

	public Texture2D texture;
}
