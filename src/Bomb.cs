/*
 * Breaks a bottle once: it spawns the SmallExplosion effect above the bottle, plays two sounds at
 * the camera, adds 1000 to the stored Score and 1 to bottleShooted, then hides the mesh and throws
 * its pieces. A stone entering the trigger breaks the bottle and reports a failed level to the
 * mode manager.
 */
using UnityEngine;

public class Bomb : MonoBehaviour
{
	GameObject bombObj;
	bool isSplit;

	void Start ()
	{
	}

	public void SplitTheBottle ()
	{
		// isSplit makes repeat calls do nothing, so the score and the count rise only once per
		// bottle.
		if (!isSplit) {
			
			bombObj = Instantiate (Resources.Load ("SmallExplosion")) as GameObject;
			Destroy (bombObj, 2f);
			bombObj.transform.position = transform.position + new Vector3 (0, 2.25f, 0);
			AudioSource.PlayClipAtPoint (Resources.Load ("explosion") as AudioClip, GameObject.FindWithTag ("MainCamera").transform.position);
			PlayerPrefs.SetInt ("Score", PlayerPrefs.GetInt ("Score") + 1000);
			AudioSource.PlayClipAtPoint (Resources.Load ("BottleBreak") as AudioClip, GameObject.FindWithTag ("MainCamera").transform.position);
			PlayerPrefs.SetInt ("bottleShooted", PlayerPrefs.GetInt ("bottleShooted") + 1);
			transform.parent = null;
			transform.GetComponent<MeshRenderer> ().enabled = false;
			isSplit = true;
			// Tries children named Split1 to Split59 and skips missing names. Each piece found
			// gets a 0.1 rigidbody and a random push of -50 to 49 sideways and 0 to 299 upward.
			for (int i = 1; i < 60; i++) {
				if (transform.FindChild ("Split" + i)) {
					GameObject g = transform.FindChild ("Split" + i).gameObject;
					g.AddComponent<Rigidbody> ();
					g.GetComponent<Rigidbody> ().mass = 0.1f;
					g.GetComponent<Rigidbody> ().AddForce (Random.Range (-50, 50), Random.Range (0, 300), 0);
					Destroy (g, 2f);
				}
			}
			Destroy (gameObject, 1.5f);
		}
	}

	void OnTriggerEnter (Collider col)
	{
		if (col.transform.tag == "Stone") {
			SplitTheBottle ();
			FindObjectOfType<Mode3Mananger> ().LevelFailByTime ();
		}
	}

	void Update ()
	{
	}
}
