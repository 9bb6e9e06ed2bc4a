/*
 * Negates the Animator's Index integer on each ChangeAnimation call, toggling its sign; zero stays
 * zero.
 */
using UnityEngine;
using System;
using UnityEngine.Advertisements;


public class AnimMessanger : MonoBehaviour
{


    public Animator anim; 

    public void ChangeAnimation()
    {
        anim.SetInteger("Index", anim.GetInteger("Index") * -1);
    }


    void Update ()
    {
		
	}


  
	
}
