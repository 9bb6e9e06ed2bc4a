using UnityEngine;

/// <summary>
/// Smoke puff that is pushed upward briefly, then slowed to rest while its trail fades out.
/// </summary>
[System.Serializable]
public class Object_SmokeTrail : MonoBehaviour
{

	public Color useColor;

	float smokeTime;   // Starts the smoke life.
	float angleTime; // Starts the angle timer.
	public float stopTime=.25f;  // Stop the smoke trail from expanding after X amount of time.
	public float fadeTime =1f;    // Fade the smoke object to a transparent state.

	public float trailTime=1;    // Time until the trail disappears.
	public float startForce = 8000; // Curves the trail.
	float forceTime; // Forces the trail to curve back up when it breaks from the smoke grenade.

	float forceFactor=1; // Used to decrease the force factor over time.
	
	public Object_SmokeTrail ()
	{
		useColor = new Color (0.9f, 0.9f, 0.9f, 1);
		smokeTime = 0;
		angleTime = 0;
		forceFactor = 1;
	}
	
	public virtual void Start (){
	}
	
	
	public virtual void Update (){
		// Set the Color and keep it at the correct value at all times.
		GetComponent<Renderer>().material.SetColor ("_Color", useColor);
		
		// So it can't hit anything when forced down.
		if (GetComponent<Collider>() && smokeTime > 1){
			// After a second the collider becomes a trigger so the downward force can't make it
			// collide.
			GetComponent<Collider>().isTrigger = true;
		}
		
		// Start forcefully applying the stopTime.
		smokeTime +=  Time.deltaTime;
		// After stopTime, velocity eases to zero and the body sleeps once twice stopTime has
		// passed.
		if (smokeTime > stopTime){
			GetComponent<Rigidbody>().velocity = Vector3.Lerp(GetComponent<Rigidbody>().velocity, new Vector3(0,0,0), Time.deltaTime*10);
			if (smokeTime > (stopTime*2)){
				GetComponent<Rigidbody>().Sleep ();
			}
		}
		
		// Force the trail to go up.
		else{
			angleTime +=  Time.deltaTime;
			// The range bounds are reversed, so the interval falls between .01 and .05 seconds.
			if (angleTime > Random.Range(.05f,.01f)){
				angleTime = 0;
				if (GetComponent<Rigidbody>()!=null){
					GetComponent<Rigidbody>().velocity = new Vector3(0,0,0); // Reset velocity for more accurate bounces.
	
					GetComponent<Rigidbody>().AddRelativeForce(Vector3.up*(startForce*forceFactor));
					// Gravity force grows with the square of elapsed time, e.g. 0.2 s gives
					// 0.2*600*0.2 = 24 times gravity.
					GetComponent<Rigidbody>().AddForce(Physics.gravity*smokeTime*600*smokeTime);
				}
			}
		}
		
		// Evaporate the trail over time.
		trailTime -=  Time.deltaTime*(1/fadeTime);
		GetComponent<Renderer>().material.SetFloat("_LifeTime", trailTime);
	}

	public virtual void Main (){}
}
