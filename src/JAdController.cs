/*
 * Loads a remote ad configuration at startup and routes ad requests to provider methods by name.
 * Start downloads an XML document and passes it to BigAd2017 and MoreGame2017. It reads the ads
 * element's attributes into per-screen strings and timers, then SetAdsSequenceVal stores them and
 * starts CreatesAds. Game code calls LoadAd or ShowAd with a screen key, and the stored string for
 * that key becomes a SendMessage target on this GameObject: a value such as "ad" reaches ad(), and
 * ShowAd prefixes "Show" to reach Showad(). The Show methods wait out per-provider intervals
 * before calling into JHeyZap or JUnityAds.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class JAdController : MonoBehaviour {

    /// <summary>
    /// Set in Awake; JAdsHandler reaches this component through it.
    /// </summary>
    public static JAdController instance;

    /// <summary>
    /// Raw attribute strings from the config: slots 0 to 5 hold the per-screen keys, 6 the adc
    /// flag, and 7 and 8 the intervals parsed into timeToLoad and timeToLoadAdc.
    /// </summary>
    string[] nodeVal = new string[9];
	string[] nodeTime = new string[4];

	XmlNode node1;

	/// <summary>
	/// When true, ShowAd returns before sending anything; LoadAd does not check it.
	/// </summary>
	public static bool IsAdsdisable;

    public string menu;
    public string levelsel;
    public string levelcom;
    public string levelfail;
    public string levelpas;
    public string gamewin;

    public string upgradepage;
    public string storepage;

    /// <summary>
    /// Minimum seconds between shows. These defaults hold until Start parses replacements, and they
    /// stay in force if the download fails.
    /// </summary>
    private int timeToLoad = 60;
    private int timeToC = 10;
    private int timeToU = 60;
    private int timeToAmz = 10;
    private int timeToLoadAdc = 5;

	string shouldShowAdcolony;

	/// <summary>
	/// previousTime is shared by Showad, Showadc and ShowChartBoost, so a show from any of them
	/// restarts the interval for the others. previousTimec and previousTimeu start at 0, so the
	/// first Showc fires once Time.time reaches timeToC.
	/// </summary>
	private float currentTime;
	private float previousTime;
	private float previousTimec;
	private float previousTimeu;

	void Awake(){
		instance = this;
	}

    public static void SetNoAdsPurchased()
    {
        PlayerPrefs.SetInt("NoAds", 1);
    }

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so this stays false until SetNoAdsPurchased
    /// has stored 1.
    /// </summary>
    public static bool isNoAdsPurchased()
    {
        if (PlayerPrefs.GetInt("NoAds") == 1)
            return true;
        return false;
    }

    public void NoAdsPurchasedSucc()
    {
        JAdController.SetNoAdsPurchased();
    }
	/// <summary>
	/// Running Start as a coroutine lets it wait for the download, and DontDestroyOnLoad keeps this
	/// object and its timers across scene loads.
	/// </summary>
	IEnumerator Start () {
		DontDestroyOnLoad(gameObject);
		string url = "https://games.example/mobilegames/datagames/coconutshooter3d.xml";
		WWW www = new WWW (url);
		yield return www;
		if (www.error == null) {
			previousTime = Time.time;
			XmlDocument xmldoc = new XmlDocument ();
			// Clearing the resolver stops the parser from fetching external entities or DTDs named
			// in the downloaded text.
			xmldoc.XmlResolver = null;
			xmldoc.LoadXml (www.text);
			GetComponent<BigAd2017> ().Initialize (xmldoc);
            GetComponent<MoreGame2017>().Initialize(xmldoc);
            
			// Takes the first ads element under GameName. A missing element or attribute throws
			// here, which ends the coroutine before SetAdsSequenceVal, so no ad sequence is
			// started.
			node1 = xmldoc.SelectNodes ("GameName/ads") [0];
			nodeVal [0] = node1.Attributes.GetNamedItem ("menu").Value;
			nodeVal [1] = node1.Attributes.GetNamedItem ("levelsel").Value;
			nodeVal [2] = node1.Attributes.GetNamedItem ("levelcom").Value;
			nodeVal [3] = node1.Attributes.GetNamedItem ("levelfail").Value;
			nodeVal [4] = node1.Attributes.GetNamedItem ("levelpas").Value;
			nodeVal [5] = node1.Attributes.GetNamedItem ("gamewin").Value;
			nodeVal [6] = node1.Attributes.GetNamedItem ("adc").Value;
            nodeVal[7] = node1.Attributes.GetNamedItem("adtime").Value;
            nodeVal[8] = node1.Attributes.GetNamedItem("adctime").Value;

            upgradepage = node1.Attributes.GetNamedItem("upgradepage").Value;
            storepage = node1.Attributes.GetNamedItem("storepage").Value;

            // int.Parse throws FormatException on non-numeric text, with the same effect as a
            // missing attribute.
            timeToLoad = int.Parse(nodeVal[7]);
            timeToLoadAdc = int.Parse(nodeVal[8]);




			nodeTime [0] = node1.Attributes.GetNamedItem ("ctime").Value;
			nodeTime [1] = node1.Attributes.GetNamedItem ("utime").Value;
			nodeTime [2] = node1.Attributes.GetNamedItem ("utime").Value;

			timeToC = int.Parse (nodeTime [0]);
			timeToU = int.Parse (nodeTime [1]);
			timeToAmz = int.Parse (nodeTime [2]);

			// SetAdsSequenceVal starts CreatesAds, whose first yield defers the banner to a later
			// frame. JHeyZap.Initialize on the next line has therefore already set its flag by the
			// time CreateBanner and FetchAd run.
			SetAdsSequenceVal(nodeVal[0],nodeVal[1],nodeVal[2],nodeVal[3],nodeVal[4],nodeVal[5],nodeVal[6]);
			JHeyZap.instance.Initialize();
		} else {
			// Without a config, menu and level-complete route to "ad" and the other screens to
			// "u". JHeyZap.Initialize is not reached on this path, so its guarded calls return at
			// once.
			SetAdsSequenceVal("ad","u","ad","u","u","u","false");
        }

    }
    void SetAdsSequenceVal(string m,string ls,string lc,string lf,string lp,string gw,string adc)
    {
		menu = m;
		levelsel = ls;
		levelcom = lc;
		levelfail = lf;
		levelpas = lp;
		gamewin = gw;
		shouldShowAdcolony = adc;
		StartCoroutine (CreatesAds());

    }

	/// <summary>
	/// Creates the banner, then fetches interstitial and incentivized ads one second later.
	/// </summary>
	IEnumerator CreatesAds(){
		yield return new WaitForSeconds(0f);
		CreateBanner();
		yield return new WaitForSeconds(1f);
		JHeyZap.instance.FetchAd();
	}

	void menu0(){
	}

    void Show0()
    {
    }

	/// <summary>
	/// Sends the configured key itself as the method name; for example, levelcom = "ad" calls ad(),
	/// which calls LoadAdmob. This SendMessage requires a receiver, so an unmatched key logs an
	/// error, and the key "Null" sends "ad".
	/// </summary>
	public void LoadAd (string at) {
		switch(at){
		case "menu":
			Debug.Log(menu+"  adfadfadf");
			SendMessage(menu);
			break;
		case "levelsel":
			SendMessage(levelsel);
			break;
		case "levelcom":
			SendMessage(levelcom);
			break;
		case "levelfail":
			SendMessage(levelfail);
			break;
		case "levelpas":
			SendMessage(levelpas);
			break;
		case "gamewin":
			SendMessage(gamewin);
			break;
		case "Null":
			SendMessage("ad");
			break;
		}
	}

	/// <summary>
	/// Prefixes "Show" to the configured key and sends it without requiring a receiver, so a key
	/// with no matching Show method does nothing. upgradepage is handled here but has no LoadAd
	/// case.
	/// </summary>
	public void ShowAd(string at){
		if (IsAdsdisable) {
			return;
		}

		switch(at){
		case "menu":
			SendMessage("Show"+menu,SendMessageOptions.DontRequireReceiver);
			break;
		case "levelsel":
			SendMessage("Show"+levelsel,SendMessageOptions.DontRequireReceiver);
			break;
		case "levelcom":
			SendMessage("Show"+levelcom,SendMessageOptions.DontRequireReceiver);
			break;
		case "levelfail":
			SendMessage("Show"+levelfail,SendMessageOptions.DontRequireReceiver);
			break;
		case "levelpas":
			SendMessage("Show"+levelpas,SendMessageOptions.DontRequireReceiver);
			break;
		case "gamewin":
			SendMessage("Show"+gamewin,SendMessageOptions.DontRequireReceiver);
			break;		
		case "upgradepage":
			SendMessage("Show" + upgradepage, SendMessageOptions.DontRequireReceiver);
			break;
        }
    }

	public void AddPushWoosh(){
		// GetInt returns 0 for missing keys, so the first call after Level reaches 3 stores
		// OnTimeAdd = 1 and later calls change nothing.
		if((PlayerPrefs.GetInt("Level")>=3)&&(PlayerPrefs.GetInt("OnTimeAdd")<=0)){
			PlayerPrefs.SetInt("OnTimeAdd",1);

		}
	}

	void c () {
		LoadChartBoost ();
	}

	void ad()
	{
		LoadAdmob();
	}

	void adc(){

		if (shouldShowAdcolony == "true") {
			LoadAdColony ();
		}
		
	}

	void Showc(){
		// Remaining wait: with timeToC 10, previousTimec 5 and Time.time 12 it is 3, so nothing
		// shows. At Time.time 15 it reaches 0, the full ad shows and the clock restarts.
		currentTime = (timeToC - (Time.time - previousTimec));
		if(currentTime <= 0){
			ShowChartBoost();
			previousTimec = Time.time;
		}
	}

	/// <summary>
	/// Shares timeToU and previousTimeu with Showu, so a video from either one delays the other.
	/// </summary>
	void showmv(){
		currentTime = (timeToU - (Time.time - previousTimeu));
		if(currentTime <= 0){
			if(JHeyZap.instance){
				JHeyZap.instance.ShowVideoAd();
			}
			previousTimeu = Time.time;
		}
	}

	void Showu(){
		currentTime = (timeToU - (Time.time - previousTimeu));
		if(currentTime <= 0){
			// FindObjectOfType checks that a JUnityAds exists in the scene before its static
			// instance is used.
			if(FindObjectOfType<JUnityAds>()){
				JUnityAds.instance.ShowAds();
			}
			previousTimeu = Time.time;
		}
	}

	void Showad(){
		currentTime = (timeToLoad - (Time.time - previousTime));
		if(currentTime <= 0){
			ShowAdmob();
			previousTime = Time.time;
		}
	}

	void Showadc(){
		if (shouldShowAdcolony == "true") {
			// Only runs when the adc attribute read exactly "true"; it waits timeToLoadAdc against
			// the same previousTime that Showad uses.
			currentTime = (timeToLoadAdc - (Time.time - previousTime));
			if (currentTime <= 0) {
				ShowAdColony ();
				previousTime = Time.time;
			}
		}
	}
	void CreateFullAdmob(){
	}

	void LoadAdmob()
	{
	}
	void ShowAdmob()
	{
		JHeyZap.instance.ShowFullAd ();
	}

	void LoadChartBoost()
	{
		print ("Chart B load");
	}
	void ShowChartBoost(){
		// Also resets the shared previousTime, so Showad then waits a full timeToLoad.
		previousTime = Time.time;
		JHeyZap.instance.ShowFullAd ();
	}
	
	void LoadAdColony()
	{
	}
	void ShowAdColony()
	{
	}
	public void CreateBanner() {
		JHeyZap.instance.CreateBanner();
	}
	public void HideBanner(){
		JHeyZap.instance.HideBanner();
	}
	public void ShowBanner(){
		if(timeToU!=29){
			JHeyZap.instance.ShowBanner();
		}
	}
}
