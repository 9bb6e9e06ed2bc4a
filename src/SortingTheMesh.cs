using UnityEngine;
using UnityEngine.Advertisements;


public class SortingTheMesh : MonoBehaviour {

	public int sortNo;

	// Use this for initialization
	void Start () {
		// Set once at start; changing sortNo later has no effect until the component starts again.
		GetComponent<Renderer> ().sortingOrder = sortNo;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
