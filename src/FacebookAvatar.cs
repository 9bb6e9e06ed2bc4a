/*
 * Shows the given texture on this object's GUITexture when val is 1, and otherwise restores the
 * texture it held at Awake.
 */
using UnityEngine;

public class FacebookAvatar : MonoBehaviour {
	
	Texture2D defaultAvatar;

	void Awake()
	{
		defaultAvatar = gameObject.GetComponent<GUITexture>().texture as Texture2D;
	}

	public void SetAvatar (int val, Texture2D playerAvatar) {
		if(val==1)
		{
			gameObject.GetComponent<GUITexture>().texture=playerAvatar;
		}
		else
		{
			gameObject.GetComponent<GUITexture>().texture=defaultAvatar;
		}
	}
	
	void Start () {	
	}
	
	void Update () {
	
	}
}
