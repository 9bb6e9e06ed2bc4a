using UnityEngine;
using UnityEngine.Advertisements;


public class EventMessenger : MonoBehaviour {

	public GameObject menuObj;

	// Use this for initialization
	void Start () {
		
	}

	public void SayToEnableGunCam() {

		// SendMessage here requires a receiver, so menuObj must have an EnableGunCam method or
		// Unity logs an error.
		menuObj.SendMessage ("EnableGunCam");
		// A narrower field of view than the 60 restored on disable gives the zoomed aiming look.
		GetComponent<Camera> ().fieldOfView = 30;
	}

	public void SayToDisableGunCam() {
		menuObj.SendMessage ("DisableGunCam");
		GetComponent<Camera> ().fieldOfView = 60;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
