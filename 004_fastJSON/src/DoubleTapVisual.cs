/*
 * Shows the label and no-sign together when the action is unavailable, and hides both when
 * available.
 */
using UnityEngine;

public class DoubleTapVisual : MonoBehaviour {
		
	public SpriteText label;
	public GameObject noSign;
	public void UpdateState(bool available) {
		if (available) {
			label.gameObject.SetActive(false);
			noSign.gameObject.SetActive(false);
		}
		else {
			label.gameObject.SetActive(true);
			noSign.gameObject.SetActive(true);
		}
	}
}
