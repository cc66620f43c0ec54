using UnityEngine;

/// <summary>
/// Records the gameplay for the share button through the Everyplay plug-in, which keeps the
/// recording state, gives the thumbnail and plays the recorded video.
/// </summary>
public static class EveryplayManager {

	public static bool isSupported {
		get { return Everyplay.IsRecordingSupported(); }
	}

	public static void Record () {
		if (isSupported)
			Everyplay.StartRecording();
	}

	public static void StopRecording () {
		Everyplay.StopRecording();
	}

	public static void Pause () {
		Everyplay.PauseRecording();
	}

	public static void Resume () {
		Everyplay.ResumeRecording();
	}

	public static void ShowRecordedVideo (string title, int score) {
		Everyplay.SetMetadata("title", title);
		Everyplay.SetMetadata("score", score);
		Everyplay.PlayLastRecording();
	}

	public static void DisplayThumbnail (GameObject thumbnailObject, UITexture thumbnailTexture) {
		thumbnailTexture.mainTexture = Everyplay.TakeThumbnail();
		thumbnailObject.SetActive(true);
	}
}
