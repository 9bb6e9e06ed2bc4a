/*
 * Button handlers for a pop-up panel. Rating opens a market link, stores IsRated as 1 and closes
 * the panel after 0.55 s. Closing sets the animator Index to 1 and destroys the panel 0.45 s
 * later.
 */
using UnityEngine;

public class MessagePanel : MonoBehaviour
{

	public Animator anim;

	void Start ()
	{
	}

	void OnRate ()
	{
		Application.OpenURL ("market://details?id=elverio.coconutshooter3d");
		PlayerPrefs.SetInt ("IsRated", 1);
		Invoke ("ExitPanel", 0.55f);
	}

	void OnSignInFacebook ()
	{
		if (FindObjectOfType<JFacebook> ())
			FindObjectOfType<JFacebook> ().PostMsg ();
	}

	void OnNo ()
	{
		ExitPanel ();
	}

	public void ExitPanel ()
	{
		Debug.Log ("Exiting");
		anim.SetInteger ("Index", 1);
		Destroy (gameObject, 0.45f);
	}

	void OnSignIn ()
	{
		if (FindObjectOfType<JGameServices> ())
			FindObjectOfType<JGameServices> ().OnSignIn ();
	}

	void Update ()
	{
	}
}
