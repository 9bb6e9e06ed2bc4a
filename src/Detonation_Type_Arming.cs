using UnityEngine;

/// <summary>
/// Arming module. An Explosion_Object that requires arming explodes only while this is armed.
/// </summary>
[System.Serializable]
public class Detonation_Type_Arming : MonoBehaviour
{
	public bool isArmed;
}
