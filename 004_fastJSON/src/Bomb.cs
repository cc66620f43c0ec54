using UnityEngine;

public class Bomb : MonoBehaviour {

	float timer = 3;
	public PackedSprite spriteWatch;	

	// Use this for initialization
	void Start () {
		// The watch frame shows whole seconds left, held between 0 and 2.
		spriteWatch.SetFrame(0, Mathf.Clamp((int)(timer),0, 2));
	}
	
	// Update is called once per frame
	void Update () {
		Debug.Log(timer);
		timer -= Time.deltaTime;
		spriteWatch.SetFrame(0, Mathf.Clamp((int)(timer),0, 2));
		if (timer < 0) {
			Destroy(gameObject);
		}
	}
}
