using UnityEngine;

/// <summary>
/// Plays random clips from SoundFile when the listener is near, a bullet passes it, or a collision
/// occurs, routed through the explosion controller.
/// </summary>
[System.Serializable]
public class sfx_Object_Sound : MonoBehaviour
{
	public SoundActionType currentSoundActionType; // Determines under what mechanics the sound will be activated. See the Documentation for more information.
	public float useVolume=1; // The decibels of the audio clip. (Will be affected by maxSoundRange and distance calculations).
	public float maxSoundRange=15; // The maximum sound range in meters of the audio clip. (Within this distance the sound will be made directly from the object).
	public Vector2 variablePitch=new Vector2(1,1); // Sound Variance. (If you don't want variance, set them both to 1).
		
	public AudioClip[] SoundFile; // To make the sound FX more dynamic and fresh, I've added the ability to include multiple sounds. To do this simply add more on creation in the inspector list. To add more click the add button, to remove press the button with shift.
	public int maxNumberOfPlays=1; // The number of clips to play.
	
	// Valid only when using the SoundActionType.bullet Special sound attributes for Bullet Sound FX.
	public float minimumDistance=60; // The minimum distance the camera must be to a sound to play it.
	public float minimumSpeed=20000; // Bullets whose speed are below this won't play any sounds.
	
	
	// Stores connections to the requires Objects.
	GameObject explosionModule;
	Explosion_Controller explosionControl;
	GameObject audioListenerObject;

	int playNum; // Used to count how many times the sound has been played.
	float startTime;   // To create a delay.
	Vector3 lastBulletPos;   // For Bullet sounds. Estimates speed.
	float collisionTimer; // Limits collisions from playing too often in a short period of time.
	public sfx_Object_Sound ()
	{
		useVolume=1;
		maxSoundRange=15;
		variablePitch=new Vector2(1,1);
		maxNumberOfPlays=1;
		minimumDistance=60;
		minimumSpeed=20000;
		startTime=0;
	
	}

	public virtual void Start (){

		// Cache connections to the Explosion Module.
		explosionModule=GameObject.Find("EXPLOSION_Module");
		explosionControl =explosionModule.GetComponent<Explosion_Controller>();
		
		// Needed for checking distance from an object to play the sound.
		audioListenerObject =  Camera.main.gameObject;
	}


	public virtual void Update (){
		
		// Sound action timers
		collisionTimer += Time.deltaTime;

		startTime += Time.deltaTime;

		// Keep track of the active audiolistener.
		if (explosionControl.audioListenerObject != audioListenerObject) audioListenerObject=explosionControl.audioListenerObject.transform.gameObject;
	
		// If the number of times to play the sound is 0, set it really high.
		if(maxNumberOfPlays == 0) maxNumberOfPlays = 10000;

		useVolume=Mathf.Clamp (useVolume, 0, 1);

		// Play near sounds.
		if (currentSoundActionType==SoundActionType.near && startTime >.1f && SoundFile.Length > 0 && playNum < maxNumberOfPlays){
			var distanceFromObject=Vector3.Distance (audioListenerObject.transform.position, transform.position);
			if (distanceFromObject <=minimumDistance){
	    		// Pick one of the 'x' number of sounds in the variable arraySize list to play (if there are multiple clips).
	    		PlaySound (SoundFile[(int)Mathf.Floor(Random.Range(0, SoundFile.Length-.1f))]);
				playNum ++;
			}
		}
		
		// Play bullet sounds.	only if: active audio listener is closer to the bullet than the actual bullet, the bullet speed at the camera is >= the min speed, the bullet is within a minimum distance from the camera.
		if (currentSoundActionType==SoundActionType.bullet && startTime>.1f && SoundFile.Length > 0 && playNum < maxNumberOfPlays){
			var cameraBulletDistance=Vector3.Distance(audioListenerObject.transform.position, lastBulletPos);
			var bulletCameraDistance=Vector3.Distance(audioListenerObject.transform.position, transform.position);
			// Plays only while the bullet is closing in, moving at least minimumSpeed by the
			// distance it moved this frame, and within minimumDistance.
			if(bulletCameraDistance < cameraBulletDistance && (Vector3.Distance(lastBulletPos, transform.position)/Time.deltaTime) >= minimumSpeed && bulletCameraDistance <= minimumDistance){
	    		// Pick one of the 'x' number of sounds in the variable arraySize list to play (if there are multiple clips).
	    		PlaySound (SoundFile[(int)Mathf.Floor(Random.Range(0, SoundFile.Length-.1f))]);
				playNum ++;
			}
			
			// Updated every frame so the next comparison shows whether the bullet is still
			// approaching.
			lastBulletPos=transform.position;
		}		
	}

	// Play collision sounds.
	public virtual void OnCollisionEnter (Collision collision){
		// A resting timer.
		if (currentSoundActionType==SoundActionType.collision && collisionTimer>.2f && SoundFile.Length > 0 && playNum < maxNumberOfPlays && collision.relativeVelocity.magnitude > 1){
			// Pick one of the 'x' number of sounds in the variable arraySize list to play (if there are multiple clips).
	    	PlaySound (SoundFile[(int)Mathf.Floor(Random.Range(0, SoundFile.Length-.1f))]);
			playNum ++;
			collisionTimer = 0;
		}
	}

	public virtual void PlaySound (AudioClip useSound){
		if (useSound!=null){		
			
			// Calculate Pitch factors.
			var usePitch=Random.Range (variablePitch[0], variablePitch[1]);
	
			
			var distance=Vector3.Distance (transform.position, audioListenerObject.transform.position);
			// Calculate Volume factors
			// Calculate how close the player must be to hear the sound at full volume, according to the maxSoundRange for that particular sound.
			var soundVolume = useVolume-(distance/maxSoundRange); // Will default to current volume setting if GameObject is inside the sound radius.
			
			// Play the sound.
			StartCoroutine (explosionControl.AddSound (true, 0, transform.position, new Vector3 (soundVolume, usePitch, 0), useSound, maxSoundRange));
		}
	}

	public virtual void Main (){}
}
