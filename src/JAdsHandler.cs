/*
 * Shows and hides the in-house ad overlays (big ad, small banner, exit page and more-games panel),
 * all drawn on a dedicated canvas and camera. Each Show method first checks a readiness flag from
 * BigAd2017, SmallAd2017 or MoreGame2017, plus a nonzero gate field where one applies. It then
 * calls HideAllToShow so only one panel is active, and switches the canvas and camera on.
 * isShowing marks an overlay as up; HideAll clears it a quarter second after hiding, and
 * ShowExitPage, ShowCBigAds and ShowMoreGame cancel that pending reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class JAdsHandler : MonoBehaviour
{
    public Canvas canvas_Ads;

    public static JAdsHandler instance;

    BigAd2017 _bigAd2017;
    SmallAd2017 _smallAd2017;
    MoreGame2017 _moreGame2017;

    /// <summary>
    /// Set by ShowExitPage, ShowCBigAds and ShowMoreGame, but not by ShowCBannerAds.
    /// </summary>
    [HideInInspector] public bool isShowing;

    /// <summary>
    /// Zero disables ShowCBannerAds and ShowExitPage respectively, as showMoreGames does for
    /// ShowMoreGame; nothing in this class sets them.
    /// </summary>
    [HideInInspector] public int showBanner;
    [HideInInspector] public int showExit;

    public GameObject exitPage;

    public GameObject bigAd;
    public GameObject smallAd;
    public GameObject camera_Ads;
    public GameObject[] moreGameContent;

    string JPlusState;

    [HideInInspector] public int showMoreGames;

    public string closeUrl;
    /// <summary>
    /// Counts redirects from the big ad's close button. Nothing here lowers it, so only the first
    /// eligible close opens closeUrl.
    /// </summary>
    public int noOfTimeClose = 0;
    void Awake()
    {
        instance = this;

        _bigAd2017 = GetComponent<BigAd2017>();
        _smallAd2017 = GetComponent<SmallAd2017>();
        _moreGame2017 = GetComponent<MoreGame2017>();
    }

    void Start()
    {

    }

    /// <summary>
    /// Resets JPlusState to empty each time HideAll runs.
    /// </summary>
    void CheckJPlusState()
    {
        if (JPlusState == "Show")
        {
        }
        JPlusState = string.Empty;
    }

    void HideGPlus()
    {
    }
    public void ShowExitPage()
    {
        // Returns quietly unless the exit picture has loaded and showExit is nonzero.
        if (!_moreGame2017.isExitPicReady || showExit == 0)
        {
            return;
        }
        HideAllToShow();
        exitPage.SetActive(true);
        canvas_Ads.enabled = true;
        camera_Ads.SetActive(true);
        isShowing = true;
        // Cancelling stops a reset scheduled by an earlier HideAll from clearing isShowing while
        // this page is up.
        CancelInvoke("ResetIsShowing");
    }

    void HideBanner()
    {
        if (JAdController.instance)
        {
            JAdController.instance.HideBanner();
        }
    }

    public void ShowCBigAds()
    {
        if (!_bigAd2017.canShow)
        {
            return;
        }
        if (JAdController.isNoAdsPurchased())
            return;

        HideAllToShow();
        _bigAd2017.ShowBigAd();
        bigAd.SetActive(true);
        canvas_Ads.enabled = true;
        camera_Ads.SetActive(true);
        isShowing = true;
        CancelInvoke("ResetIsShowing");
    }

    /// <summary>
    /// Unlike HideAllToShow, it also stops the small ad's tween and schedules the isShowing reset,
    /// but it leaves the JAdController banner alone.
    /// </summary>
    public void HideAll()
    {
        CheckJPlusState();
        HideMoreGame();
        smallAd.SetActive(false);
        _smallAd2017.DeTween();
        bigAd.SetActive(false);
        exitPage.SetActive(false);
        camera_Ads.SetActive(false);
        canvas_Ads.enabled = false;
        Invoke("ResetIsShowing", 0.25f);

    }

    void ResetIsShowing()
    {
        isShowing = false;
    }

    /// <summary>
    /// Runs before each Show. It hides the external banner through JAdController but does not touch
    /// isShowing.
    /// </summary>
    public void HideAllToShow()
    {
        HideBanner();
        HideMoreGame();
		smallAd.SetActive(false);
        bigAd.SetActive(false);
        exitPage.SetActive(false);
        camera_Ads.SetActive(false);
        canvas_Ads.enabled = false;
        HideGPlus();
    }

    public void HideMoreGame()
    {
        for (int i = 0; i < moreGameContent.Length; i++)
        {
            moreGameContent[i].SetActive(false);
        }
    }

    public void ShowMoreGame()
    {
        // When the panel is not ready or showMoreGames is zero, the developer's store page opens
        // in the browser instead.
        if (!_moreGame2017.isMoreGameReady || showMoreGames == 0)
        {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=ExampleStudio");
            return;
        }
        HideAllToShow();
        for (int i = 0; i < moreGameContent.Length; i++)
        {
            moreGameContent[i].SetActive(true);
        }
        canvas_Ads.enabled = true;
        camera_Ads.SetActive(true);
        isShowing = true;
        CancelInvoke("ResetIsShowing");
    }

    public void ShowCBannerAds()
    {
        if (!_smallAd2017.canShow || showBanner == 0)
        {
            return;
        }
        if (JAdController.isNoAdsPurchased())
            return;

        HideAllToShow();
        smallAd.SetActive(true);
        canvas_Ads.enabled = true;
        camera_Ads.SetActive(true);
    }

    public void OnCloseBigAd()
    {
        // The first close while the big ad is clickable opens closeUrl and leaves the ad up; a
        // later close hides everything.
        if (noOfTimeClose < 1 && _bigAd2017.canclickable)
        {
            noOfTimeClose++;
            OpenUrl(closeUrl);
            return;
        }
        HideAll();
    }

    void OpenUrl(string _url)
    {
        Application.OpenURL(_url);
    }

    /// <summary>
    /// Both known types move the banner to the same spot, and other strings leave it unchanged. The
    /// Vector3 converts to a Vector2, dropping z.
    /// </summary>
    public void ChangePositionOfCBanner(string type)
    {
        switch (type)
        {
            case "Fail":
                _smallAd2017.adPic.GetComponent<RectTransform>().anchoredPosition = new Vector3(115f, -47f, 0f);
                break;
            case "Com":
                _smallAd2017.adPic.GetComponent<RectTransform>().anchoredPosition = new Vector3(115f, -47f, 0f);
                break;
        }
    }
}
