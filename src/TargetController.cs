/*
 * Drives an animated target through its Animator's "Index" integer: each call to ItHits increments
 * a counter, and once the counter has reached maxHit the target sets Index to 1 for waitingTime
 * seconds, then back to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TargetController : MonoBehaviour
{
    public int maxHit = 5;
    public Animator anim;
    int hits;
    public float startingTime = 1f;
    public float waitingTime = 3f;
    public bool shouldbeRotateFirst;

    // Start is called before the first frame update
    void Start()
    {
        if (!anim)
        { anim = GetComponent<Animator>(); }
        if (shouldbeRotateFirst)
        { StartCoroutine(RotateFirst()); }
    }
    private void ItHits()
    {
        if (hits >= maxHit)
        {
            // Setting -1 lets the increment below leave the count at 0. With maxHit 5, calls one
            // to five raise hits to 5, and the sixth call starts the rotation.
            hits = -1;
            StartCoroutine(RotateOut());
        }
        hits++;
    }
    IEnumerator RotateFirst()
    {
        anim.SetInteger("Index", 1);
        yield return new WaitForSeconds(startingTime);
        anim.SetInteger("Index", 0);
    }
    IEnumerator RotateOut()
    {
        anim.SetInteger("Index", 1);
        yield return new WaitForSeconds(waitingTime);
        anim.SetInteger("Index", 0);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
