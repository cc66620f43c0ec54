using UnityEngine;

public class Floating : MonoBehaviour
{
	public float speed = 1.0f;
	public Vector3 range = new Vector3(50, 50, 50);
	
	Vector3 originalPosition;
	Vector3 originalOffset;
		                	
	// Use this for initialization
	void Start()
	{		
		originalPosition = transform.localPosition;
		
		// On x,y & z, provide the base noise, which will be modified by range
		originalOffset = Vector3.Scale(SmoothRandom.GetVector3(speed), range);
	}
	
	// Update is called once per frame
	void Update()
	{		
		// Subtracting the first noise sample makes the object start exactly at its original
		// position. After that it drifts by the change in the noise, scaled by range.
		transform.localPosition = originalPosition - originalOffset + Vector3.Scale(SmoothRandom.GetVector3(speed), range);		
	}
}
