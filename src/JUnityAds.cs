/*
 * Initializes Unity Ads and runs the rewarded-video flow. GiveRewards sets isRewarded and lets
 * JHeyZap pick a provider. A completed video from either provider ends in GiveSomeReward, which
 * calls back into Menu or the range-mode GameManager once and clears the flag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using System.Collections.Generic;

public class JUnityAds : MonoBehaviour {

	public static JUnityAds instance;

	bool isRewarded;

	string zoneId = "rewardedVideo";

	public int rewardQty = 250;

    string gameId = "YOUR_UNITY_ADS_GAME_ID";
	void Start () {
		// instance is assigned in Start, not Awake, so it is null for code that runs before this
		// Start.
		instance = this;
		
		 if (Advertisement.isSupported)
		 {
			 Debug.Log("Is Supported");
			 Advertisement.Initialize(gameId);

		 }
		 
	}

    public bool isReadyAds(){
        return Advertisement.IsReady();
    }

	public void GiveRewards()
	{
		isRewarded = true;

		JHeyZap.instance.GiveRewards ();
	}
	
	public void GiveRewardsByUnity()
	{
		ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResults;
        Advertisement.Show(zoneId,options);

		if(!Advertisement.IsReady()){
			Debug.Log("UnAvailable");
		}
	}

	public void ShowAds()
    {
		isRewarded = false; 
		if(Advertisement.IsReady()){
			ShowOptions options = new ShowOptions();
			options.resultCallback = HandleShowResults;
			Advertisement.Show(zoneId,options); 
			return;
		}

		// When no Unity ad is ready, it waits a random 0 to 0.45 seconds, then asks JAdController
		// for the levelpas screen's ad.
		StartCoroutine(ShowAd("levelpas",0f,.45f));
		
    }

	IEnumerator ShowAd(string at , float xval , float yval){
		yield return new WaitForSeconds(Random.Range(xval,yval));
		if(FindObjectOfType<JAdController>()){
			FindObjectOfType<JAdController>().ShowAd(at);
		}
	}

	/// <summary>
	/// Only Finished pays out; failed and skipped shows change nothing.
	/// </summary>
	void HandleShowResults(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			GiveSomeReward();
			break;
		case ShowResult.Failed:
			break;
		case ShowResult.Skipped:
			break;
		}
	}

	public void GiveSomeReward()
	{
		if(isRewarded){
            if (Menu.instance)
            {
                Menu.instance.OnCallBackVideo();
            }
            else if (range_mode.GameManager.instance)
            {
                range_mode.GameManager.instance.VideoCallBack();
            }
            isRewarded = false;
		}
	}
}
