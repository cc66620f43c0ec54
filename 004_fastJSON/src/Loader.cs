/*
 * Shows a loading message and briefly forces landscape if the device is held portrait or flat. It
 * then waits for server game data to update and loads the menu scene asynchronously. Update copies
 * the static message to the label every frame, so other code can change the text.
 */
using System.Collections;
using UnityEngine;
public class Loader : MonoBehaviour {
	public static string message;
	public UILabel labelMessage;
	private IEnumerator Start(){
		Loader.message = "Loading...";
		switch (Input.deviceOrientation) {
		case DeviceOrientation.Portrait:
		case DeviceOrientation.PortraitUpsideDown:
		case DeviceOrientation.FaceUp:
		case DeviceOrientation.FaceDown:
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			yield return new WaitForSeconds(0.5f);
			Screen.orientation = ScreenOrientation.AutoRotation;
			break;
		}
		yield return StartCoroutine(ServerDataManager.UpdateGameData());
		Debug.Log ("Done with updating data");
		Application.LoadLevelAsync("Menu2");
	}
	private void Update(){
		this.labelMessage.text = Loader.message;
	}
}
