/*
 * Makes a debris object fall harder than normal gravity and destroys it after a slightly
 * randomised lifetime.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
[Serializable]
public class Object_Debris : MonoBehaviour
{
    /// <summary>
    /// Lifetime in seconds; a value of zero or less keeps the object indefinitely.
    /// </summary>
    public float stopTime;
    public float liveTime;
    public float gravityMultiplier;
    public Object_Debris()
    {
        this.stopTime = 2;
        this.gravityMultiplier = 1;
    }
    public virtual void Start()
    {
        // A 2-second stopTime becomes 2 to 2.4 seconds.
        this.stopTime *= Random.Range(1, 1.2F);
        if (GetComponent<Rigidbody>() != null)
        {
            // A one-time extra push of gravity × mass × gravityMultiplier.
            GetComponent<Rigidbody>().AddForce(Physics.gravity * (GetComponent<Rigidbody>().mass * this.gravityMultiplier));
        }
    }
    public virtual void Update()
    {
        if (GetComponent<Rigidbody>() != null)
        {
            // An added half-gravity force each frame, so the extra pull depends on frame rate.
            GetComponent<Rigidbody>().AddForce(Physics.gravity * (GetComponent<Rigidbody>().mass * 0.5F));
        }
        if (this.stopTime > 0)
        {
            this.liveTime += Time.deltaTime;
            if (this.liveTime > this.stopTime)
            {
                Destroy(gameObject);
            }
        }
    }
    public virtual void Main()
    {
    }
}
