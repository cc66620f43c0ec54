/*
 * Loading overlay with static Show and Hide, which act on the most recently awakened instance. The
 * overlay starts hidden.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour {

	private static LoadingScreen ins;
	public UITweener fader;

	void Awake () {
		ins = this;
		Hide();
	}
	
	public static void Show()
	{
		ins.gameObject.SetActive(true);
	}
	
	public static void Hide()
	{
		ins.gameObject.SetActive(false);
	}

}
