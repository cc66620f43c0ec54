/*
 * Builds one store list in Start. For each id in its StoreList it creates a row and binds it to an
 * IAP item or, failing that, a virtual store item. Rows are laid out left to right in the scroll
 * view. Unknown or invalid rows are destroyed and their slot reused. UpdateList refreshes every
 * kept row and shows the empty label when none remain.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreListBuilder : MonoBehaviour {

    public GameObject listItem;
    public UILabel labelNothingToShow;
    List<StoreListlItem> items;
    public int storeListId;
    UIScrollView scrollView;

    public int padding = 15;

    int visibleItems = 0;

    void Start() {
        scrollView = GetComponent<UIScrollView>();

        // List 99 exists only when AppSettings.TESTING is set, and it also skips the validity
        // check below.
        if(!AppSettings.TESTING && storeListId==99) {
            GameObject.Destroy(this.gameObject);
            return;
        }

        scrollView.ResetPosition();

        StoreList sl = StoreListMaster.GetStoreList(this.storeListId);
        items = new List<StoreListlItem>();
        
        int i = 0;
        foreach(string id in sl.items) {
            StoreListlItem item = AddItem("item "+i, i);

            if(IAPItemMaster.GetStoreItemById(id)!=null) {
                IAPItem iap = IAPItemMaster.GetStoreItemById(id);
                item.SetItem(iap);
            } else if(StoreItemMaster.GetStoreItemById(id)!=null) {
                item.SetItem(StoreItemMaster.GetStoreItemById(id));
            } else {
                Debug.LogWarning("Cannot locate item "+id);
                GameObject.Destroy(item.gameObject);
                item=null;
                i--; //so it doesn't leave blank spots
            }

            // hide invalid (missconfigured) items
            if(item!=null && !item.IsItemDataValid() && !AppSettings.TESTING && storeListId!=99) {
                Debug.LogWarning("Store item data is not valid: "+id);
                GameObject.Destroy(item.gameObject);
                item=null;
                i--; //so it doesn't leave blank spots
            }

            if(item!=null) items.Add(item);
            i++;
        }
        // Counts kept rows only, since each removal decremented i.
        visibleItems = i;
        scrollView.ResetPosition();
    }

    void OnEnable() {
    }

    StoreListlItem AddItem(string name, int count) {
        StoreListlItem item = (GameObject.Instantiate(listItem) as GameObject).GetComponent<StoreListlItem>();
        item.transform.position = Vector3.zero;
        item.GetComponent<UIDragScrollView>().scrollView = scrollView;
        // Reparenting keeps the world scale, so the prefab's local scale is saved and restored.
        Vector3 defaultSize = item.transform.localScale;
        item.transform.parent = this.transform;
        item.transform.localScale = defaultSize;
        // Rows sit 300 plus padding apart from the left edge of the scroll bounds: with padding
        // 15, row 2 sits 630 to its right.
        item.transform.localPosition = new Vector3(scrollView.bounds.center.x - scrollView.bounds.extents.x + (300+padding)*count, 5, 0);

        item.name = name;
        return item;
    }

    void OnClick() {
    }

    void UpdateItems() {
    }


    public void UpdateList() {
        foreach(var it in items) {
            it.UpdateItem();
        }
        labelNothingToShow.gameObject.SetActive(visibleItems <= 0);
    }
}
