/*
 * Stores a sound on/off setting in PlayerPrefs and mirrors it on this object's Image sprite. Awake
 * defaults the setting to On once, then shows the stored state; SwitchSound toggles both.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;


public class SoundOnOff : MonoBehaviour
 {

	public Sprite onTexture;
	public Sprite OffTexture; 
	// Use this for initialization
	void Awake()
    {
        FirstTimeSoundOn();
        CheckSound();
	}


    void FirstTimeSoundOn()
    {
        // A missing key reads as 0, so the default is written only once.
        if(PlayerPrefs.GetInt("OneTimeSoundCheck")==0)
        {
            Debug.Log("SoundOn");
            PlayerPrefs.SetString("Sound", "On");
            PlayerPrefs.SetInt("OneTimeSoundCheck", 1); 
        }

        
    }
    void CheckSound()
    {
		// Any value other than On, including an empty or missing one, counts as off.
		if (PlayerPrefs.GetString ("Sound") != "On") {
			transform.GetComponent<Image> ().sprite = OffTexture;
		} else {
			transform.GetComponent<Image> ().sprite = onTexture;

		}
    }

    public void SwitchSound() {


		if (PlayerPrefs.GetString ("Sound") != "On") {
			transform.GetComponent<Image> ().sprite = onTexture;
			Debug.Log("On");
			PlayerPrefs.SetString("Sound","On");
				
	
		} else {
			transform.GetComponent<Image> ().sprite = OffTexture;
			PlayerPrefs.SetString("Sound","Off");
			Debug.Log("Off");


		}
        CheckSound(); 


    }

}

public class StaticHolder : MonoBehaviour
{
    public static string lastshoot = string.Empty; 

public static bool  isInHit;
public static int multiplier;
	
}
