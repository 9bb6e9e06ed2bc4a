/*
 * Builds a 30-day reward calendar from a template cell, marking past days claimed, today animated
 * and later days locked, and grants today's reward on claim. The current day lives in PlayerPrefs
 * under GameDay and wraps from 30 back to 1. GainSomethingByTime builds the panel and slides it in
 * once. OnClaimReward stores the reward and starts a chain of iTween callbacks, OnClaimed then
 * AnimateToUP then ClaimedNow, which advances the day and slides the panel out. rewardsDetails is
 * read at indexes 1 to 30.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class DailyReward : MonoBehaviour
{
    public GameObject subPanel;
    /// <summary>
    /// Indexed by day number, so it needs at least 31 entries; the calendar never reads entry 0.
    /// </summary>
    public DailyRewardVolume[] rewardsDetails;
    public DailyRewardVolume defaultRewardDetail;
    public RectTransform scrollerContent;
    private int rewardNTypes = 5;
    List<GameObject> subPanelList = new List<GameObject>();

    public float distanceX = 140, distanceY = 150;
    public Vector3 panelPostion = new Vector3(-283, -287, 0);
    public bool adjustScrollerBaseOnDay = false;
    public int currentDay;
    public GameObject panelParent;
    public Text messageTxt;
    public Text claimedMsg;
    bool isClaimed = false;
    string messageToVisit = "Visit daily to claim your daily rewards ";
    public GameObject middleObj;
    public bool isGain = false;
    bool isLoadedPanel = false;

    // Use this for initialization
    void Start()
    {
        
    }

    void SetDailyRewardPanel()
    {
        int tempDay = 0;
        // Lays out 8 rows of 4 cells; once tempDay passes 30 each inner loop breaks at once, so
        // exactly 30 cells are made and the last row holds days 29 and 30.
        for (int i = 0; i < 8; i++)
        {
            float cpostY = subPanel.GetComponent<RectTransform>().localPosition.y + (i * -distanceY);
            for (int j = 0; j < 4; j++)
            {
                tempDay += 1;
                if (tempDay > 30)
                {
                    break;
                }
                // Cells step right by distanceX and down by distanceY from the template: day 6
                // (row 1, column 1) sits at template x + 140, y - 150 with the defaults.
                float cpostX = subPanel.GetComponent<RectTransform>().localPosition.x + (j * distanceX);

                GameObject go = Instantiate(subPanel);
                go.transform.SetParent(subPanel.transform.parent.transform);
                go.transform.localPosition = subPanel.transform.localPosition;
                go.transform.localScale = subPanel.transform.localScale;
                go.GetComponent<RectTransform>().localPosition = new Vector3(cpostX, cpostY, 0);
                go.gameObject.SetActive(true);
                subPanelList.Add(go);

            }
        }

        // A new container under the scroll content holds all cells so panelPostion can move them
        // together.
        GameObject thisSubPanel=new GameObject ("Daily Sub Panel");
        thisSubPanel.transform.SetParent (scrollerContent.transform);
        thisSubPanel.AddComponent <RectTransform>();
        thisSubPanel.GetComponent <RectTransform>().anchoredPosition =new Vector2(0,0);
        thisSubPanel.GetComponent <RectTransform>().sizeDelta =new Vector2(100,100);

        int subCurrentDay = 1;

        foreach (GameObject go in subPanelList)
        {
            go.transform.SetParent (thisSubPanel.transform);
            DailyRewardSP drsp = go.GetComponent<DailyRewardSP>();

            // For today and later days, an unlock reward already owned (its preference is true) is
            // replaced by a copy of the default reward with its volume multiplied by the day:
            // default 10 on day 12 becomes 120.
            if (rewardsDetails[subCurrentDay].rewardAction == DailyRewardVolume.TypeOfAction.unlock)
            {
                if (subCurrentDay >= GetDay())
                {
                    if (PlayerPrefs.GetString(rewardsDetails[subCurrentDay].prefValue) == "true")
                    {
                        rewardsDetails[subCurrentDay] = new DailyRewardVolume { prefValue = defaultRewardDetail.prefValue, currentNType = defaultRewardDetail.currentNType, rewardAction = defaultRewardDetail.rewardAction };
                        rewardsDetails[subCurrentDay].volume = (((int.Parse(defaultRewardDetail.volume)) * subCurrentDay)) + "";
                    }
                }
            }
            drsp.SetReward(subCurrentDay, rewardsDetails[subCurrentDay].volume, rewardsDetails[subCurrentDay].currentNType);

            // Days before today show as claimed, today plays its animation, and later days show as
            // locked.
            if (subCurrentDay < GetDay())
            {
                drsp.claimedObj.SetActive(true);
            }
            else if (subCurrentDay == GetDay())
            {
                drsp.anim.enabled = true;
            }
            else if (subCurrentDay > GetDay())
            {
                drsp.unClaimedObj.SetActive(true);
            }
            subCurrentDay++;
        }

        thisSubPanel.GetComponent <RectTransform>().anchoredPosition =panelPostion;
        // Scrolls so the current day's row is in view, 150 units per row.
        scrollerContent.localPosition = new Vector3(0, (GetCurrentDayValue() * 150), 0);
    }

    void Update()
    {
        // One-shot flag: scrolls back to today's row once, then clears itself.
        if(adjustScrollerBaseOnDay)
        {
            adjustScrollerBaseOnDay = false;
            scrollerContent.localPosition = new Vector2(0,GetCurrentDayValue() * 150);
        }
    }

    /// <summary>
    /// Returns the zero-based row of the current day, which equals (day - 1) / 4: day 4 gives 4 / 4
    /// - 1 = 0, and day 5 gives 1.
    /// </summary>
    int GetCurrentDayValue()
    {
        int val = GetDay() / 4;
        if (GetDay() % 4 == 0)
        {
            val = GetDay() / 4 - 1;
        }
        return val;
    }

    void OnClaimed()
    {
        // Cells are zero-based while days start at 1. Moving the cell under middleObj's parent
        // lets the local tween target middleObj's local position.
        subPanelList[GetDay() - 1].transform.parent = middleObj.transform.parent.transform;
        iTween.MoveTo(subPanelList[GetDay() - 1].gameObject, iTween.Hash("x", middleObj.transform.localPosition.x, "y", middleObj.transform.localPosition.y, "islocal", true, "time", 1, "delay", 0, "easetype", "bounce","onComplete","AnimateToUP","oncompletetarget",this.gameObject));
    }

    void AnimateToUP()
    {
        iTween.ScaleTo(panelParent,iTween.Hash("x",0,"y",0,"z",0,"time",0.2f,"easetype","linear"));
        // This tween ends by calling ClaimedNow, as does SayToVisitAgain, so ClaimedNow can be
        // reached twice.
        iTween.MoveTo(subPanelList[GetDay() - 1].gameObject, iTween.Hash("x", middleObj.transform.localPosition.x, "y", middleObj.transform.localPosition.y+20, "islocal", true, "time", 1, "delay", 2, "easetype", "bounce","onComplete","ClaimedNow","oncompletetarget",this.gameObject));
        StartCoroutine(SayToVisitAgain());
    }

    IEnumerator SayToVisitAgain()
    {
        // Types the message out, waiting only on even i, so it grows by about two characters per
        // wait.
        for (int i = 0; i < messageToVisit.Length; i++)
        {
            messageTxt.text = messageToVisit.Substring(0, i);
            if ((i % 2) == 0)
            {
                yield return new WaitForSeconds(.001f);
            }
        }
        
        claimedMsg.text = "Successfully Claimed";

        yield return new WaitForSeconds (1);
        ClaimedNow();
    }

    void ClaimedNow()
    {
        // Stops the second of the two callbacks, so the day advances only once per claim.
        if (isClaimed)
        {
            return;
        }
        isClaimed = true;
        SetDay(GetDay() + 1);
        // SendMessage calls StartNextTime on components of this same GameObject.
        this.SendMessage("StartNextTime");
        isGain = false;
        Menu.instance.OnClaimDailyReward();
        UnLoadRewardPanel ();
    }

    void LoadRewardPanel ()
    {
        iTween.MoveTo (this.gameObject, iTween.Hash ("x", 0, "islocal", true, "time", 1, "delay", 0, "easetype", "bounce"));
    }

    void UnLoadRewardPanel ()
    {
        iTween.MoveTo (this.gameObject, iTween.Hash ("x", 1500, "islocal", true, "time", 1, "delay", 0, "easetype", "bounce"));
    }

    public void GainSomethingByTime()
	{
		// isLoadedPanel is never cleared in this class, so the panel is built and slid in at most
		// once per instance.
		if (isLoadedPanel) {
			return;
		}

		isLoadedPanel = true;
        isGain = true;
        SetDailyRewardPanel();
        LoadRewardPanel();
    }

    public void OnClaimReward()
    {
        int _currentDay = GetDay();
        // Uses today's entry: give adds the parsed volume to an int preference (50 plus 20 gives
        // 70); unlock stores true in a string preference, which SetDailyRewardPanel checks later.
        switch(rewardsDetails[_currentDay].rewardAction)
        {
            case DailyRewardVolume.TypeOfAction.give:
                //Give volume
                PlayerPrefs.SetInt(rewardsDetails[_currentDay].prefValue, (PlayerPrefs.GetInt(rewardsDetails[_currentDay].prefValue)) + int.Parse(rewardsDetails[_currentDay].volume));
                break;
            case DailyRewardVolume.TypeOfAction.unlock:
                //Unlock A character
                PlayerPrefs.SetString(rewardsDetails[_currentDay].prefValue, "true");
                break;
        }
        OnClaimed();
    }

    public static int GetDay()
    {
        // Defaults to day 1 when nothing is stored.
        return PlayerPrefs.GetInt("GameDay", 1);
    }

    public static void SetDay(int day)
    {
        // Day 31 wraps to 1, starting the cycle over.
        if (day > 30)
        {
            day = 1;
        }
        PlayerPrefs.SetInt("GameDay", day);
    }
}

/// <summary>
/// Serializable so entries can be edited in the Inspector; volume is text but is parsed as an int
/// when claimed or scaled.
/// </summary>
[System.Serializable]
public class DailyRewardVolume
{
    public string prefValue;
    public string volume;
    public int currentNType;
    public TypeOfAction rewardAction;

    public enum TypeOfAction
    {
        give,
        unlock
    }
}
