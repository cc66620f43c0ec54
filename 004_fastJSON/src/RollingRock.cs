/*
 * Each physics step adds rollTorque as angular acceleration about the Z axis.
 */
using UnityEngine;

public class RollingRock : MonoBehaviour {
	public float rollTorque = 0.0f;
	
	void FixedUpdate () {
		rigidbody.AddTorque(0.0f,0.0f, rollTorque, ForceMode.Acceleration);
	}
}
