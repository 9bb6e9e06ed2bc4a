/*
 * Keeps fixed pools of explosion-related scene objects and reuses them instead of creating new
 * ones per explosion. Start instantiates the cartridge, label, sound and misc-object pools, plus
 * one instance per registered effect, and parents them under named scene containers. It parks them
 * all at twice the controller's position, lowered 500 units. The Add methods then move and
 * reconfigure pooled instances; each pool has its own cursor that wraps at the pool size, so the
 * oldest slot is reused. CountExplosion raises concurrentExplosions and Update decays it, while
 * SetParticleWind, scheduled only when a wind object exists, pushes young effect particles.
 */
using System;
using System.Collections;

[Serializable]
public class Explosion_Controller : UnityEngine.MonoBehaviour
{
    public int maxParticleEmission = 5000;
    public bool allowLights = true;
    public bool allowDistortion = true;
    public bool useAdvancedSighting = true;
    public bool playSounds = true;
    /// <summary>
    /// Upper cap on the volume AddSound computes, applied before the clip plays.
    /// </summary>
    public float maxVolume = 1f;
    /// <summary>
    /// Pool sizes below also bound each cursor; AddSound, AddLabel, AddCartridge and AddObject
    /// index the current slot directly, so each pool they use needs at least one entry.
    /// </summary>
    public int maxSounds = 10;
    public int maxLabels = 50;
    public int maxCartridges = 50;
    public int maxObjects = 20;
    public UnityEngine.Transform explosionLabelObject;
    public UnityEngine.Transform explosionCartridgeObject;
    public UnityEngine.AudioClip[] defaultExplosionSound;
    public UnityEngine.Transform explosionSoundObject;
    /// <summary>
    /// AddSound divides distance by this value times 2.4 to get its playback delay.
    /// </summary>
    public float speedOfSound = 340.29f;
    /// <summary>
    /// Position sounds are measured from when AddSound is told to calculate delay; Update refills
    /// it with the main camera whenever it is null.
    /// </summary>
    public UnityEngine.Transform audioListenerObject;
    /// <summary>
    /// Each prefab here gets exactly one pooled instance at the same index in effectObjects, and
    /// AddEffect finds it by the prefab's name.
    /// </summary>
    public UnityEngine.Transform[] effectsRegistry;
    /// <summary>
    /// Prefabs spread across the maxObjects slots in Start; AddObject looks entries up by name.
    /// </summary>
    public UnityEngine.Transform[] objectsRegistry;
    public UnityEngine.Shader[] shaderRegistry;
    /// <summary>
    /// Raised by CountExplosion and lowered by one roughly every 0.05 s in Update.
    /// </summary>
    public int concurrentExplosions = 0;
    private string unityVersion;
    private bool isUnity3;
    private UnityEngine.Transform splash_rings;
    private UnityEngine.Transform splash_small;
    private UnityEngine.Transform splash_med;
    private UnityEngine.Transform splash_dirt;
    private UnityEngine.Transform splash_drops;
    private float isPlayingTimer;
    private float setvolumetarget = 0.65f;
    private float setvolume = 0.65f;
    private UnityEngine.GameObject sndparentobj;
    private sfx_Object_Wind windobj;
    private UnityEngine.Transform[] sndObjects;
    /// <summary>
    /// Round-robin cursor into sndObjects; the label, cartridge and object cursors below work the
    /// same way.
    /// </summary>
    private int currentSound;
    private UnityEngine.GameObject lblparentobj;
    private UnityEngine.Transform[] lblObjects;
    private int currentLabel;
    private UnityEngine.GameObject crtparentobj;
    private UnityEngine.Transform[] crtObjects;
    private int currentCartridge;
    private UnityEngine.GameObject miscparentobj;
    private UnityEngine.Transform[] objObjects;
    private int currentObject;
    private UnityEngine.GameObject effparentobj;
    private UnityEngine.Transform[] effectObjects;
    private UnityEngine.GameObject camObj;
    private sfx_Camera_Shake camShakeObj;
    private UnityEngine.Shader DistortShader;
    private UnityEngine.GameObject defaultAudioListenerObject;
    private float concurrentTimer;
    public virtual void Start()
    {
        unityVersion = UnityEngine.Application.unityVersion;
        // Only the first character of the version string is checked, so any version starting with
        // "3" sets the flag.
        if (unityVersion.Substring(0,1) == "3")
            isUnity3 = true;
        // Needs a camera tagged as main; the same object serves as default listener and as the
        // camera-shake target.
        defaultAudioListenerObject = UnityEngine.Camera.main.gameObject;
        camObj = UnityEngine.Camera.main.gameObject;
        camShakeObj = camObj.GetComponent<sfx_Camera_Shake>();
        if ((UnityEngine.GameObject.Find("WIND_CALCULATOR") != null))
            windobj = UnityEngine.GameObject.Find("WIND_CALCULATOR").GetComponent<sfx_Object_Wind>();
        // These containers are dereferenced when parenting pooled instances below, so each must
        // exist in the scene before Start runs.
        crtparentobj = UnityEngine.GameObject.Find("_ExplCartridges");
        lblparentobj = UnityEngine.GameObject.Find("_ExplLabelEffects");
        sndparentobj = UnityEngine.GameObject.Find("_ExplSoundEffects");
        effparentobj = UnityEngine.GameObject.Find("_ExplEffects");
        miscparentobj = UnityEngine.GameObject.Find("_ExplMiscEffects");
        // Example: a controller at (10, 0, 5) parks every pooled instance at (20, -500, 10).
        UnityEngine.Vector3 tmppos = transform.position;
        tmppos.x = tmppos.x + (transform.position.x);
        tmppos.y = tmppos.y + ((transform.position.y) - 500);
        tmppos.z = tmppos.z + (transform.position.z);
        crtObjects = new UnityEngine.Transform[maxCartridges];
        for (int i = 0; (i < maxCartridges); i++) {
            UnityEngine.Transform cObj = UnityEngine.Object.Instantiate(explosionCartridgeObject, tmppos, transform.rotation);
            cObj.transform.parent = crtparentobj.transform;
            crtObjects[i] = cObj;
        }
        lblObjects = new UnityEngine.Transform[maxLabels];
        for (int i = 0; (i < maxLabels); i++) {
            UnityEngine.Transform lblObj = UnityEngine.Object.Instantiate(explosionLabelObject, tmppos, transform.rotation);
            lblObj.transform.parent = lblparentobj.transform;
            lblObjects[i] = lblObj;
        }
        sndObjects = new UnityEngine.Transform[maxSounds];
        for (int i = 0; (i < maxSounds); i++) {
            UnityEngine.Transform sndObj = UnityEngine.Object.Instantiate(explosionSoundObject, tmppos, transform.rotation);
            sndObj.transform.parent = sndparentobj.transform;
            sndObjects[i] = sndObj;
        }
        if ((effectsRegistry.Length >= 1)) {
            effectObjects = new UnityEngine.Transform[(effectsRegistry.Length)];
            for (int i = 0; (i < effectsRegistry.Length); i++) {
                // Each effect instance starts rotated 270 degrees about x, then the controller's
                // Euler angles are added one axis at a time through eulerAngles round trips.
                UnityEngine.Quaternion effectrotation = UnityEngine.Quaternion.AngleAxis(270f, UnityEngine.Vector3.right);
                {
                    UnityEngine.Vector3 temp_vector = effectrotation.eulerAngles;
                    temp_vector.x = (effectrotation.eulerAngles.x + (transform.eulerAngles.x));
                    effectrotation.eulerAngles = temp_vector;
                }
                {
                    UnityEngine.Vector3 temp_vector = effectrotation.eulerAngles;
                    temp_vector.y = (effectrotation.eulerAngles.y + (transform.eulerAngles.y));
                    effectrotation.eulerAngles = temp_vector;
                }
                {
                    UnityEngine.Vector3 temp_vector = effectrotation.eulerAngles;
                    temp_vector.z = (effectrotation.eulerAngles.z + (transform.eulerAngles.z));
                    effectrotation.eulerAngles = temp_vector;
                }
                UnityEngine.Transform effObj = UnityEngine.Object.Instantiate(effectsRegistry[i], tmppos, effectrotation);
                effObj.transform.parent = effparentobj.transform;
                effectObjects[i] = effObj;
            }
        }
        objObjects = new UnityEngine.Transform[maxObjects];
        for (int i = 0; (i < maxObjects); i++) {
            // Splits slots evenly by registry index. Example: 20 slots and 3 prefabs gives
            // ceil(20/3)=7, so slots 0-6 use prefab 0, 7-13 prefab 1 and 14-19 prefab 2. With 6
            // prefabs, ceil(20/6)=4 and slots reach only prefab 4.
            int objnum = System.Convert.ToInt32(UnityEngine.Mathf.Floor((i / UnityEngine.Mathf.Ceil(((float)maxObjects / (objectsRegistry.Length))))));
            UnityEngine.Transform objObj = UnityEngine.Object.Instantiate(objectsRegistry[objnum], tmppos, transform.rotation);
            objObj.transform.parent = miscparentobj.transform;
            objObjects[i] = objObj;
        }
        // Wind is scheduled only if the wind object was found during Start; a later one is not
        // picked up.
        if ((windobj != null))
            InvokeRepeating("SetParticleWind", 1f, 0.05f);
    }

    public virtual void Update()
    {
        // Lets callers clear the listener and have the main camera used again.
        if ((audioListenerObject == null))
            audioListenerObject = defaultAudioListenerObject.transform;
        // The timer runs only while the count is positive, and at most one count is removed per
        // frame. At 60 fps the timer passes 0.05 s on the fourth frame, so three explosions take
        // about 0.2 s to decay to zero.
        if ((concurrentExplosions >= 1)) {
            concurrentTimer += UnityEngine.Time.deltaTime;
            if ((concurrentTimer <= 0.05f))
                return;
            concurrentTimer = 0;
            concurrentExplosions--;
            if ((concurrentExplosions < 0))
                concurrentExplosions = 0;
        }
    }

    public virtual void SetParticleWind()
    {
        if ((effectsRegistry.Length >= 1)) {
            for (int i = 0; (i < effectsRegistry.Length); i++) {
                // Copies the particles out, changes the copies and writes them back with
                // SetParticles. Running every 0.05 s, a particle receives about twenty pushes
                // before it turns one second old.
                int pcount = effectObjects[i].GetComponent<UnityEngine.ParticleSystem>().particleCount;
                UnityEngine.ParticleSystem.Particle[] particlelist = new UnityEngine.ParticleSystem.Particle[pcount];
                effectObjects[i].GetComponent<UnityEngine.ParticleSystem>().GetParticles(particlelist);
                for (int i2 = 0; (i2 < pcount); i2++) {
                    // Age is start lifetime minus remaining lifetime; only particles younger than
                    // one second are pushed.
                    float ptime = (particlelist[i2].startLifetime - particlelist[i2].lifetime);
                    if ((ptime >= 1f))
                        continue;
                    {
                        UnityEngine.Vector3 temp_vector = particlelist[i2].velocity;
                        // Each axis gets its own random factor between 0.75 and 1.4, so wind
                        // direction varies slightly per particle.
                        temp_vector.x = (particlelist[i2].velocity.x + (windobj.windForce.x * UnityEngine.Random.Range(0.75f, 1.4f)));
                        particlelist[i2].velocity = temp_vector;
                    }
                    {
                        UnityEngine.Vector3 temp_vector = particlelist[i2].velocity;
                        temp_vector.y = (particlelist[i2].velocity.y + (windobj.windForce.y * UnityEngine.Random.Range(0.75f, 1.4f)));
                        particlelist[i2].velocity = temp_vector;
                    }
                    {
                        UnityEngine.Vector3 temp_vector = particlelist[i2].velocity;
                        temp_vector.z = (particlelist[i2].velocity.z + (windobj.windForce.z * UnityEngine.Random.Range(0.75f, 1.4f)));
                        particlelist[i2].velocity = temp_vector;
                    }
                }
                effectObjects[i].GetComponent<UnityEngine.ParticleSystem>().SetParticles(particlelist, pcount);
            }
        }
    }

    public virtual IEnumerator AddEffect(string effectName, UnityEngine.Vector3 effectPos, UnityEngine.Vector3 effectRot, float addRot, int addRate, float addSpeed, float addTime, UnityEngine.Color addTint, float addSize, float addLife, float addWind)
    {
        // A positive addTime delays the whole effect; zero or negative runs it in the same frame
        // it was started.
        if ((addTime > 0))
            yield return new UnityEngine.WaitForSeconds(addTime);
        int effectToAdd = -1;
        if ((effectsRegistry.Length >= 1)) {
            // The loop does not stop at the first match, so if two entries share a name the last
            // one is used.
            for (int i = 0; (i < effectsRegistry.Length); i++) {
                if ((effectsRegistry[i].name == effectName))
                    effectToAdd = i;
            }
        }

        if ((effectToAdd >= 0)) {
            // After Emit, the coroutine waits one frame before reading the particles back.
            effectObjects[effectToAdd].GetComponent<UnityEngine.ParticleSystem>().Emit(addRate);
            yield return null;
            int pcount = effectObjects[effectToAdd].GetComponent<UnityEngine.ParticleSystem>().particleCount;
            UnityEngine.ParticleSystem.Particle[] particlelist = new UnityEngine.ParticleSystem.Particle[pcount];
            effectObjects[effectToAdd].GetComponent<UnityEngine.ParticleSystem>().GetParticles(particlelist);
            // The newest addRate particles are taken to be at the end of the array, and only those
            // are moved to effectPos; all of them when fewer are left.
            int i2 = (pcount - addRate);
            if ((i2 < 0))
                i2 = 0;
            while ((i2 < pcount)) {
                particlelist[i2].position = effectPos;
                // A nonzero effectRot is used as each new particle's velocity; a zero vector
                // leaves the emitted velocity.
                if ((effectRot != new UnityEngine.Vector3(0, 0, 0)))
                    particlelist[i2].velocity = effectRot;
                if ((addSize > 0))
                    particlelist[i2].size = addSize;
                // Setting both lifetimes makes the particle count as newly born, so
                // SetParticleWind treats it as young again.
                if ((addLife > 0)) {
                    particlelist[i2].startLifetime = addLife;
                    particlelist[i2].lifetime = addLife;
                }
                // Tint is always applied, unlike size and lifetime, which change only when
                // positive.
                particlelist[i2].color = addTint;
                i2++;
            }
            effectObjects[effectToAdd].GetComponent<UnityEngine.ParticleSystem>().SetParticles(particlelist, pcount);
        }
    }

    public virtual IEnumerator AddSound(bool calcDelay, float shakeAmt, UnityEngine.Vector3 soundPos, UnityEngine.Vector3 sndVelocity, UnityEngine.AudioClip sndFile, float maxSoundRange)
    {
        UnityEngine.AudioClip sfxToPlay = null;
        float sPitch = 1f;
        float sVol = 1f;
        if ((playSounds == true)) {
            if ((sndFile == null))
                sfxToPlay = defaultExplosionSound[UnityEngine.Random.Range(0, defaultExplosionSound.Length)];
            else
                sfxToPlay = sndFile;
            // Without calcDelay, the x and y of sndVelocity are taken directly as volume and
            // pitch.
            sVol = sndVelocity.x;
            sPitch = sndVelocity.y;
            // A zero range is treated as 100 units.
            if ((maxSoundRange == 0))
                maxSoundRange = 100f;
            float calcdelay = 0;
            if ((calcDelay == true)) {
                float tmpDist = UnityEngine.Vector3.Distance(soundPos, audioListenerObject.transform.position);
                // Example: 50 units from the listener gives a delay of 50 / 816.7, about 0.061 s.
                // With range 100 the volume is 0.5 and the pitch is 0.5, which is raised to 0.55.
                calcdelay = (tmpDist / (speedOfSound * 2.4f));
                sVol = (1f - (tmpDist / maxSoundRange));
                sPitch = (1f - (tmpDist / maxSoundRange));
                if ((sPitch < 0.55f))
                    sPitch = 0.55f;
            }
            if ((sVol > maxVolume))
                sVol = maxVolume;
            yield return new UnityEngine.WaitForSeconds(calcdelay);
            // If the current slot is still playing, this sound is dropped, yet the cursor still
            // advances and the camera still shakes.
            if ((sndObjects[currentSound].GetComponent<UnityEngine.AudioSource>().isPlaying == false)) {
                sndObjects[currentSound].transform.position = soundPos;
                sndObjects[currentSound].GetComponent<UnityEngine.AudioSource>().ignoreListenerVolume = true;
                sndObjects[currentSound].GetComponent<UnityEngine.AudioSource>().rolloffMode = UnityEngine.AudioRolloffMode.Logarithmic;
                // For any nonzero time scale the factor reduces to 1, so volume equals sVol. Pitch
                // alone follows the time scale, so a scale of 0.5 halves it.
                sndObjects[currentSound].GetComponent<UnityEngine.AudioSource>().volume = (sVol * ((1/UnityEngine.Time.timeScale) * (1 - (1 - UnityEngine.Time.timeScale))));
                sndObjects[currentSound].GetComponent<UnityEngine.AudioSource>().pitch = (sPitch * UnityEngine.Time.timeScale);
                sndObjects[currentSound].GetComponent<UnityEngine.AudioSource>().minDistance = 1f;
                sndObjects[currentSound].GetComponent<UnityEngine.AudioSource>().maxDistance = 3000f;
                sndObjects[currentSound].GetComponent<UnityEngine.AudioSource>().clip = sfxToPlay;
                sndObjects[currentSound].GetComponent<UnityEngine.AudioSource>().loop = false;
                sndObjects[currentSound].GetComponent<UnityEngine.AudioSource>().Play();
            }
            currentSound = (currentSound + 1);
            if ((currentSound >= maxSounds))
                currentSound = 0;
        }
        // Shake runs after the delay and also runs when playSounds is false.
        CameraShake(shakeAmt);
    }

    /// <summary>
    /// Adds to the shake component's accumulated amount rather than replacing it; zero or negative
    /// amounts and a missing component do nothing.
    /// </summary>
    public virtual void CameraShake(float shakeAmt)
    {
        if ((shakeAmt <= 0))
            return;
        if ((camShakeObj != null))
            camShakeObj.cameraShake = (camShakeObj.cameraShake + shakeAmt);
    }

    public virtual void AddLabel(UnityEngine.Vector3 lblPos, UnityEngine.Vector3 lblRot, UnityEngine.Transform lblParent, UnityEngine.Material lblMaterial)
    {
        UnityEngine.Material labelMat;
        // Without a material, the label prefab's shared material is used.
        if ((lblMaterial != null))
            labelMat = lblMaterial;
        else
            labelMat = explosionLabelObject.GetComponent<UnityEngine.Renderer>().sharedMaterial;
        // An empty slot is skipped, but the cursor still advances past it.
        if ((lblObjects[currentLabel] != null)) {
            lblObjects[currentLabel].GetComponent<UnityEngine.Renderer>().material = labelMat;
            lblObjects[currentLabel].transform.position = lblPos;
            lblObjects[currentLabel].transform.parent = lblparentobj.transform;
            lblObjects[currentLabel].transform.eulerAngles = lblObjects[currentLabel].transform.forward;
            lblObjects[currentLabel].transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
            // Turns the label so its local forward points along lblRot, replacing the orientation
            // set two lines up.
            lblObjects[currentLabel].transform.rotation = UnityEngine.Quaternion.FromToRotation(UnityEngine.Vector3.forward, lblRot);
            // Moves the label 0.02 units along its new forward in local space.
            lblObjects[currentLabel].transform.Translate((UnityEngine.Vector3.forward * 0.02f));
            lblObjects[currentLabel].gameObject.GetComponent<Object_Label>().labelParent = lblParent;
            // Reparenting under lblParent makes the label follow that object; the label component
            // receives the same parent.
            lblObjects[currentLabel].transform.parent = lblParent;
            // A random spin about local z gives repeated labels different orientations.
            float startRot = UnityEngine.Random.Range(0f, 360f);
            {
                UnityEngine.Vector3 temp_vector = lblObjects[currentLabel].transform.localEulerAngles;
                temp_vector.z = startRot;
                lblObjects[currentLabel].transform.localEulerAngles = temp_vector;
            }
        }
        currentLabel++;
        if ((currentLabel >= maxLabels))
            currentLabel = 0;
    }

    public virtual void AddCartridge(UnityEngine.Vector3 crtPos, UnityEngine.Vector3 crtRot)
    {
        // Motion is cleared and the body made kinematic before it is moved, so the position and
        // rotation set here are not mixed with its earlier velocity.
        crtObjects[currentCartridge].GetComponent<UnityEngine.Rigidbody>().velocity = new UnityEngine.Vector3(0f, 0f, 0f);
        crtObjects[currentCartridge].GetComponent<UnityEngine.Rigidbody>().isKinematic = true;
        crtObjects[currentCartridge].transform.position = crtPos;
        crtObjects[currentCartridge].transform.rotation = UnityEngine.Quaternion.LookRotation(crtRot, UnityEngine.Vector3.up);
        crtObjects[currentCartridge].GetComponent<UnityEngine.Rigidbody>().isKinematic = false;
        // The launch direction is the new forward vector plus 0.7 to 0.85 upward and up to 0.15 of
        // world-z jitter. It is scaled by a random force of 150 to 200, plus a spin of 200 to 600
        // about the cartridge's up axis.
        UnityEngine.Vector3 crtVel = crtObjects[currentCartridge].transform.forward;
        crtVel.y = (crtVel.y + UnityEngine.Random.Range(0.7f, 0.85f));
        crtVel.z = (crtVel.z + UnityEngine.Random.Range(-0.15f, 0.15f));
        crtObjects[currentCartridge].GetComponent<UnityEngine.Rigidbody>().AddTorque((crtObjects[currentCartridge].transform.up * UnityEngine.Random.Range(200f, 600f)));
        crtObjects[currentCartridge].GetComponent<UnityEngine.Rigidbody>().AddForce((crtVel * UnityEngine.Random.Range(150f, 200f)));
        currentCartridge++;
        if ((currentCartridge >= maxCartridges))
            currentCartridge = 0;
    }

    public virtual UnityEngine.Transform AddObject(string objName, UnityEngine.Vector3 objPos, UnityEngine.Vector3 objRot)
    {
        bool foundObject = false;
        // Only checks that the name exists in the registry. If it does not, no slot moves and slot
        // 0 is returned unchanged.
        if ((objectsRegistry.Length >= 1)) {
            for (int i = 0; (i < objectsRegistry.Length); i++) {
                if ((objectsRegistry[i].name == objName))
                    foundObject = true;
            }
        }

        int loadedObj = 0;
        if (foundObject) {
            int testobj = currentObject;
            // Starting from the current slot, this checks every slot for an instance of the
            // named entry. If none matches, the current slot is used anyway.
            for (int attempt = 1; attempt <= maxObjects; ++attempt) {
                // Instantiate names copies after the prefab with "(Clone)" appended, so this finds
                // pool instances of the named prefab.
                if ((objObjects[testobj].name == (objName + "(Clone)"))) {
                    currentObject = testobj;
                    break;
                }
                testobj++;
                if ((testobj >= maxObjects))
                    testobj = 0;
            }
            // The chosen slot is moved and returned, and the cursor continues from the slot after
            // it.
            objObjects[currentObject].transform.position = objPos;
            loadedObj = currentObject;
            currentObject++;
            if ((currentObject >= maxObjects))
                currentObject = 0;
        }
        return objObjects[loadedObj].transform;
    }

    /// <summary>
    /// Each call adds one to the concurrent count that Update decays over time.
    /// </summary>
    public virtual void CountExplosion()
    {
        concurrentExplosions++;
    }
}
