using UnityEngine;

/// <summary>
/// Produces an offset in movement from a decaying side to side shake and a slow alternating
/// breathe; other code must apply it to the camera.
/// </summary>
[System.Serializable]
public class sfx_Camera_Shake : MonoBehaviour
{
 

	/*
		Camera Breathing
	*/

	public float cameraBreathe; // Amount of breathe movement.
	public float breatheTime =1f; // Frequency of breathe.
	
	
	/*
		General camera shaking
	*/
	public float cameraShake; // Amount of general shaking.
	public float shakeTime=1f; // Frequency of shakeFactor.

   	public float groundPosition;
	float shakeFactorY; //Y-Axis (elevation) shakeFactor
	float shakeFactorX; //X-Axis (heading) shakeFactor



	/*
		Movement
	*/
	public Vector3 movement = new Vector3(0, 0 , 0);
		
		float breatheTimer;
		float breatheFactor;
		float setBreathe;
		float breather;
	
		public sfx_Camera_Shake ()
		{
			// Runs when the object is constructed, before inspector values apply, so it copies the
			// field defaults.
			setBreathe = cameraBreathe;
			breather = breatheTime;
		}
	
	public virtual void  Start (){
	 
	}


	public virtual void  Update (){
		/*
			Camera position/shake control
		*/
		
		// Shakes the camera from side to side.		
		if (cameraShake > 0.05f){
			shakeTime += Time.deltaTime;
			// Shake retargets at random intervals of .01 to .08 seconds while cameraShake decays
			// toward zero.
			if (shakeTime > Random.Range(.01f,.08f))
			{
				// X-AXIS
				shakeFactorX = movement.x+Random.Range(cameraShake*.5f, -cameraShake);
				
				// Y-AXIS
				shakeFactorY = movement.y+Random.Range((-cameraShake*.2f), cameraShake*.2f);
				
				shakeTime = 0;
			}

			// Use a cached value and reference it later to keep the computation time low.
			movement.x=Mathf.Lerp(movement.x, shakeFactorX, Time.deltaTime*5);
			movement.y=Mathf.Lerp(movement.y, shakeFactorY, Time.deltaTime*3);
			cameraShake=Mathf.Lerp(cameraShake, 0, Time.deltaTime*4);
		}
		
		// Make the camera twitch up and down.
		if (breatheTime > 0 && cameraBreathe > 0)
		{
			breatheTimer += Time.deltaTime;
				// Flips between the negative and positive breathe target; inhales hold 1.5 times
				// longer than exhales.
				if (breatheTimer > breather)
				{
					breatheTimer = 0;
					if (setBreathe > 0){
						setBreathe= 0-cameraBreathe;
						breather=breatheTime;
					}
					else{
						setBreathe= 0+cameraBreathe;
						breather=breatheTime*1.5f;
					}
				}
			// Lerp rate is divided by breatheTime, so longer breaths move more slowly.
			breatheFactor=Mathf.Lerp(breatheFactor, setBreathe, Time.deltaTime/breatheTime);	// Lerp between starting value and breath ending position.
		}
		
		// Apply the different movement/shake factors onto the X axis.
		movement.x=Mathf.Lerp(movement.x, breatheFactor, Time.deltaTime*1);
		
		// Ease the Y axis back to rest.	
		movement.y=Mathf.Lerp(movement.y, 0, Time.deltaTime*1);
	}
	
	public virtual void  Main (){}
}
