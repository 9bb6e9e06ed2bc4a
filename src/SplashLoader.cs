using UnityEngine;
using System.Collections;

public class SplashLoader : MonoBehaviour {

	// Use this for initialization
	public GUITexture bg;
	/// <summary>
	/// Stretches the background to full screen, then opens Menu after four seconds.
	/// </summary>
	void Start () 
	{
		bg.pixelInset = new Rect(0,0, Screen.width, Screen.height);
		StartCoroutine(LoadMenu());
	}
	
	IEnumerator LoadMenu()
	{
		yield return new  WaitForSeconds(4.0f);
		
		Application.LoadLevel("Menu");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
