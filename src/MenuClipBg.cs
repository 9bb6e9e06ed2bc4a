using UnityEngine;

public class MenuClipBg : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	
		// Keeps this object through later scene loads instead of destroying it with its scene.
		DontDestroyOnLoad (gameObject);
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
