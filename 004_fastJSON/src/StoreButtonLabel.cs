/*
 * Every 3 seconds from Awake, writes into the UILabel the number of store items the current cash
 * can buy, and shrinks the object to 80% scale once that count reaches 10.
 */
using UnityEngine;

public class StoreButtonLabel : MonoBehaviour {

    private Vector3 originalSize;

    void Awake() {
        InvokeRepeating("UpdateNbItems", 0f, 3f);

        originalSize = transform.localScale;
    }

    void UpdateNbItems() {
        int nItems = StoreItemMaster.GetNumberOfPurchasableItems(PlayerData.i.currentCash);
        GetComponent<UILabel>().text = nItems.ToString();

        if(nItems>=10) {
            transform.localScale = originalSize*0.8f;
        } else {
            transform.localScale = originalSize;
        }
    }
}
