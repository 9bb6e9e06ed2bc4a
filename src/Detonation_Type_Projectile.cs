using UnityEngine;

/// <summary>
/// Carried by a target so projectiles can react to it. Object_Projectile sets hit and hitVector and
/// reads the custom settings; the impact is handled once on the next update.
/// </summary>
[System.Serializable]
public class Detonation_Type_Projectile : MonoBehaviour
{
	public bool hit; // Set by a projectile that hits this object.
	public Vector3 hitVector; // The direction of the projectile that hit.

	public Transform customHitEffect; // Effect used instead of the projectile's own.
	public AudioClip customSound; // Sound used instead of the projectile's own.
	public float customSoundRange; // Sound range used when above 0.
	public Transform customHitLabel; // Object whose material is used for the hit label.
	public float targetHardness = 1; // How well the surface bounces projectiles.
	public bool showHitLabels = true;
	public bool showHitEffects = true;

	public virtual void Update (){
		if (!hit) return;
		hit = false;

		// Detonate this object's own explosive, if any.
		Explosion_Object explosionObject = GetComponent<Explosion_Object>();
		if (explosionObject != null) explosionObject.detonate = true;

		// Push the target a little along the projectile's path.
		if (GetComponent<Rigidbody>() != null) GetComponent<Rigidbody>().AddForce(hitVector*10);

		SendMessage("ItHits", SendMessageOptions.DontRequireReceiver);
	}
}
