using UnityEngine;

/// <summary>
/// Bullet hole or blast label placed by Explosion_Controller.AddLabel.
/// </summary>
[System.Serializable]
public class Object_Label : MonoBehaviour
{
	public Transform labelParent; // The object the label was placed on.
}
