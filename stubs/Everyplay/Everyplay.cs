// Stand-in for the Everyplay gameplay-recording plug-in: recording is supported; it keeps the recording state
// (recording, paused, stopped) and prints each change; a stopped recording gives a blank thumbnail, and playing it
// back prints the metadata (title, score) the game set for it. No video is made.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Everyplay
{
	static bool recording;
	static bool paused;
	static bool recorded;
	static Dictionary<string, object> metadata = new Dictionary<string, object>();

	public static bool IsRecordingSupported()
	{
		return true;
	}

	public static void StartRecording()
	{
		recording = true;
		paused = false;
		recorded = false;
		metadata.Clear();
		Debug.Log("Everyplay: recording");
	}

	public static void StopRecording()
	{
		if (!recording)
			return;
		recording = false;
		paused = false;
		recorded = true;
		Debug.Log("Everyplay: recording stopped");
	}

	public static void PauseRecording()
	{
		if (!recording || paused)
			return;
		paused = true;
		Debug.Log("Everyplay: recording paused");
	}

	public static void ResumeRecording()
	{
		if (!paused)
			return;
		paused = false;
		Debug.Log("Everyplay: recording resumed");
	}

	public static void SetMetadata(string key, object value)
	{
		metadata[key] = value;
	}

	// The last recording's thumbnail: blank, as nothing is drawn; null when nothing was recorded.
	public static Texture2D TakeThumbnail()
	{
		return recorded ? new Texture2D(128, 72, TextureFormat.RGB24, false) : null;
	}

	public static void PlayLastRecording()
	{
		if (!recorded)
		{
			Debug.Log("Everyplay: no recording to play");
			return;
		}
		Debug.Log("Everyplay: playing the last recording, " + string.Join(", ", metadata.Select(m => m.Key + " " + m.Value)));
	}
}
