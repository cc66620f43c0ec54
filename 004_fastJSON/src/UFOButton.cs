/*
 * Button that calls in a UFO by spending one ufo item. Its state records whether a UFO is on
 * screen, so a second cannot be called while one is. The count label is refreshed by polling the
 * item quantity each frame against a cached count.
 */
using UnityEngine;
using I2.Loc;

public class UFOButton : MonoBehaviour {
	
	public static UFOButton ins;
	
	enum UFOState {
		NOT_IN_PLAY = 0,
		IN_PLAY = 1,
	}
	
	UFOState ufoState;
	public UILabel labelCount;
	int ufoLeftCount;
	float checkUFOTimer;
	Item itemUfo;

	public bool IsUFOActive() {
		return ufoState == UFOState.IN_PLAY;
	}

	// Use this for initialization
	void Awake () {
		ins = this;
		ufoState = UFOState.NOT_IN_PLAY;
		itemUfo = ItemMaster.GetItemById("ufo");
		// A locked item hides the button, but Awake still runs to the end and fills the label.
		if (!itemUfo.unlocked) {
			gameObject.SetActive(false);
		}
		UpdateLabel();
	}

	void Start () {
	}

	void OnUFOCountChanged(int currentQuantity) {
		UpdateLabel();
	}
	
	void UpdateLabel() {
		labelCount.text = "x"+itemUfo.pd.quantity.ToString();
		ufoLeftCount = itemUfo.pd.quantity;
	}
	
	void OnDestroy() {
	}
	
	// Update is called once per frame
	void Update () {
		// Once the UFO leaves the screen, the button can be used again.
		if (ufoState == UFOState.IN_PLAY && !UFO.i.StillOnScreen()) {
			ufoState = UFOState.NOT_IN_PLAY;
		}

		if (itemUfo.pd.quantity != ufoLeftCount) {
			UpdateLabel();
		}
	}
		
	public void OnButton() {
		if (Globals.ufoSelectionActive || ufoState != UFOState.NOT_IN_PLAY) {
			SolvaRaAudioManager.PlayBadSelected();
			return;
		}
		if (itemUfo.pd.quantity <= 0) {
			// With none left, the simulation pauses while the purchase dialog is up and resumes in
			// its callback whatever the answer.
			SceneGameManager.i.PauseSimulation();
			DialogHelper.ShowDialog("ufo", new string[] { ScriptLocalization.UFO_AskForIAP, null, ScriptLocalization.Dialog_ButtonYes, ScriptLocalization.Dialog_ButtonNo }, DialogType.YESNO, delegate(DialogResponse response) {
				SceneGameManager.i.ResumeSimulation();
				if (response == DialogResponse.YES) {
					SceneTransitions.ToStore(SceneGameManager.i, StoreTabs.Power);
				}
			}, false, -1f, true);
			return;
		}
		SolvaRaAudioManager.PlayButton();
		itemUfo.pd.Remove(1);
		OnLocationSelected();
	}
	
	
	public static void OnLocationSelected() {
		Globals.ufoSelectionActive = false;
		ins.ufoState = UFOState.IN_PLAY;
		UFO.i.CallIn();
		PlayerData.i.incStat(StatType.UFO_USED,1);
	}
}
