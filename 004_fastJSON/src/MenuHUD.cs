/*
 * Shows or hides the menu's back, endless and dots objects according to the menu state passed to
 * UpdateState; the store button is turned on in every state.
 */
using UnityEngine;

public class MenuHUD : MonoBehaviour {

	public GameObject buttonBack;
	public GameObject buttonEndless;
	public GameObject buttonStore;
	public GameObject dots;
	
	public void UpdateState(MenuGameManager.MenuState state){
		buttonBack.SetActive(state == MenuGameManager.MenuState.CHALLENGES || state == MenuGameManager.MenuState.MISSION_PACK);
		buttonEndless.SetActive(state == MenuGameManager.MenuState.MISSION_PACK);
		buttonStore.SetActive(true);
		dots.SetActive(state == MenuGameManager.MenuState.CHALLENGES);
	}
	
}
