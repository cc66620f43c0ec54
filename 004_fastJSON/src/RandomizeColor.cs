using UnityEngine;

public class RandomizeColor : MonoBehaviour {
	
	private GUITexture me;
	float count = 0;
	
	// Use this for initialization
	void Start () {
		me =(GUITexture) this.gameObject.GetComponent ("GUITexture");
	}
	
	// Update is called once per frame
	void Update () {
		if(me != null)
		{
			count += Time.deltaTime;
			// Recolours at most once per frame, after more than 0.1 s has built up. Each channel
			// stays within 0.1 to 0.9.
			if(count > 0.1f)
			{
				count = 0;
				me.color = new Color(Random.Range(0.1f,0.9f),Random.Range(0.1f,0.9f),Random.Range(0.1f,0.9f));
			}
		}
	}
}
