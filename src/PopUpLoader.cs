using UnityEngine;

public class PopUpLoader : MonoBehaviour
{
	public enum thePopUps
	{
		click
	}

	/// <summary>
	/// Spawns the pop-up's prefab from Resources at the main camera.
	/// </summary>
	public void LoadPopUp (thePopUps popUp)
	{
		string prefabName = string.Empty;
		switch (popUp) {
		case thePopUps.click:
			prefabName = "Click";
			break;
		}
		GameObject go = Instantiate (Resources.Load (prefabName)) as GameObject;
		go.transform.position = Camera.main.transform.position;
	}
}
