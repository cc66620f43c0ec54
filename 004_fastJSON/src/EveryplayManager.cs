using UnityEngine;

/// <summary>
/// Records the gameplay for the share button. This platform has no video recorder, so isSupported
/// is false: recording only keeps its state and there is never a video or thumbnail to show.
/// </summary>
public static class EveryplayManager {

	private static bool recording;
	private static bool paused;

	public static bool isSupported {
		get { return false; }
	}

	public static void Record () {
		if (!isSupported)
			return;
		recording = true;
		paused = false;
	}

	public static void StopRecording () {
		recording = false;
		paused = false;
	}

	public static void Pause () {
		if (recording)
			paused = true;
	}

	public static void Resume () {
		paused = false;
	}

	public static void ShowRecordedVideo (string title, int score) {
		Debug.Log("Everyplay: no recorded video to show for " + title + " (" + score + ")");
	}

	public static void DisplayThumbnail (GameObject thumbnailObject, UITexture thumbnailTexture) {
		thumbnailObject.SetActive(false);
	}
}
