/*
 * Turns a detonate request into a delayed explosion. Each frame, Update screens the request with a
 * misfire roll and RunArmingCheck, then starts the Detonate coroutine, which waits out a fuse
 * delay and calls RunDetonation. RunDetonation reports to the shared Explosion_Controller, flashes
 * an optional light, spawns an optional effect, pushes rigidbodies in a sphere, adds force to
 * nearby Explosion_Object children's detonationFactor and passes a clip to RunSound. Start must
 * find the controller and two effect parents by name before Update runs. One second after a
 * detonation the flags reset, and if dieOnDetonation is set, Update destroys the object half a
 * second after the blast.
 */
using System;
using UnityEngine;
using System.Collections;
using Random = UnityEngine.Random;
[Serializable]
public class Explosion_Object : MonoBehaviour
{
    /// <summary>
    /// RunArmingCheck takes the water-check position from this transform, and RunDetonation hides
    /// its renderer; Update moves its label children away and destroys it. Start fills it in if it
    /// is left empty.
    /// </summary>
    public Transform detonationObject;
    /// <summary>
    /// Setting this to true asks for a detonation; Update either consumes or cancels the request in
    /// the same frame.
    /// </summary>
    public bool detonate;
    /// <summary>
    /// When true and the controller reports more than two concurrent explosions, Detonate adds a
    /// staggering delay to the fuse.
    /// </summary>
    public bool isPassive;
    /// <summary>
    /// Read by other exploding objects: if this component sits on a child of a body in their
    /// radius, that body is not pushed.
    /// </summary>
    public bool ignore_physics;
    public bool requireArming;
    public bool dieOnDetonation;
    public bool emitSound;
    public bool explodeUnderwater;
    public AudioClip[] explosionSounds;
    public Transform customExplosionType;
    public AudioClip customSound;
    public float customSoundRange;
    public float maxSoundRange;
    public float explosiveRadius;
    public float explosivePower;
    public float randomVariance;
    public float misfireChance;
    public float cameraShake;
    public float lightOnTime;
    public Vector3 positionOffset;
    public bool isUnderwater;
    /// <summary>
    /// Other blasts add their distance-scaled force here; this class only adds to it and never
    /// reads it.
    /// </summary>
    public float detonationFactor;
    /// <summary>
    /// Set by RunDetonation and cleared by Update's reset one second later.
    /// </summary>
    public bool hasDetonated;
    /// <summary>
    /// Detonate sets it when the fuse ends, and while it is set Update runs the reset timer.
    /// </summary>
    bool doDetonate;
    GameObject audioListenerObject;
    GameObject explosionModule;
    Explosion_Controller explosionControl;
    GameObject labelParentObject;
    GameObject explParentObject;
    float sndWaitTime;
    /// <summary>
    /// Detonate accumulates the fuse delay here, and the reset zeroes it.
    /// </summary>
    float fuzeTimer;
    AudioClip useSoundFile;
    bool playSound;
    bool destroyObject;
    float destroyTime;
    bool waitingForSound;
    float resetDetTime;
    float detTime;
    float lightTimer;
    bool hasSounded;
    bool ignoreForce;
    /// <summary>
    /// Defaults, which values serialized from the inspector replace.
    /// </summary>
    public Explosion_Object()
    {
        this.isPassive = true;
        this.dieOnDetonation = true;
        this.emitSound = true;
        this.explodeUnderwater = true;
        this.maxSoundRange = 800;
        this.explosiveRadius = 35;
        this.explosivePower = 1000;
        this.cameraShake = 1;
        this.lightOnTime = 0.1F;
        this.positionOffset = new Vector3(0, 0, 0);
        this.sndWaitTime = -1;
        this.playSound = true;
        this.waitingForSound = true;
    }
    /// <summary>
    /// explosionControl and both parent objects are used later without null checks, so
    /// EXPLOSION_Module, _ExplLabelEffects and _ExplMiscEffects must exist in the scene.
    /// </summary>
    public virtual void Start()
    {
        this.audioListenerObject = Camera.main.gameObject;
        this.explosionModule = GameObject.Find("EXPLOSION_Module");
        this.explosionControl = this.explosionModule.GetComponent<Explosion_Controller>();
        this.labelParentObject = GameObject.Find("_ExplLabelEffects");
        this.explParentObject = GameObject.Find("_ExplMiscEffects");
        // Falls back to this object's collider, then the parent's; if neither has one, this
        // object itself is used.
        if (this.detonationObject == null)
        {
            if (GetComponent<Collider>() != null)
            {
                this.detonationObject = transform;
            }
            else if (transform.parent != null && transform.parent.GetComponent<Collider>() != null)
            {
                this.detonationObject = transform.parent;
            }
            else
            {
                this.detonationObject = transform;
            }
        }
    }
    public virtual void Update()
    {
        this.misfireChance = Mathf.Clamp(this.misfireChance, 0, 1);
        // A light switched on by RunDetonation stays lit for lightOnTime seconds; with a deltaTime
        // of 0.03 and lightOnTime 0.1, it turns off on the fourth frame (0.12 > 0.1).
        if (this.explosionControl.allowLights)
        {
            if (transform.GetComponent<Light>() != null && transform.GetComponent<Light>().enabled)
            {
                this.lightTimer += Time.deltaTime;
                if (this.lightTimer > this.lightOnTime)
                {
                    transform.GetComponent<Light>().enabled = false;
                    this.lightTimer = 0;
                }
            }
        }
        else
        {
            if (transform.GetComponent<Light>() != null)
            {
                transform.GetComponent<Light>().enabled = false;
            }
        }
        if (this.detonate && !this.hasDetonated)
        {
            // A failed roll clears detonate, so that request misfires and the object waits for the
            // next one.
            if (this.misfireChance > 0)
            {
                // Example: misfireChance 0.25 passes when the roll is under 0.75, so about three
                // requests in four.
                if (Random.Range(0F, 1F) < 1 - this.misfireChance)
                {
                    this.detonate = this.RunArmingCheck();
                }
                else
                {
                    this.detonate = false;
                }
            }
            else
            {
                this.detonate = this.RunArmingCheck();
            }
        }
        // detonate is cleared once the fuse starts, so one request runs one fuse.
        if (this.detonate && !this.hasDetonated)
        {
            this.StartCoroutine(this.Detonate());
            this.detonate = false;
        }
        // One second after the blast, all detonation state is cleared so that the object can
        // detonate again if it still exists.
        if (this.doDetonate)
        {
            this.resetDetTime += Time.deltaTime;
            if (this.resetDetTime > 1)
            {
                this.resetDetTime = 0;
                this.fuzeTimer = 0;
                this.detTime = 0;
                this.detonate = false;
                this.doDetonate = false;
                this.hasDetonated = false;
                this.hasSounded = false;
            }
        }
        // Label children are reparented every frame while destruction is pending, so destroying
        // detonationObject does not take them with it.
        if (this.destroyObject)
        {
            foreach (Transform childTrans in this.detonationObject)
            {
                if (childTrans.gameObject.GetComponent<Object_Label>() != null)
                {
                    childTrans.parent = this.labelParentObject.transform;
                    childTrans.position = new Vector3(0, -1000, 0);
                }
            }
            this.destroyTime += Time.deltaTime;
            if (this.destroyTime >= 0.5F)
            {
                this.destroyTime = 0;
                // When detonationObject is this object, the Destroy below already covers it.
                if (this.detonationObject != transform)
                {
                    Destroy(this.detonationObject.gameObject);
                }
                Destroy(gameObject);
            }
        }
    }
    /// <summary>
    /// The fuse delay is built here; the coroutine runs synchronously up to its first yield, so a
    /// zero fuse detonates within the Update call that started it.
    /// </summary>
    public virtual IEnumerator Detonate()
    {
        if (this.isPassive && this.explosionControl.concurrentExplosions > 2)
        {
            // With 5 concurrent explosions the range is 0.5 to 1.5 seconds; with 12 it is 1.2 to
            // 3.6, where draws of 3 or more become 2 and draws from 2 to 3 are kept.
            float addTime = Random.Range(0.1F * this.explosionControl.concurrentExplosions, 0.3F * this.explosionControl.concurrentExplosions);
            if (addTime >= 3)
            {
                addTime = 2;
            }
            this.fuzeTimer += addTime;
        }
        if (this.randomVariance > 0)
        {
            // The float overload is used, giving an extra 0 to randomVariance seconds.
            this.fuzeTimer += Random.Range(0, this.randomVariance);
        }
        if (this.fuzeTimer > 0)
        {
            yield return new WaitForSeconds(this.fuzeTimer);
        }
        // Set before RunDetonation so that Update's one-second reset timer starts from the blast.
        this.doDetonate = true;
        this.RunDetonation();
    }
    /// <summary>
    /// The result is returned and also written straight into detonate. With requireArming and no
    /// arming component, the request is always refused.
    /// </summary>
    public virtual bool RunArmingCheck()
    {
        if (this.requireArming)
        {
            this.detonate = false;
            if (gameObject.GetComponent<Detonation_Type_Arming>() != null)
            {
                if (gameObject.GetComponent<Detonation_Type_Arming>().isArmed)
                {
                    this.detonate = true;
                }
                else
                {
                    this.detonate = false;
                }
            }
            else
            {
                Debug.Log("explosion object requires arming, but has no arming component...");
            }
        }
        else
        {
            this.detonate = true;
        }
        this.isUnderwater = false;
        RaycastHit[] waterCheckHit = null;
        Vector3 rayPosition = transform.position;
        if (this.detonationObject != null)
        {
            rayPosition = this.detonationObject.position;
        }
        // The ray runs from 5000 units above the position down to the position itself, so only
        // layer-4 colliders above it count; with a water plane at y 0, an object at y -10 is
        // underwater and one at y 10 is not.
        Vector3 detRayPos = new Vector3(rayPosition.x, rayPosition.y + 5000, rayPosition.z);
        waterCheckHit = Physics.RaycastAll(detRayPos, -Vector3.up, 5000);
        for (int i = 0; i < waterCheckHit.Length; i++)
        {
            RaycastHit waterHit = waterCheckHit[i];
            if (waterHit.transform.gameObject.layer == 4)
            {
                this.isUnderwater = true;
            }
        }
        // An underwater object with explodeUnderwater off cancels both the request and any pending
        // reset.
        if (this.isUnderwater && !this.explodeUnderwater)
        {
            this.doDetonate = false;
            this.detonate = false;
        }
        return this.detonate;
    }
    public virtual void RunDetonation()
    {
        this.hasDetonated = true;
        this.explosionControl.CountExplosion();
        if (this.explosionControl.allowLights)
        {
            if (transform.GetComponent<Light>() != null && this.lightOnTime > 0)
            {
                transform.GetComponent<Light>().enabled = true;
            }
        }
        else
        {
            if (transform.GetComponent<Light>() != null)
            {
                transform.GetComponent<Light>().enabled = false;
            }
        }
        if (this.customExplosionType != null)
        {
            // The effect spawns at the position without the offset and is parented under
            // _ExplMiscEffects.
            Transform explObj = Instantiate(this.customExplosionType, transform.position, Quaternion.identity);
            explObj.parent = this.explParentObject.transform;
        }
        if (this.emitSound)
        {
            this.playSound = true;
            if (this.explosionSounds.Length >= 1)
            {
                // The floor of a draw in 0 to Length-0.01 gives a valid index; with 3 clips the
                // draw lies in 0 to 2.99, so the index is 0, 1 or 2.
                this.useSoundFile = this.explosionSounds[(int)Mathf.Floor(Random.Range(0, this.explosionSounds.Length - 0.01F))];
            }
            else
            {
                // The controller's default is only used when no clip has been chosen yet.
                if (this.useSoundFile == null && this.explosionControl.defaultExplosionSound.Length >= 1)
                {
                    this.useSoundFile = this.explosionControl.defaultExplosionSound[(int)Mathf.Floor(Random.Range(0, this.explosionControl.defaultExplosionSound.Length - 0.01F))];
                }
                else
                {
                    this.playSound = false;
                }
            }
        }
        Vector3 explPosition = transform.position;
        explPosition.x = explPosition.x + this.positionOffset.x;
        explPosition.y = explPosition.y + this.positionOffset.y;
        explPosition.z = explPosition.z + this.positionOffset.z;
        // The sphere and the distances below are both taken from the offset position.
        Collider[] nearColliders = Physics.OverlapSphere(explPosition, this.explosiveRadius);
        foreach (Collider nearCollider in nearColliders)
        {
            if (!nearCollider)
            {
                continue;
            }
            if (nearCollider.GetComponent<Rigidbody>())
            {
                float dist = Vector3.Distance(explPosition, nearCollider.transform.position);
                // Linear falloff: with power 1000 and radius 35, a body 14 units away gets 1000 ×
                // 21/35 = 600. A collider that overlaps the sphere while its transform lies beyond
                // the radius would go negative and is clamped to 0.
                float normDist = (this.explosivePower * ((this.explosiveRadius - dist) / this.explosiveRadius));
                if (normDist < 0)
                {
                    normDist = 0;
                }
                bool pushBody = true;
                foreach (Transform child in nearCollider.transform)
                {
                    // A nearby explosive child gains normDist in detonationFactor, and its
                    // ignore_physics choice keeps the body from being pushed.
                    if (child.gameObject.GetComponent<Explosion_Object>() != null)
                    {
                        child.gameObject.GetComponent<Explosion_Object>().detonationFactor = child.gameObject.GetComponent<Explosion_Object>().detonationFactor + normDist;
                        if (child.gameObject.GetComponent<Explosion_Object>().ignore_physics)
                        {
                            pushBody = false;
                        }
                    }
                }
                // The body is pushed once, whatever number of children it has.
                if (pushBody)
                {
                    // The final 3 is Unity's upwards modifier, which gives bodies more lift.
                    nearCollider.GetComponent<Rigidbody>().AddExplosionForce(normDist, explPosition, this.explosiveRadius, 3);
                }
            }
        }
        // customSound overrides any clip chosen above. If emitSound is off, the clip left from
        // earlier is used, and with no clip RunSound does nothing, so no camera shake happens
        // either.
        if (this.emitSound || this.cameraShake > 0)
        {
            this.playSound = true;
            if (this.customSound != null)
            {
                this.useSoundFile = this.customSound;
            }
            this.RunSound(this.useSoundFile);
        }
        // The renderer is hidden at once, and Update destroys the object 0.5 seconds later.
        if (this.dieOnDetonation)
        {
            if (this.detonationObject.GetComponent<Renderer>() != null)
            {
                this.detonationObject.GetComponent<Renderer>().enabled = false;
            }
            this.destroyObject = true;
        }
    }
    /// <summary>
    /// hasSounded limits this to one sound per detonation until the reset. A positive
    /// customSoundRange replaces maxSoundRange, and the controller's AddSound coroutine runs on
    /// this object.
    /// </summary>
    public virtual void RunSound(AudioClip sndFile)
    {
        if (sndFile != null && this.playSound && !this.hasSounded)
        {
            float sndRange = maxSoundRange;
            if (this.customSoundRange > 0)
            {
                sndRange = this.customSoundRange;
            }
            this.StartCoroutine(this.explosionControl.AddSound(true, this.cameraShake, transform.position, new Vector3(1, 1, 0), sndFile, sndRange));
            this.hasSounded = true;
            this.waitingForSound = false;
            this.playSound = false;
        }
    }
    public virtual void Main()
    {
    }
}
