/*
 * Works like the other hit-counting Animator target, except that its rotations set Index to 1 with
 * no timed return to 0. Each hit also sets the linked OtherToActive target's Index back to 0, so
 * hitting one target can bring another back in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TargetController2 : MonoBehaviour
{
    public TargetController2 OtherToActive;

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
            hits = -1;
            StartCoroutine(RotateOut());
        }
        hits++;
        // Runs on every hit, including the hit that starts this target's own rotation.
        if (OtherToActive)
        {
            OtherToActive.RoateIn();
        }
    }
    public void AnimIn()
    {
        anim.SetInteger("Index", 0);
    }

    public void AnimOut()
    {
        anim.SetInteger("Index", 1);

    }
    IEnumerator RotateFirst()
    {
        anim.SetInteger("Index", 1);
        // Waiting zero seconds leaves Index at 1. In this class only AnimIn and RoateIn set it
        // back to 0.
        yield return new WaitForSeconds(0);
    }
    IEnumerator RotateOut()
    {
        anim.SetInteger("Index", 1);
        yield return new WaitForSeconds(0f);
    }
    public void RoateIn()
    {
        anim.SetInteger("Index", 0);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
