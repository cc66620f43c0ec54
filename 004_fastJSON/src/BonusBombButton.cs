/*
 * Hooks the power-bomb item into the shared power-button behaviour; Awake records the instance so
 * static GetPosition can read it, and Start looks the item up before Init.
 */
using UnityEngine;
using I2.Loc;

public class BonusBombButton : IPowerButton {

	static BonusBombButton ins;
	
	// Use this for initialization
	void Awake() {
		ins = this;
	}

	void Start() {
		relatedItem = ItemMaster.GetItemById("power-bomb");
		Init();
	}
	
	public override void Init() {
		base.Init();
	}
	
	void OnDestroy() {
		OnDestroyInternal();
	}
	
	public override void OnButton() {
	}
	
	public static void OnBombPlaced(Vector3 worldPos) {
	}
	
	public override void ActivateButton() {
	}
	
	public override void DeactivateButton() {
	}

	public static Vector3 GetPosition() {
		return ins.gameObject.transform.position;
	}
}
