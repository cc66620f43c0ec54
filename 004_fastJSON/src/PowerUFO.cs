using UnityEngine;

/// <summary>
/// This component does nothing yet. Start and Update are empty.
/// </summary>
public class PowerUFO : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
