/*
 * Pairs a tab button with one StoreListBuilder: Show and Hide swap the background sprite, set the
 * label alpha and toggle the list, and Show also refreshes it; a click activates this list's id
 * through StoreController.
 */
using UnityEngine;

public class StoreListTab : MonoBehaviour {

    public UISprite background;
    public UILabel label;

    public StoreListBuilder list;

    public Color selectedColor = new Color(1, 1f, 1f, 1.0f);
    public Color notSelectedColor = new Color(1, 1f, 1f, 0.49019608f);
	void Start () {
	  
	}

    public void Hide() {
        background.spriteName = "generic-button";
        label.color = notSelectedColor;
        list.gameObject.SetActive(false);
    }

    public void Show() {
        background.spriteName = "generic-button-active";
        label.color = selectedColor;
        list.gameObject.SetActive(true);
        list.UpdateList();
    }

    void OnClick() {
        StoreController.i.ActivateTab(list.storeListId);
    }
}
