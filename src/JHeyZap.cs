/*
 * Wraps the Heyzap SDK for interstitial, banner and incentivized video ads. Guarded calls are
 * skipped until Initialize, which JAdController runs after its config loads, has started the SDK
 * and registered the display listener. Reward requests fall back to JUnityAds when the SDK is not
 * started or no incentivized ad is ready. A completed incentivized ad grants a reward only if
 * GiveRewards set isForRewarded.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;
using Heyzap;

public class JHeyZap : MonoBehaviour
{

    public static JHeyZap instance;

    bool isInitialize;

    HZBannerShowOptions showOptions;

    HZShowOptions showOptionsIncentive;

    /// <summary>
    /// Static because the listener below is a field initializer, which cannot reach instance
    /// members.
    /// </summary>
    public static bool isForRewarded;

    /// <summary>
    /// Only a complete result pays out, through JUnityAds.GiveSomeReward, which itself pays only if
    /// JUnityAds.GiveRewards set its own flag. The flag here is cleared after each completion.
    /// </summary>
    private HZIncentivizedAd.AdDisplayListener listenerIncentive = delegate (string adState, string adTag)
    {
        if (adState.Equals("incentivized_result_complete"))
        {
            if (isForRewarded)
            {
                JUnityAds.instance.GiveSomeReward();
            }
            isForRewarded = false;
		}
        if (adState.Equals("incentivized_result_incomplete"))
        {
        }
    };

    void Awake()
    {
        instance = this;
    }

    public void Initialize()
    {
        isInitialize = true;
        HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
        AddListener();
    }

    void AddListener()
    {
        HZIncentivizedAd.SetDisplayListener(listenerIncentive);
    }

    public void ShowSuit()
    {
        HeyzapAds.ShowMediationTestSuite();
    }

    public void ShowFullAd()
    {
        if (!isInitialize)
            return;

        HZInterstitialAd.Show();
    }

    /// <summary>
    /// Only prepares top-position options; the banner appears when ShowBanner passes them to the
    /// SDK.
    /// </summary>
    public void CreateBanner()
    {
        if (!isInitialize)
            return;

        showOptions = new HZBannerShowOptions();
        showOptions.Position = "top";
    }

    public void HideBanner()
    {
        if (!isInitialize)
            return;

        HZBannerAd.Hide();
    }
    public void ShowBanner()
    {
        if (!isInitialize)
            return;

        HZBannerAd.ShowWithOptions(showOptions);
    }

    public void ShowChartBoost()
    {

    }

    public void FetchAd()
	{
		if(!isInitialize)
			return;

		HZInterstitialAd.Fetch("post-level");
		HZIncentivizedAd.Fetch("post-level");
	}



	void GiveSomeReward(){
		if(!isInitialize){
				JUnityAds.instance.GiveRewardsByUnity();
			return;
		}
        Debug.Log("Its Working");
        JUnityAds.instance.GiveSomeReward();
    }

	public void GiveRewards()
	{
		if(!isInitialize){
			JUnityAds.instance.GiveRewardsByUnity();
			return;
		}

		// Uses the "post-level" tag, matching the fetch in FetchAd.
		if (HZIncentivizedAd.IsAvailable ("post-level")) {
			
			HZIncentivizedShowOptions options = new HZIncentivizedShowOptions ();
			options.Tag = "post-level";
			HZIncentivizedAd.ShowWithOptions (options);
			isForRewarded = true;
		} else {
			JUnityAds.instance.GiveRewardsByUnity ();
		}
	}

	/// <summary>
	/// Shows the same incentivized ad but clears isForRewarded, so finishing it pays nothing. When
	/// no ad is available, nothing is shown.
	/// </summary>
	public void ShowVideoAd () {
        if(!isInitialize){
			JUnityAds.instance.GiveRewardsByUnity();
			return;
		}

		if (HZIncentivizedAd.IsAvailable ("post-level")) {

			HZIncentivizedShowOptions options = new HZIncentivizedShowOptions ();
			options.Tag = "post-level";
			HZIncentivizedAd.ShowWithOptions (options);

			isForRewarded = false;
		}
	}
	void Update () {
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			if(!isInitialize)
				return;

			if (HeyzapAds.OnBackPressed()) 
			{
				return;
			}
		}
	}
}
