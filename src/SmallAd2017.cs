using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small ad picture that links to one of the more games
/// and swaps to another one when it is closed.
/// </summary>
public class SmallAd2017 : MonoBehaviour
{
	public static SmallAd2017 instance;
	[HideInInspector]
	public bool canShow;

	int currentMoreGameCount;

	public Image adPic;

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start()
	{

	}

	/// <summary>
	/// Called once the more-games list is built; the count taken here bounds later random picks.
	/// </summary>
	public void SetPics(Sprite newSprite, string urlToOpen)
	{
		canShow = true;

		//set pic
		adPic.sprite = newSprite;

		Button btn = adPic.GetComponent<Button>();
		btn.onClick.AddListener(() => OpenUrl(urlToOpen));

		currentMoreGameCount = MoreGame2017.instance.moreGamesList.Count;
	}

	void OpenUrl(string _url)
	{
		Application.OpenURL(_url);
	}

	public void Close()
	{
		DeTween();
	}

	public void DeTween()
	{
		GetANewPic();
	}

	void GetANewPic()
	{
		if(canShow == false)
		{
			return;
		}

		// Integer Random.Range excludes its upper bound, so picks run from 1 to count, matching
		// sprite slot newPic and list slot newPic-1.
		int newPic = Random.Range(1, currentMoreGameCount + 1);

		// Keeps the current picture when that game's image did not load.
		if(MoreGame2017.instance.moreGameSprite[newPic] == null)
		{
			return;
		}

		adPic.sprite = MoreGame2017.instance.moreGameSprite[newPic];

		Button btn = adPic.GetComponent<Button>();
		// Replaces the URL set by SetPics or by an earlier pick.
		btn.onClick.RemoveAllListeners();
		btn.onClick.AddListener(() => OpenUrl(MoreGame2017.instance.moreGamesList[newPic - 1].marketUrl));
	}

	// Update is called once per frame
	void Update()
	{

	}
}
