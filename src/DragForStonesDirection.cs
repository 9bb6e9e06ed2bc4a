/*
 * Each frame, keeps this object under the mouse on its own horizontal plane, at its current depth
 * from the camera and at a fixed height. On mouse release, it throws a stone, but only after the
 * manager's swipeTime has passed and while stoning is not stopped.
 */
using UnityEngine;

public class DragForStonesDirection : MonoBehaviour
{
	Mode3Mananger Manager;
	StoneController _stoneController;
	void Start ()
	{
		_stoneController = FindObjectOfType<StoneController> ();
		Manager = FindObjectOfType<Mode3Mananger> ();
	}

	void Update ()
	{
		float distance_to_screen = Camera.main.WorldToScreenPoint (gameObject.transform.position).z;
		Vector3 pos_move = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, distance_to_screen));
		transform.position = new Vector3 (pos_move.x, transform.position.y, pos_move.z);

		if (Input.GetMouseButtonUp (0) && Manager && Time.time > Manager.swipeTime && !Manager.stopStoning) {
			_stoneController.CreateAndApForce (_stoneController.forcetoApply);

		}
	}
}
