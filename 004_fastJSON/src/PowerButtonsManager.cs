/*
 * Singleton that collects power buttons registered through IPowerButton.Register, and slides the
 * whole panel in or out by playing its TweenPosition forwards or backwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerButtonsManager : MonoBehaviour {

	public static PowerButtonsManager ins;

	List<IPowerButton> buttons;
	
	[System.Serializable]
	public class PowerButton {
		public GameObject button;
		public SpriteText counter;
		public GameObject cancelButton;
	}
	
	void Awake () {
		ins = this;
		// The list exists only after Awake, so registration must come after it.
		buttons = new List<IPowerButton>();
	}
	
	public void RegisterButton(IPowerButton button) {
		buttons.Add(button);
	}

	public static void OnGameOver() {
	}
	
	public void UpdateButtons() {
	}

	public static void BringIn () {
		ins.GetComponent<TweenPosition>().Play(true);
	}
	
	public static void Dismiss () {
		ins.GetComponent<TweenPosition>().Play(false);
	}
}
