// Stand-in helper shared by the plug-in stand-ins (no vendor's code): runs a stand-in's answer on the next frame,
// as the real SDKs answer asynchronously, from a hidden object kept across scene loads.
using System;
using System.Collections;
using UnityEngine;

internal class NextFrame : MonoBehaviour
{
	static NextFrame runner;

	public static void Run(Action answer)
	{
		if (runner == null)
		{
			GameObject go = new GameObject("~PlugInStandIns");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<NextFrame>();
		}
		runner.StartCoroutine(After(answer));
	}

	static IEnumerator After(Action answer)
	{
		yield return null;
		answer();
	}
}
