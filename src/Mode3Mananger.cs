using UnityEngine;
using System.Collections;

/// <summary>
/// Manager of the stone-throwing scene. Has the level handler place the level and fails the level
/// when a bomb is hit.
/// </summary>
public class Mode3Mananger : MonoBehaviour
{
	public float swipeTime;
	public bool stopStoning;
	public int howManyBom;
	public GameObject bottle;
	public GameObject bomb;
	// Kept inactive until the level fails.
	public GameObject levelFail;

	IEnumerator Start ()
	{
		// Waits a frame so the level handler has cached its points in its own Start.
		yield return null;
		FindObjectOfType<Mode3LevelHandler> ().CreateBottles (bottle, bomb);
	}

	public void LevelFailByTime ()
	{
		stopStoning = true;
		levelFail.SetActive (true);
	}
}
