using UnityEngine;


/// <summary>
/// Projectile driven by a forward raycast each scan; on a hit it either bounces with reduced energy
/// or snaps to the hit point, detonates once and is destroyed about half a second later.
/// </summary>
[System.Serializable]
public class Object_Projectile : MonoBehaviour
{
	
	bool showHitLabels = true;
	bool showHitEffects = true;
	
	public AmmunitionType usingAmmunitionType;
	
	public TracerType usingTracerType;
	
	Explosion_Controller explosionControl;

	public bool simulateBulletDrop = true;
	public int projectilesPerShot=1;      // Amount of projectiles to fired from each bullet hole. Useful for shotguns.
	public Vector2 directionalVariance = new Vector2 (0f,0f);       // The amount of variance that a projectile can spawn with on each axis.

	public float recoilAmount = .75f;        // The amount of recoil created by the bullet.
		
	public float velocity = 720;  // Initial velocity of the bullet.
	public float velocityLoss=0; // The amount of velocity that is lost per second.

	public float projectileBouncePercentage = .25f;
	float detectRange = 500; // The distance required to check for collision detection.
	float detectSensitivity = 40; // The amount of times per second for the bullet to check for collision detection.
	float initialEnergy; // The initial energy for the bullet.
	
	bool isATracer = true;      // Determines whether this bullet is visible to the player or not.
	float tracerStartTime;       // The amount of time it takes for the tracer to become visible.
	float tracermaxSize = 4;         // The max visible size of the tracer.
	public bool enableTracerLight = true;        // Determines whether or not to enable the light associated with the tracer.
	
	float currentEnergy;        // The bullet's current energy.

	public int maxDetonations = 2;       // The maximum number of detonations before destroying this object.
	bool isABouncer;       // When colliding with something, determines whether or not to bounce a certain angle.
	float projectLife; // The life of the bullet. This is useful for animating the bullet.
	TrailRenderer trailComponent;   // Stores the TrailRenderer component.
	Vector3 startPosition; // Stores the initial spawn position of the object.
	float actualVelocity;  // Stores the rough estimated velocity of the object. This is useful for applying sound. Since Transforms can't return velocity.

	float delayTime;       // The amount of time that passed since the last check.

	public LayerMask detectLayers = -1;         // Determines what layers to detect for collisions.

	bool detonate;     // Determines whether it's time to create a new detonation. Used as a way to trigger SendMessage.

	// Connections to the required objects
	GameObject explosionModule;
	Explosion_Object explosionObject;
	GameObject camobj;
	DemoPlayerController camControl;
	Object_Gun gunComponent;
	Transform gunObject;

	int numDetonations; // The amount of detonations this bullet has made.
	   
	public Object_Projectile ()
	{

		
	}

	/// <summary>
	/// Caches the explosion module, main camera controller and current gun, so "EXPLOSION_Module",
	/// a main camera with DemoPlayerController and a gun with Object_Gun must exist before any
	/// projectile starts.
	/// </summary>
	public virtual void  Start (){
		// Turn off collisions between bullets. (Prevents explosions from causing bullets to detonate each other).
		Physics.IgnoreLayerCollision (2, 2, true);
		
		// The desired explosion object for the bullet to communicate with.
		explosionObject = GetComponent<Explosion_Object>();

		// Get the explosion module
		explosionModule=GameObject.Find("EXPLOSION_Module");
		explosionControl =explosionModule.GetComponent<Explosion_Controller>();		

		// Select the player's active camera -(Since we're using a demo game with multiple cameras. In your own game change this part.)
		camobj = Camera.main.gameObject;
		camControl =(DemoPlayerController)camobj.GetComponent("DemoPlayerController");
		// Select the gun that the player is currently using.
		gunObject = camControl.currentGunObject.transform;
		gunComponent = gunObject.gameObject.GetComponent<Object_Gun>();			
		
		Vector3 ammoTotals=new Vector3();
		// Only the x component of the ammo table is used, and only for non-custom ammunition;
		// custom keeps the inspector velocity.
		if (usingAmmunitionType!=AmmunitionType.custom){
			ammoTotals=SetAmmoTypes();
			velocity=ammoTotals.x;
		}    
		

		
		// Launch force grows linearly with velocity plus a fixed base, e.g. velocity 720 gives
		// 720*100+10000 = 82000.
		initialEnergy=velocity*100+10000;
		currentEnergy = initialEnergy;
		
		// Used for aiming the gun in the center.
		camobj = Camera.main.gameObject;		
		// When the gun is not targeting, inRay stays the bullet's own forward ray, so the aim
		// below keeps the direction it was fired in.
		Ray inRay=new Ray(transform.position, transform.forward);
		if (gunComponent.isTargeting && !gunComponent.isUsingSight){        // Aim the gun at the center of the camera.
			inRay=camobj.GetComponent<Camera>().ScreenPointToRay (new Vector3 (Screen.width*.5f,Screen.height*.5f,1));
		}
		// Aim the gun at the sight.
		else if (gunComponent.isTargeting && gunComponent.isUsingSight){
			inRay = new Ray (transform.position, transform.forward);
		}
		
		// The point in space that the bullet should travel towards. This is calculated before the bullet spawns so it will follow the tip of the gun barrel.
		if (gunComponent!=null){
			// A far point along the ray makes the bullet converge on the aim point rather than fly
			// parallel to it.
			Vector3 hitPoint=inRay.GetPoint(5000);			
			transform.LookAt(hitPoint);
			Vector3 aimAngles=transform.localEulerAngles;
			// Spread scales with gunAccuracy-1, so an accuracy of 1 gives no spread; e.g. accuracy
			// 11 gives up to 10*.15 = 1.5 degrees either way.
			aimAngles.x=aimAngles.x + Random.Range (gunComponent.gunAccuracy-1, -(gunComponent.gunAccuracy-1))*.15f;
			transform.localEulerAngles=aimAngles;
			// Angles are reread after each assignment because Unity may renormalize Euler angles,
			// so each axis starts from the stored value.
			aimAngles=transform.localEulerAngles;
			aimAngles.y=aimAngles.y + Random.Range (gunComponent.gunAccuracy-1, -(gunComponent.gunAccuracy-1))*.15f;
			transform.localEulerAngles=aimAngles;
		}
		
		// Cache the starting position. This is used to estimate the actual velocity.
		startPosition = transform.position;
		
		// Add some variance to the bullet's rotation.
		Vector3 varianceAngles=transform.localEulerAngles;
		// Variance is applied after startPosition is cached and after aiming, on top of the
		// accuracy spread.
		varianceAngles.x=varianceAngles.x + Random.Range (-directionalVariance.x, directionalVariance.x);
		transform.localEulerAngles=varianceAngles;
		varianceAngles=transform.localEulerAngles;
		varianceAngles.y=varianceAngles.y + Random.Range (-directionalVariance.y, directionalVariance.y);
		transform.localEulerAngles=varianceAngles;
		
		
		// Cache the Trail gameObject.
		trailComponent = gameObject.GetComponent<TrailRenderer>();
		
		// Check to see if the projectile is a tracer.
		isATracer = true;
		if (usingTracerType==TracerType.none) isATracer=false;
		
		// Each tracer type sets its own delay and width; dim tracers also force the light off for
		// this bullet.
		if(isATracer){
			if(usingTracerType==TracerType.bright_tracer){
				tracerStartTime = 0;
				tracermaxSize = 4F;
			}
			if(usingTracerType==TracerType.subdued_tracer){
				tracerStartTime = 0.1F;
				tracermaxSize = 4.5F;
			}
			if(usingTracerType==TracerType.dim_tracer){
				tracerStartTime = 0.1F;
				tracermaxSize = 2.5F;
				if(enableTracerLight) enableTracerLight = false;			
			}
		}		
	}

	
	public virtual void  Update (){		
		// Make sure the bullet bounce factor doesn't exceed 1.
		projectileBouncePercentage=Mathf.Clamp(projectileBouncePercentage, 0, 1);
		
		// Simulate bullet drop.
		if (GetComponent<Rigidbody>()!=null)
			if (simulateBulletDrop) GetComponent<Rigidbody>().useGravity=true;
			else GetComponent<Rigidbody>().useGravity=false;
	
		// Controls the life of the bullet.
		projectLife +=  Time.deltaTime;
		// A fresh random limit each frame makes lifetime land somewhere between 3.8 and 4.2
		// seconds.
		if (projectLife > Random.Range(3.8f, 4.2f)){
			destroyObject =  true;
		}
		
		// Estimates the bullet velocity.
		if (projectLife > 0.1f && actualVelocity == 0){
			actualVelocity = Vector3.Distance(startPosition, transform.position)/projectLife;
		}
		
		
		// Controls the fade in amount of the tracer.
		if (isATracer && projectLife < tracerStartTime && trailComponent != null){
			// Width is held at zero until tracerStartTime, then the lerp below grows it from zero.
			trailComponent.startWidth=0;
			trailComponent.endWidth=0;
			GetComponent<Light>().enabled = false;
		}
	
	
		// If lighting is enabled on the system, allow user to control tracer light.
		if (explosionControl.allowLights && projectLife >= tracerStartTime) GetComponent<Light>().enabled=enableTracerLight;
		// Active lighting globally (useful if all effects are disabled but we still want the user to see particles on the floor).
		if (!explosionControl.allowLights) GetComponent<Light>().enabled=false;
	
	
		// Controls the visible amount of the tracer trail.
		if (isATracer && projectLife > tracerStartTime && trailComponent != null){
			// Eases toward tracermaxSize at 1.5 per second, with the end kept at three quarters of
			// the start width.
			trailComponent.startWidth = Mathf.Lerp(trailComponent.startWidth, tracermaxSize, Time.deltaTime*1.5F);
			trailComponent.endWidth = trailComponent.startWidth*.75F;
		}
		
		// Turns off the tracer if the bullet is not a tracer bullet.
		if (!isATracer){
			if (trailComponent != null) trailComponent.enabled=false;
			GetComponent<Light>().enabled = false;
		}
		
		// Makes sure the user does not set a negative detect range.
		detectRange = Mathf.Clamp (detectRange, 0,100);
		
		
		// Runs before the scan, so a detonation flagged by a hit this frame fires on the next
		// frame.
		DetonateStart (); // Detonates an explosion if necessary.
		
		delayTime +=  Time.deltaTime; // Records how much time has passed since the last scan.
		/*
			The raycast that detects collisions.
		*/
		bool hasDetected = false;
		// Scan interval; with the default 40 per second the ray is cast at most every 0.025
		// seconds.
		float rate = 1/detectSensitivity; // The number of times per second to run the collision detection function.
		if (delayTime >= rate){
			delayTime = 0; // Reset the time since last scan.
			
			// Detection Ray
			RaycastHit hit;    
			if (Physics.Raycast (transform.position, transform.forward, out hit, detectRange, detectLayers)) {
				hasDetected=true;
				// Hits on the bullet's own collider and on layers outside detectLayers are
				// ignored.
				if (hit.transform.gameObject==gameObject) hasDetected=false;
				if (hit.distance>detectRange) hasDetected=false; // Make sure the user hasn't entered a custom value beyond the max range.
				// Check for detectable layers.
				var detectedLayer = false;
				// Converts the hit layer index to a bit to test against the mask.
				var projLayerMask = 1 << hit.transform.gameObject.layer;
				if ((detectLayers.value & projLayerMask) > 0)
					 detectedLayer = true;
				if (!detectedLayer) hasDetected=false;
				
				
				if (hasDetected){
					showHitLabels = true;
					showHitEffects = true;
					
					// Check to see what type of Detonation_Type module the target has and activate it if possible.
					Detonation_Type_Projectile detectProj = hit.transform.gameObject.GetComponent<Detonation_Type_Projectile>();					
					if (detectProj==null){
						// If the hit object lacks the module, the last child that has one is used.
						foreach (Transform childProj in hit.transform){
							if (childProj.gameObject.GetComponent<Detonation_Type_Projectile>()!=null){
								detectProj=childProj.gameObject.GetComponent<Detonation_Type_Projectile>();
							}
						}
					}							
					// Reset per hit so values from a previous target don't carry over when no
					// module is found.
					targetHardness = 1; // The target's hardness. This affects how well the surface bounces projectiles.
					if (detectProj!=null){
						detectProj.hit = true; // Activate the projectile impact.
						detectProj.hitVector=transform.forward; // Add a bit of force to the impact.

						if (detectProj.customHitEffect!=null) explosionObject.customExplosionType=detectProj.customHitEffect; // Apply the custom hit effect.
						if (detectProj.customSound!=null)explosionObject.customSound=detectProj.customSound; // Apply the sound to play.
						if (detectProj.customSoundRange>0)explosionObject.customSoundRange=detectProj.customSoundRange; // Apply the sound max range.
						if (detectProj.customHitLabel!=null) customHit=detectProj.customHitLabel; // Apply the hit object.
						targetHardness = detectProj.targetHardness;
						showHitLabels=detectProj.showHitLabels;
						showHitEffects=detectProj.showHitEffects;
					}
					
					// Snap to the impact point and freeze the body so the label and explosion
					// appear at the surface.
					transform.position=hit.point;
					hitPosition=hit.point;
					hitRotation=hit.normal;
					hitParent=hit.transform;
					GetComponent<Rigidbody>().isKinematic=true;
					numDetonations ++; // Increase the amount of bullet detonations.
					
					
					isABouncer = false;
					
					// Bounce chance is bounce percentage times hardness; e.g. .25 * 1 bounces
					// about one hit in four.
					if (Random.Range(0f,1f) > 1 - projectileBouncePercentage*targetHardness){
						isABouncer = true;
					}

					if (isABouncer){
						CalculateBounce();
						// Bouncing only ends the bullet after maxDetonations hits; a non-bounce
						// hit always ends it.
						if (numDetonations >= maxDetonations) destroyObject = true;
					}
					else{
						detonate = true;
						destroyObject =  true;
					}
				}
			}
			else{
				// Force is applied only on the first scan with a clear ray, after aim and variance
				// are final, and only once.
				if (!hasBeenFired){
					hasBeenFired = true;
					// Add a force using a rigidbody. This is done here because the bullet may deviate.
					GetComponent<Rigidbody>().AddForce(transform.forward*initialEnergy); // Add a bit of force to the bullet.
				}
			}
		}
		

		/*
			Destroys the bullet object.
		*/		
		// Destroy the bullet object - it no longer has any energy and should be destroyed to save CPU.	
		if (destroyObject){
			GetComponent<Light>().enabled = false;
			destroyTime += Time.deltaTime;
			// The half second delay lets a pending detonation and its effects start before the
			// object goes.
			if (destroyTime > 0.5f){
				destroyTime =0;
				Destroy(gameObject);
			}
		}		
	}

	/*
		Performs all steps for creating a detonation. (Uses a non built-in function to handle instantiation).
	*/		
	bool hasCustomDetonation; // There's no need to explode a bullet if it was destroyed because it hit a surface. This does that.
	bool destroyObject; // Allows the object to be destroyed on demand.
	float destroyTime =  0.0f; // In case you want to wait for the object to disappear.
	
	bool hasBeenFired; // Used to prevent the objects in script from being accessed when a bullet is fired. In order to control the accuracy of bullets.
	bool hasDetonated; // Used to limit the amount of times that a bullet can detonate before being deleted. By default it can only explode once during its life (no bounce).
	
	float hitDensity=1.0f; // The hit density amount simulates how porous a bullet is. (In the case of multiple detonations).
	
	Vector3 hitPosition = new Vector3(0,0,0); // A temporary holder for hit positions.
	Vector3 hitRotation = new Vector3(1,0,0); // A temporary holder for hit rotations.
	Transform hitParent; // A temporary holder for hit objects.

	Transform customHit;	// Custom hit object.
	
	float targetHardness = 1.0f; // Used to affect how much the object bounces away when hitting it.

	public virtual void  DetonateStart (){
		// Create an explosion if a bullet hits a surface.
		if (detonate && !hasDetonated){			
			explosionObject.detonate=true;// Start the detonation.
			// Once the detonation count reaches maxDetonations, no further detonation can fire.
			if (numDetonations >= maxDetonations) hasDetonated = true;
			detonate =  false; // Stop detonating.
			if (showHitLabels){
				// Labels use the custom hit object's material when set, otherwise null.
				Material mtrl=null; // Material value used for custom hit labels.
				// Custom hit effect
				if (customHit != null)
					mtrl = customHit.GetComponent<Renderer>().sharedMaterial;
					
				explosionControl.AddLabel(hitPosition, hitRotation, hitParent, mtrl);
			}
		}
	}

	/// <summary>
	/// Zeroes velocity, then relaunches along a randomly tilted forward with a small fraction of
	/// the stored energy.
	/// </summary>
	public virtual void  CalculateBounce (){
		GetComponent<Rigidbody>().isKinematic=false;	
		GetComponent<Rigidbody>().velocity = new Vector3(0, 0 ,0); // Reset velocity for more accurate bounces.

		// Keeps 0.1% to 0.2% of energy per bounce, e.g. 82000 becomes about 82 to 164, and the
		// loss compounds.
		currentEnergy =  currentEnergy * Random.Range(.001f, .002f); // The Z axis is the direction of the bullet. This command losely simulates bullet friction with a surface.
		

		// Apply a bunch of random variances to each axis to better simulate a realistic bounce.-(targetHardness is used to vary the bounce angles)
		Vector3 bounceAngles = transform.eulerAngles;
		// Harder targets scatter bounces more widely, up to 15 degrees per axis at hardness 1.
		bounceAngles.x =  bounceAngles.x + Random.Range(-15f, 15f) * (targetHardness);
		transform.eulerAngles = bounceAngles;
		bounceAngles = transform.eulerAngles;
		bounceAngles.y  =  bounceAngles.y + Random.Range(-15f, 15f) * (targetHardness);
		transform.eulerAngles = bounceAngles;
		bounceAngles = transform.eulerAngles;
		bounceAngles.z  =  bounceAngles.z + Random.Range(-15f, 15f) * (targetHardness); 
		transform.eulerAngles = bounceAngles;

		// Apply the new energy force to the bullet to simulate bouncing.
		GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward*currentEnergy);	
	}

	/// <summary>
	/// Physics contact path; the same detonation and bounce steps as a raycast hit, gated by
	/// hitDensity.
	/// </summary>
	public virtual void  OnCollisionEnter (){
		// Add Bullet holes.
	if (Random.Range(0f,1f) <= hitDensity){
		if (isABouncer){
			detonate = true;
			DetonateStart ();
			CalculateBounce ();
		}

		else{
			GetComponent<Rigidbody>().isKinematic=true;
			detonate = true;
			DetonateStart ();
		}
	}
	}

	/// <summary>
	/// x holds the muzzle velocity per cartridge; y and z are always 0. Unlisted types return zero
	/// velocity.
	/// </summary>
	public virtual Vector3 SetAmmoTypes (){  // Amount, caliber, incendiary (weightAmount==penetration, calber==velocity)
		Vector3 usingAmmoValues = new Vector3();
		if (usingAmmunitionType==AmmunitionType._22lr) usingAmmoValues = new Vector3(819, 0, 0);
		if (usingAmmunitionType==AmmunitionType._38special) usingAmmoValues = new Vector3(300, 0, 0);
		if (usingAmmunitionType==AmmunitionType._45acp) usingAmmoValues = new Vector3(457, 0, 0);
		if (usingAmmunitionType==AmmunitionType._9x19) usingAmmoValues = new Vector3(396, 0, 0);
		if (usingAmmunitionType==AmmunitionType._357magnum) usingAmmoValues = new Vector3(411, 0, 0);
		if (usingAmmunitionType==AmmunitionType._762x39) usingAmmoValues = new Vector3(720, 0, 0);
		if (usingAmmunitionType==AmmunitionType._223remington) usingAmmoValues = new Vector3(1082, 0, 0);
		if (usingAmmunitionType==AmmunitionType._545x39) usingAmmoValues = new Vector3(899, 0, 0);
		if (usingAmmunitionType==AmmunitionType._556x45) usingAmmoValues = new Vector3(914, 0, 0);
		if (usingAmmunitionType==AmmunitionType._762x51) usingAmmoValues = new Vector3(850, 0, 0);
		return usingAmmoValues;
	}
	
	public virtual void Main (){}
}
