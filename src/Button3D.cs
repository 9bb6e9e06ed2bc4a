using UnityEngine;
using UnityEngine.Advertisements;

public class Button3D : MonoBehaviour {

	public GameObject messageTo;
	public string msg;

	// Use this for initialization
	void Start () {
		
	}

	void OnMouseDown(){
		// DontRequireReceiver means a misspelled or missing method in msg fails silently instead
		// of logging an error.
		messageTo.SendMessage(msg,SendMessageOptions.DontRequireReceiver);
	}

	
	// Update is called once per frame
	void Update () {
		
	}
	
}
