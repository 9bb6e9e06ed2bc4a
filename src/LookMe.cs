using UnityEngine;

public class LookMe : MonoBehaviour {
	
		public GameObject lookAtObj;
    
    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Turns the forward axis toward the target every frame. lookAtObj must be assigned.
		transform.LookAt(lookAtObj.transform);
	}
}
