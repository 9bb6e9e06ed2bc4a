/*
 * Shows one calendar cell: it sets the day and amount labels and turns on the icon at index
 * currentNType, which must be inside imageType.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardSP : MonoBehaviour
{
    public Text dayTxt;
    public Text volumeTxt;
    public RawImage[] imageType;
    public Animator anim;
    public GameObject claimedObj;
    public GameObject unClaimedObj;

    public void SetReward (int day, string volume, int currentNType)
    {
        dayTxt.text = "DAY " + day;
        imageType [currentNType].gameObject.SetActive (true);
        volumeTxt.text = "" + volume;
    }
}
