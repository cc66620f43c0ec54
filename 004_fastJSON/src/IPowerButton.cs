/*
 * Base behaviour for power buttons tied to an Item: Init subscribes to the item's quantity changes
 * and OnDestroyInternal unsubscribes, so subclasses call both from their own lifecycle. The
 * quantity decides whether the normal or the disabled button shows, and Activate and Deactivate
 * swap the button for its cancel button.
 */
using UnityEngine;

public class IPowerButton : MonoBehaviour {
	public UIImageButton button;
	public UIImageButton cancelButton;
	public UISprite buttonDisabled;
	public UILabel counterText;
	protected int counterValue;
	protected PowerButtonsManager powerButtonsManager;
	protected Item relatedItem;
	protected Vector3 origScale;

	public virtual void UpdateState () {
		// For locked items this leaves the buttons as they are; Init hides all three of them.
		if (relatedItem.unlocked) {
			UpdateCounterText();
			if (counterValue > 0) {
				SetControlState(true); 
			} else {
				SetControlState(false);
			}
		}
	}
	
	protected void UpdateCounterText() {
		counterText.text = counterValue.ToString();
	}

	public void OnCounterStatChanged(int quantity) {
		counterValue = quantity;
		UpdateState();
		// The scale is reset first so each punch starts from the original scale rather than from a
		// partly punched one.
		transform.localScale = origScale;
		PunchScale.Do(gameObject, new Vector3(0.7f,0.7f,0.7f), 0.4f);
	}

	public void SetControlState(bool normal) {
		if (normal) {
			button.gameObject.SetActive(true);
			button.target.spriteName = button.normalSprite;
			buttonDisabled.gameObject.SetActive(false);
		} else {
			button.gameObject.SetActive(false);
			buttonDisabled.gameObject.SetActive(true);
		}
	}

	public virtual void ActivateButton() {
		button.gameObject.SetActive(false);
		cancelButton.gameObject.SetActive(true);
	}
	
	public virtual void DeactivateButton() {
		button.gameObject.SetActive(true);
		cancelButton.gameObject.SetActive(false);	
		UpdateState();
	}
	
	public virtual void Init() {
		// Without an item the button hides itself and never subscribes, which is why
		// OnDestroyInternal also checks for null.
		if (relatedItem == null) 
		{
			gameObject.SetActive(false);
			return;
		} 
		relatedItem.pd.AddListener(OnCounterStatChanged);
		counterValue = relatedItem.pd.quantity;
		origScale = transform.localScale;	
		DeactivateButton();	
		UpdateState();
		
		if (!relatedItem.unlocked)
		{
			button.gameObject.SetActive(false);
			cancelButton.gameObject.SetActive(false);	
			buttonDisabled.gameObject.SetActive(false);
		}
	}

	public virtual void OnDestroyInternal() {
		if (relatedItem == null) return;
		relatedItem.pd.RemoveListener(OnCounterStatChanged);
	}
	
	public void Register(PowerButtonsManager manager) {
		powerButtonsManager = manager;
		manager.RegisterButton(this);
	}

	public virtual void OnGameOver() {
		DeactivateButton();
	}

	public virtual void OnButton() {
		
	}
}
