/*
 * Every 0.5 to 1.5 times delay seconds, queues three rotations. The first turns to angle over half
 * the duration, the second swings to -angle over a full duration, and the third returns to zero
 * over half a duration. Each starts where the previous one ends, so one wiggle lasts twice the
 * duration.
 */
using UnityEngine;
using System;

public class WiggleAnim : MonoBehaviour
{
	public Vector3 angle;
	public float delay = 5;
	
	public float duration = 0.1f;
	
	private float timer;
	
	void Start()
	{
		SetTimer();
	}
	
	void SetTimer()
	{
		// With the default delay of 5, the wait falls between 2.5 and 7.5 seconds.
		timer = UnityEngine.Random.Range(0.5f, 1.5f) * delay;
	}
	
	// Update is called once per frame
	void Update()
	{		
		timer -= Time.deltaTime;
		
		if (timer <= 0)
		{
			SetTimer();
			
			AnimateRotation.Do(gameObject
				, EZAnimation.ANIM_MODE.To
				, angle
				, new EZAnimation.Interpolator(EZAnimation.elasticInOut)
				, duration/2.0f
				);
			
			AnimateRotation.Do(gameObject
				, EZAnimation.ANIM_MODE.To
				, -angle
				, new EZAnimation.Interpolator(EZAnimation.elasticInOut)
				, duration
				, duration/2.0f);
			
			AnimateRotation.Do(gameObject
				, EZAnimation.ANIM_MODE.To
				, Vector3.zero
				, new EZAnimation.Interpolator(EZAnimation.elasticInOut)
				, duration/2.0f
				, duration*3.0f/2.0f);
		}
	}
}
