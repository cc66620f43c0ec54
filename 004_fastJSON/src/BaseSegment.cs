/*
 * Defines the abstract road segment a vehicle travels along. Subclasses supply position, angle,
 * trig values and precomputed arrays sampled by a float index, plus crash velocity and the link to
 * the next segment.
 */
using UnityEngine;
public abstract class BaseSegment {
	public 	const float INDEX_PER_POINTS = 100f;
	public abstract Vector3 GetCrashVelocity(BaseVehicle c);
	public abstract BaseSegment.CurveType GetCurveType ();
	/// <summary>
	/// Each start accessor reads the matching abstract indexed getter at index 0, so a subclass
	/// only has to implement the indexed forms.
	/// </summary>
	public float GetAngleAtStart(){
		return GetAngleAt(0f);
	}
	public float GetStartX(){
		return GetXAt(0f);
	}
	public float GetStartY(){
		return GetYAt(0f);
	}
	public abstract float GetXAt(float index);
	public abstract float GetYAt(float index);
	public abstract float Length ();
	public abstract float GetAngleAt(float index);
	public abstract float GetCosAt(float index);
	public abstract float GetSinAt(float index);
	public abstract float[] GetAngleArray();
	public abstract Quaternion[] GetQuaternionArray ();
	public abstract float[] GetCosArray ();
	public abstract float[] GetSinArray ();
	public abstract float[] GetXArray ();
	public abstract float[] GetYArray ();
	public abstract int GetNbPointsInCurve();
	public abstract bool IsLastSegment();
	public abstract BaseSegment GetNextSegment();
	public abstract bool DeleteCarOnReachingEndOfRoad();
	public enum CurveType {
		Linear,
		Bezier
	}
}
