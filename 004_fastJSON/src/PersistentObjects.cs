/*
 * MonoBehaviour whose Awake and Start do nothing when run.
 */
using UnityEngine;

public class PersistentObjects : MonoBehaviour {

	private bool previouslyInitialized = true;
	

	void Awake ()
	{
	}


	void Start ()
	{
		if (!previouslyInitialized) {
		}
	}

}
