using UnityEngine;

/// <summary>
/// Computes windForce along the object's forward axis from a base strength plus random turbulence
/// and pulses; it applies no force itself.
/// </summary>
[System.Serializable]
public class sfx_Object_Wind : MonoBehaviour
{
	public Vector3 windForce = new Vector3(0,0,0); // The direction the wind is moving. By default it moves forward on the axis.
	public float windStrength= -1; // The strength of the wind.
	public float windTurbulence=-1; // The amount of turbulence from side to side.
	public float windPulseMagnitude = 1.5f; // The amount the wind should pulse in waves.
	public float windPulseFrequency = 5; // The frequency of the wind pulses.
	
	float useTurbAmt; // Calculated turbulence amount.
	float turbTimer; // Cause the turbulence to be random every few seconds.
	float usePulseAmt; // Calculated amount of pulse.
	float pulseTimer; // Cause the wind to pulse randomly every few seconds.
	
	public sfx_Object_Wind ()
	{
		windForce = new Vector3(0,0,0);
		windStrength=-1;
		windTurbulence=-1;
		windPulseMagnitude = 1.5f;
		windPulseFrequency = 5;
		
		useTurbAmt =0;
		turbTimer =0;
		usePulseAmt =0;
		pulseTimer =0;
	}

	public virtual void Start (){
	}


	public virtual void Update (){

		// Initial wind strength
		var useWindForce = windStrength*.1f;
		
		// Apply Turbulence by cycling between two different numbers as we multiply the turbulence amount.
		turbTimer +=  Time.deltaTime;
		if (turbTimer > 2){
			turbTimer = 0;
			// New turbulence target every two seconds, scaled by 0.1.
			useTurbAmt = Random.Range (-windTurbulence, windTurbulence)*.1f;
		}
		// Add turbulence to the wind force
		useWindForce +=  Mathf.Lerp(0, useTurbAmt, Time.time*.5f);
		
		// Apply pulses by cycling between two different numbers as we multiply the pulse amount.
		pulseTimer +=  Time.deltaTime;
		// A new pulse target every windPulseFrequency seconds, so a larger value means slower
		// pulses.
		if (pulseTimer > windPulseFrequency){
			pulseTimer = 0;
			usePulseAmt = Random.Range (-windPulseMagnitude, windPulseMagnitude)*.1f;
		}
		// Add pulses to the wind force
		useWindForce +=  Mathf.Lerp (0, usePulseAmt, Time.time*.3f);
		
		// Finalize: Point the wind along the object's forward direction, scaled by the useWindForce value. Wind is non-Vertical.
		windForce = transform.forward*useWindForce;
		
		
	}

	public virtual void Main (){}
}
