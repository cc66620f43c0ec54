/*
 * Moves an object along a chain of road segments at a constant scalar speed on every physics step.
 * Init stores speed and rotation mode, then SetRoadSegment caches either a straight line's start
 * point and direction or a curve's sampled point and angle arrays. Each physics step spends its
 * time across one or more segments. When the current segment is used up, the mover goes on to the
 * next segment, or fires onEndOfSegments and clears the segment at the last one. A clear segment
 * or a physics pause stops all movement.
 */
using UnityEngine;

public class RoadSegmentMover : MonoBehaviour
{
	private float scalarVelocity = 0;
	private float distanceCovered = 0;

	public RoadSegment segment = null;

	public float segmentDistanceCovered = 0;
	/// <summary>
	/// Chooses between the line formula and the sampled curve arrays; SetRoadSegment sets it each
	/// time.
	/// </summary>
	bool linearSegment = true;

	float linCos = 0;
	float linSin = 0;
	
	float linStartX = 0;
	float linStartY = 0;
	float segmentLength = 0;

	public Vector3 temp = new Vector3(0,0,0);

	public float[] xPoints = null;
	public float[] yPoints = null;
	public float[] angles = null;
	public int bezNbPoints = 0;
	
	/// <summary>
	/// The movement step reads this for z and rotation, and only Init assigns it.
	/// </summary>
	public Transform myTransform = null;
	
	protected float timeSinceContact = 0;

	bool rotate = true;

	/// <summary>
	/// Speed and rotate must be set before SetRoadSegment, which reads this.rotate.
	/// </summary>
	public void Init(RoadSegment segment, float distanceInSegment, float speed, bool rotate) {

		scalarVelocity = speed;
		this.rotate = rotate;
		SetRoadSegment(segment, distanceInSegment);
		
		myTransform = transform;
	}

	void FixedUpdate()
	{
		if (BaseVehicle.pausePhysics || segment == null)
			return;

		MoveShitKinetic();
	}

	protected void MoveShitKinetic()
	{
		// The loop spends this time budget across segment boundaries so that no part of a step is
		// lost at a joint.
		float timeLeftInThisFrame = Time.fixedDeltaTime;

		Vector3 newPos = transform.position;

		do
		{
			if (BaseVehicle.pausePhysics || segment == null)
				return;

			float timePassedInThisMovement = timeLeftInThisFrame;
			float distToCover = scalarVelocity * timeLeftInThisFrame;

			if (distToCover + segmentDistanceCovered > segmentLength)
			{
				// The segment end is reached partway through, so only the matching share of time
				// is spent. With speed 10 and step 0.02, the wanted distance is 0.2; if 0.05 is
				// left, 0.005 s is spent here and 0.015 s goes to the next segment.
				timePassedInThisMovement = timeLeftInThisFrame * (segmentLength - segmentDistanceCovered) / distToCover; 
				distToCover = segmentLength - segmentDistanceCovered;
			}

			if (linearSegment)
			{
				segmentDistanceCovered += distToCover;
				newPos.x = segmentDistanceCovered * linCos + linStartX;
				newPos.y = segmentDistanceCovered * linSin + linStartY;
				newPos.z = myTransform.position.z;
			}
			else
			{
				// find out where on the bezier path we are (+1 cm? =? +1 index )
				int index = Mathf.FloorToInt((segmentDistanceCovered) * 100f);
				if (index < 0)
					index = 0;
				
				float newSegDist = segmentDistanceCovered + distToCover;
				if (newSegDist > segmentLength)
					newSegDist = segmentLength;

				int newIndex = Mathf.FloorToInt(newSegDist * 100f);
				// Clamped so the last sample is used when the distance rounds past the array.
				if (newIndex >= bezNbPoints)
					newIndex = bezNbPoints - 1;

				newPos.x = xPoints[newIndex];
				newPos.y = yPoints[newIndex];
				newPos.z = myTransform.position.z;

				// The rotation is rebuilt only when the sampled angle changes, which avoids
				// resetting it on every step.
				if(rotate && angles[index] != angles[newIndex])
				{
					myTransform.rotation = Quaternion.identity;
                    myTransform.Rotate(0, 0, angles[newIndex]);
				}
				segmentDistanceCovered = newSegDist;
			}

			if (segmentDistanceCovered >= segmentLength)
			{
				// This may load the next segment or set segment to null, and a null segment ends
				// the loop.
				ProcessEndOfSegment();
			}

			timeLeftInThisFrame -= timePassedInThisMovement; 

		} while(timeLeftInThisFrame > 0 && segment != null);

		if (BaseVehicle.pausePhysics)
			return;

		// The position is written once per step, after all segment hops.
		transform.position = newPos;


	}

	public delegate void EndOfSegmentsDelegate();
	public EndOfSegmentsDelegate onEndOfSegments;

	/// <summary>
	/// At the last segment the callback runs before segment is cleared, so FixedUpdate does nothing
	/// afterwards.
	/// </summary>
	protected void ProcessEndOfSegment()
	{
		if (segment.IsLastSegment())
		{
			if (onEndOfSegments != null)
				onEndOfSegments();

			segment = null;
		}
		else
		{
			SetRoadSegment(segment.GetNextSegment());
		}
	}

	/// <summary>
	/// The distance starts at distanceInSegment; segment hops pass 0, so they start at the
	/// beginning.
	/// </summary>
	public virtual void SetRoadSegment(RoadSegment newSegment, float distanceInSegment = 0)
	{
		segment = newSegment;
		segmentDistanceCovered = distanceInSegment;

		if(rotate)
		{
			transform.rotation = Quaternion.identity;

			//use rotation form the new segment!
			transform.Rotate (0, 0, segment.GetAngleAtStart());
		}

		if (newSegment.GetCurveType() == RoadSegment.CurveType.linear)
		{
			linearSegment = true;
			linCos = newSegment.GetCosAt(0);
			linSin = newSegment.GetSinAt(0);
			
			linStartX = newSegment.GetStartX();
			linStartY = newSegment.GetStartY();
			segmentLength = newSegment.Length();
		}
		else
		{
			linearSegment = false;
			segmentLength = segment.Length();

			xPoints = segment.GetXArray();
			yPoints = segment.GetYArray();
			angles = segment.GetAngleArray();
		    bezNbPoints = segment.GetNbPointsInCurve();
		}
	}

	public void ClearSegment()
	{
		segment = null;
	}

	void OnTriggerEnter(Collider collider)
	{
		// A layer sensor moves the object to the z value stored in the sensor's data, keeping x
		// and y.
		if (collider.gameObject.tag == "ChangeLayerSensor")
		{
			float newZ = collider.gameObject.GetComponent<ChangeLayerSensorData>().z;
			if (transform.position.z != newZ)
			{
				transform.Translate(0, 0, newZ - transform.position.z);
			}
		}
	}
}
