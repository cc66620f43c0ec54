using UnityEngine;

public class VolumeControl : MonoBehaviour {

	public bool music;
	public UILabel label;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Volumes move in steps of 0.2, so 0.6 displays as 3 on a 0 to 5 scale.
        if (music)
            label.text = Mathf.RoundToInt(SolvaRaAudioManager.musicVolume / 0.2f).ToString();
        else
            label.text = Mathf.RoundToInt(SolvaRaAudioManager.sfxVolume / 0.2f).ToString();
	}
}
