/*
 * Registers an elastic scale-up from zero to full size under "bring in" at Start, then plays it
 * each time the object becomes visible to a camera.
 */
using System;

using UnityEngine;
using Object = UnityEngine.Object;


public class ExpletiveAnim : MonoBehaviour {

	float animTime = 0.5f;
	

    void Start()
    {
        var anim = this.GetComponent<PredefAnimation> ();
        anim.AddScale ("bring in", this.gameObject, EZAnimation.ANIM_MODE.FromTo, EZAnimation.elasticOut, Vector3.zero, Vector3.one, animTime); 
    }


    void OnBecameVisible()
    {
        // Play does nothing for an unregistered name, so this relies on Start having added the
        // group first.
        this.GetComponent<PredefAnimation>().Play("bring in");
    }


}
