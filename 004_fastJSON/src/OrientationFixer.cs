/*
 * On start, if the device reports a portrait, face-up or face-down orientation, forces
 * landscape-left for half a second and then returns to auto-rotation.
 */
using UnityEngine;
using System.Collections;

public class OrientationFixer : MonoBehaviour {

	IEnumerator Start ()
	{
		switch (Input.deviceOrientation) {
		case DeviceOrientation.PortraitUpsideDown:
		case DeviceOrientation.Portrait:
		case DeviceOrientation.FaceDown:
		case DeviceOrientation.FaceUp:
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			yield return new WaitForSeconds (0.5f);
			Screen.orientation = ScreenOrientation.AutoRotation;
			break;
		}
	}
}
