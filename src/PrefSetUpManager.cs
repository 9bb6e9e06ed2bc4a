/*
 * Writes default saved values the first time the game runs. A FirstTime pref that is missing or
 * not positive marks the first run. Awake sets FirstTime to 1 so later launches skip the block,
 * then writes the starting level, counters, sound settings and a set of timestamps saved as
 * DateTime text. Most timers are set to the current time, so they are already due; the four bonus
 * timers are spread 0, 24, 48 and 72 hours ahead.
 */
using UnityEngine;

public class PrefSetUpManager : MonoBehaviour
{
	System.DateTime nextTime;
	void Awake()
	{
		// GetInt returns 0 for a key that does not exist, which is what starts the first-run
		// block.
		if(PlayerPrefs.GetInt("FirstTime") <= 0)
		{
			//initlaize game
			PlayerPrefs.SetInt("FirstTime",1);
			PlayerPrefs.SetInt("Level",1);
			
			// Times are saved with DateTime.ToString(). SubTimer reads them back with
			// Convert.ToDateTime, and both use the current culture.
			nextTime = System.DateTime.Now;
			
			PlayerPrefs.SetString("videoDiamondTime",nextTime.ToString());
			PlayerPrefs.SetString("videoMovesTime",nextTime.ToString());
			
			PlayerPrefs.SetInt("CurrentLive",5);
			
			PlayerPrefs.SetInt("DiamondVideo",1);
			PlayerPrefs.SetInt("videoMoves",1);
			
			PlayerPrefs.SetString("RateTime",nextTime.ToString());
			PlayerPrefs.SetString("CurrentLiveTime",nextTime.ToString());
			PlayerPrefs.SetString("FreeLootNextTime",nextTime.ToString());
			PlayerPrefs.SetString("DailyReward",nextTime.ToString());
			PlayerPrefs.SetString("TrainingNextTime",nextTime.ToString());
			PlayerPrefs.SetString("FreePowerNextTime",nextTime.ToString());
			
			PlayerPrefs.SetString("FreeCoinsNextTime",nextTime.ToString());
			PlayerPrefs.SetString("FreeGemsNextTime",nextTime.ToString());
			
			PlayerPrefs.SetString("DailyChallengeNextTime",nextTime.ToString());
			
			//new lives time
			System.TimeSpan timeadd1 = new System.TimeSpan( 0, 0, 0);
			System.DateTime newtime1 = System.DateTime.Now + timeadd1;
			PlayerPrefs.SetString("Bonus1NextTime", newtime1.ToString());
			
			// Each bonus becomes due one day after the one before it.
			timeadd1 = new System.TimeSpan(24, 0, 0);
			newtime1 = System.DateTime.Now + timeadd1;
			PlayerPrefs.SetString("Bonus2NextTime", newtime1.ToString());
			
			timeadd1 = new System.TimeSpan(48, 0, 0);
			newtime1 = System.DateTime.Now + timeadd1;
			PlayerPrefs.SetString("Bonus3NextTime", newtime1.ToString());
			
			timeadd1 = new System.TimeSpan(72, 0, 0);
			newtime1 = System.DateTime.Now + timeadd1;
			PlayerPrefs.SetString("Bonus4NextTime", newtime1.ToString());
			
			
			PlayerPrefs.SetInt("CurrentLives", 4);
			PlayerPrefs.SetInt("NoOfFreeLoot", 0);
			PlayerPrefs.SetInt("NoOfDailyLoot", 0);
			PlayerPrefs.SetInt("NoOfTraining", 0);
			
			
			PlayerPrefs.SetInt("FreeRewardCoins", 0);
			PlayerPrefs.SetInt("FreeRewardPower", 0);
			
			PlayerPrefs.SetInt("FreeRewardGems", 0);
			
			PlayerPrefs.SetInt("DailyChallenge", 0);
			
			PlayerPrefs.SetString("Sound","On");
			PlayerPrefs.SetString("Music","On");
			
			
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	
	}
}
