using UnityEngine;

public class StoneController : MonoBehaviour
{
	public GameObject stone;
	public float forcetoApply = 1000;

	/// <summary>
	/// Throws a new stone from here along this object's forward axis.
	/// </summary>
	public void CreateAndApForce (float force)
	{
		GameObject g = Instantiate (stone, transform.position, transform.rotation);
		g.GetComponent<Rigidbody> ().AddForce (transform.forward * force);
	}
}
