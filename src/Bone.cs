/*
 * Stores one GameObject reference, parentObj, for other scripts to read.
 */
using UnityEngine;

public class Bone : MonoBehaviour {

	public GameObject parentObj;
}
