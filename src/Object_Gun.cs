using UnityEngine;

/// <summary>
/// The gun. A left click fires its projectile prefab from the gun's position and rotation, as many
/// copies as the projectile's projectilesPerShot, and ejects one cartridge to the gun's side.
/// </summary>
[System.Serializable]
public class Object_Gun : MonoBehaviour
{
	public Transform projectileObject; // The projectile prefab to fire.
	public bool isTargeting = true; // Aims at the centre of the camera.
	public bool isUsingSight; // Aims along the sight instead.
	public float gunAccuracy = 1; // 1 is perfectly accurate; higher values spread the shots.

	public virtual void Update (){
		if (Input.GetMouseButtonDown(0)) Fire();
	}

	public virtual void Fire (){
		Object_Projectile projectile = projectileObject.GetComponent<Object_Projectile>();
		for (int i = 0; i < projectile.projectilesPerShot; i++){
			Instantiate(projectileObject, transform.position, transform.rotation);
		}
		GameObject.Find("EXPLOSION_Module").GetComponent<Explosion_Controller>().AddCartridge(transform.position, transform.right);
	}
}
