/*
 * Moves a set of spotlight positions toward random points and writes them each frame into the
 * object's shared material as _SpotPosition1, _SpotPosition2 and so on. Spots are built in Awake
 * from spotStartingPositions and get their first targets in Start. They move only in play mode,
 * but their positions are still written to the material in edit mode. SecondPhase swaps in the
 * second colour pair. Each Spot slides linearly to its target over distance/spotSpeed seconds,
 * then picks a new target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode()]
public class SpotTexture : MonoBehaviour
{
	public Color spotColor;
	public Color shadowColor;
	
	public Color spotColor2;
	public Color shadowColor2;
	
	public float spotSpeed;
	
	public float range;
	
	Material spotMat;
	
	public Vector2[] spotStartingPositions;
	public List<Spot> spots;
	
	public float spotSize = 1;
	public float fadingRange = 0.1f;
	
	void Awake()
	{
		spots = new List<Spot>();
		foreach (Vector2 pos in spotStartingPositions)
		{
			Spot spot = new Spot();
			spot.spotPosition = pos;
			spots.Add(spot);
		}
	}
	
	void Start()
	{
		// Because this is the shared material, these settings reach every renderer that uses it.
		spotMat = gameObject.renderer.sharedMaterial;
		
		spotMat.SetColor("_SpotColor", spotColor);
		spotMat.SetColor("_ShadowColor", shadowColor);
		spotMat.SetFloat("_SpotSize", spotSize);
		spotMat.SetFloat("_ClipSharpness", fadingRange);
		
		foreach (Spot spot in spots)
		{
			spot.ReTarget(GetRandomPointInRange, spotSpeed);
		}
		
	}
			
	void Update()
	{
		if (Application.isPlaying)
		{
			foreach (Spot spot in spots)
			{
				spot.Update(GetRandomPointInRange, spotSpeed);
			}
		}
		
		// The shader property names are numbered from 1.
		int i = 1;
		
		foreach (Spot spot in spots)
		{
			spotMat.SetVector("_SpotPosition"+i, spot.spotPosition);
			i++;
		}
	}
	
	public void SecondPhase()
	{
		spotMat.SetColor("_SpotColor", spotColor2);
		spotMat.SetColor("_ShadowColor", shadowColor2);
	}
	
	protected Vector2 GetRandomPointInRange()
	{
		Vector2 v = UnityEngine.Random.insideUnitCircle;
		v.Scale(transform.lossyScale);
		// The point lies within a circle of radius range, scaled per axis by lossyScale. With
		// lossyScale (2,1) and range 3, x falls within ±6 and y within ±3. The point is centred on
		// zero, not on the object; ConeTargetter adds the object's position itself.
		v *= range;
		
		return v;
	}
	
	public class Spot
	{
		public Vector2 spotPosition;
		Vector2 target;
		
		Vector2 startPosition;
		
		float timer;
		float timeToReach;
		
		public UISprite cone;
		
		public void Update(Func<Vector2> GetRandomPointInRange, float spotSpeed)
		{			
			timer+=Time.deltaTime;		
			
			if (timer >= timeToReach)
			{
				ReTarget(GetRandomPointInRange, spotSpeed);
			}
			
			// timer/timeToReach reaches 1 on arrival. After a retarget the timer restarts at 0, so
			// the lerp begins from the new start position.
			spotPosition = Vector3.Lerp(startPosition, target, timer/timeToReach);
		}
		
		public void ReTarget(Func<Vector2> GetRandomPointInRange, float spotSpeed)
		{
			target = GetRandomPointInRange();
			startPosition = spotPosition;
			
			float dist = Vector3.Distance(startPosition, target);
			
			// For example, a distance of 4 at a spotSpeed of 2 takes 2 seconds.
			timeToReach = dist / spotSpeed;
			timer = 0;
		}
	}
}
