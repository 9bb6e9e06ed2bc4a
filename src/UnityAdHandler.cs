using UnityEngine;

using UnityEngine.UI;

public class UnityAdHandler : MonoBehaviour 
{
	/// <summary>
	/// The show-ad button, assigned in the Unity inspector.
	/// </summary>
	public Button ShowAdBtn;
	
	// Use this for initialization
	void Start () {
		
	}
	
	private void OpenUnityAd()
	{
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
