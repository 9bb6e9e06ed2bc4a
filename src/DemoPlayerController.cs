using UnityEngine;

/// <summary>
/// The player on the main camera: holds the current gun, turns the camera toward a left-clicked
/// point (the shot fired on that click aims at the camera's centre) and applies the camera
/// shake's movement to the camera as an offset.
/// </summary>
[System.Serializable]
public class DemoPlayerController : MonoBehaviour
{
	public GameObject currentGunObject; // The gun the player is using.

	sfx_Camera_Shake cameraShake;
	Vector3 restPosition; // The camera's position without shake.

	public virtual void Start (){
		cameraShake = GetComponent<sfx_Camera_Shake>();
		restPosition = transform.localPosition;
	}

	public virtual void Update (){
		if (Input.GetMouseButtonDown(0)) transform.rotation = Quaternion.LookRotation(GetComponent<Camera>().ScreenPointToRay(Input.mousePosition).direction, Vector3.up);
		if (cameraShake != null) transform.localPosition = restPosition + cameraShake.movement;
	}
}
