/*
 * Shows an animated "LOADING" label and loads the "InGame" scene after two seconds. Awake first
 * places a menu background object at the main camera.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour
{
	public UnityEngine.UI.Text loadingText ;
	private string loading = "........";
	// Use this for initialization
	void Start () 
	{
		StartCoroutine(LoadLoadingText());	
		StartCoroutine(LoadLevel());
	}
	
	void Awake()
	{
		CheckSound();
	}
	
	void CheckSound()
	{
		
		// Reuses an existing MenuClipBg rather than making a second one from the "MenuBg"
		// resource.
		if(FindObjectOfType<MenuClipBg>())
		{
			GameObject menuBg = FindObjectOfType<MenuClipBg>().gameObject;
			menuBg.transform.position = Camera.main.transform.position;
		}
		else
		{
			
			GameObject menuBg = Instantiate(Resources.Load("MenuBg")) as GameObject;
			menuBg.transform.position = Camera.main.transform.position;
		}
	}
	
	
	IEnumerator LoadLevel()
	{
		yield return new WaitForSeconds(2f);
		Application.LoadLevel("InGame");
	}
	
	IEnumerator LoadLoadingText()
	{
		int val = 0 ;
		// The dots grow from none to seven, one every 0.05 seconds. A fresh coroutine then
		// restarts at none until the scene changes.
		while(val < loading.Length)
		{
			loadingText.text = "LOADING" + loading.Substring(0,val);
			yield return new WaitForSeconds(0.05f);
			val++ ;
		}
		StartCoroutine(LoadLoadingText());
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
