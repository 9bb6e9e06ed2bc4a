/*
 * Saves the world positions of the points at Start, then spawns one bottle per point in a
 * coroutine and replaces some with the bomb prefab based on the manager's howManyBom. With bombs,
 * each placement plays a sound and waits 0.32 s; without bombs, all bottles spawn in one frame.
 */
using UnityEngine;
using System.Collections;

public class Mode3LevelHandler : MonoBehaviour
{
	public GameObject[] points;
	Vector3[] pointsPos;
	Mode3Mananger manager;

	void Start ()
	{
		manager = FindObjectOfType<Mode3Mananger> ();
		SetPointsPos ();
	}

	void SetPointsPos ()
	{
		pointsPos = new Vector3[points.Length];
		for (int i = 0; i < points.Length; i++) {
			pointsPos [i] = points [i].transform.position;
		}
	}

	public void CreateBottles (GameObject obj, GameObject bombObj)
	{
		StartCoroutine (CreateNew (obj, bombObj));
	}

	IEnumerator CreateNew (GameObject obj, GameObject bombObj)
	{
		// An index left at -1 matches no point, so unused bomb slots place nothing.
		int firstBom = -1;
		int secondBom = -1;
		int thirdBom = -1;
		if (manager.howManyBom > 0) {

			switch (manager.howManyBom) {
			case 1:
				firstBom = Random.Range (0, points.Length);
				break;
			case 2:
				// The second bomb is drawn from indices above the first, so the two never share a
				// point.
				firstBom = Random.Range (0, 3);
				secondBom = Random.Range (firstBom + 1, points.Length);
				break;
			case 3:
				// Integer ranges exclude their upper bound. At Level 10 or below, bombs land on
				// index 0 or 1, on index 3, and on an index above 3. Above 10, they land on an
				// index from 0 to 2, on index 4, and on an index above 4.
				firstBom = Random.Range (0, 2);
				secondBom = Random.Range (3, 4);
				thirdBom = Random.Range (secondBom + 1, points.Length);

				if (PlayerPrefs.GetInt ("Level") > 10) {
					firstBom = Random.Range (0, 3);
					secondBom = Random.Range (4, 5);
					thirdBom = Random.Range (secondBom + 1, points.Length);
				}
				break;
			default:
				break;
			}
		}

		for (int i = 0; i < points.Length; i++) {
			if (manager.howManyBom > 0) {
				if (i == firstBom || i == secondBom || i == thirdBom) {
					GameObject gb = Instantiate (bombObj) as GameObject;
					gb.transform.position = pointsPos [i];
				} else {
					GameObject g = Instantiate (obj) as GameObject;
					g.transform.position = pointsPos [i];
				}
				AudioSource.PlayClipAtPoint (Resources.Load ("bottlePlace") as AudioClip, GameObject.FindWithTag ("MainCamera").transform.position);
				yield return new WaitForSeconds (0.32f);
			} else {
				AudioSource.PlayClipAtPoint (Resources.Load ("bottlePlace") as AudioClip, GameObject.FindWithTag ("MainCamera").transform.position);
				GameObject g = Instantiate (obj) as GameObject;
				g.transform.position = pointsPos [i];
			}
		}
	}

	void Update ()
	{
	}
}
