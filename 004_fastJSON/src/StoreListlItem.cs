/*
 * Fills and drives one store row, bound by SetItem to either an IAP item or a virtual store item.
 * UpdateItem, called in Start and by the list, redraws the labels, icon, price, sold stamp and
 * progress bar from the bound item's current state. A click is forwarded to StoreController: IAP
 * items as they are, virtual items as their first not-owned entry. Texts come from localization
 * keys built from item ids, with dashes turned into underscores.
 */
using UnityEngine;
using I2.Loc;

public class StoreListlItem : MonoBehaviour {

    const string dash = "-";
    const string underscore = "_";

    public UILabel labelOwned;
    public UILabel labelPrice;
    public UILabel labelDescription;
    public UILabel labelName;
    public UILabel specialOffer;
    public UISprite image;
    public UISprite coins;
    public UISlider progressBar;
    public GameObject goSoldStamp;

    /// <summary>
    /// Chooses which of the two item fields is used; the other is left as it was.
    /// </summary>
    private bool isIAP;
    private IAPItem iapItem;
    private StoreItem virtualItem;

    void Start () {
        UpdateItem();
	}
	
    public void SetItem(IAPItem iapItem) {
        isIAP = true;
        this.iapItem = iapItem;
    }

    public void SetItem(StoreItem storeItem) {
        isIAP = false;
        this.virtualItem = storeItem;
    }

    public virtual void UpdateItem() {
        if(isIAP) {
            UpdateIAP(this.iapItem);
        } else {
            UpdateVirtual(this.virtualItem);
        }
    }

    void OnClick() {
        if(isIAP) {
            StoreController.i.OnClick(this.iapItem);
        } else {
            // For progressive items this is the next level to buy; when all are owned, the click
            // does nothing.
            StoreItem si = this.virtualItem.GetFirstNotOwned();
            if(si != null) {
                StoreController.i.OnClick(si);
            }
        }
    }

    /// <summary>
    /// Used by StoreListBuilder to drop misconfigured rows unless AppSettings.TESTING is set.
    /// </summary>
    public bool IsItemDataValid() {
        if(isIAP) {
            return this.iapItem.HasValidStoreData();
        } else {
            return this.virtualItem.IsValid();
        }
    }

    public void UpdateVirtual(StoreItem item) {
        // In the editor, a row without an item is left as drawn.
        if(Application.isEditor && item == null) return;

        labelName.text = GetVirtualItemName(item);
        specialOffer.gameObject.SetActive(false);
        coins.gameObject.SetActive(true);

        // hardcode special items!
        if(item.data.storeItemId.StartsWith("unlock-challenge")) {
            // Challenge-unlock items show price 0 and describe the first locked challenge of the
            // world given by the id's last two characters, shown one-based as Pack N. They skip
            // the rest of the layout.
            labelPrice.text = "0";

            int world = -1;
            int.TryParse(item.data.storeItemId.Substring(item.data.storeItemId.Length-2), out world);
            if(world>=0) {
                string packName =  "Pack "+(world+1);
                var challenges = ChallengeMaster.GetChallengesByWorld(world);
                if(challenges != null) {
                    foreach(var ch in challenges) {
                        if(!ch.IsUnlocked()) {
                            labelDescription.text = item.data.description.Replace("__WORLD__", packName).Replace("__CHALLENGE__", ch.GetMissionNumber().ToString());
                            break;
                        }
                    }
                }
            }
            return;
        }

        labelDescription.text = GetVirtualItemDescription(item);

        // Falls back to the default icon when the atlas lacks the item's sprite.
        if(image.atlas.GetSprite(item.data.spriteName)!=null) {
            image.spriteName = item.data.spriteName;
        } else {
            image.spriteName = "store-default-icon";
        }

        // handle unlocking
        if(!item.unlocked) {
            // Locked items hide the price, coins, stamp and progress bar and explain how to unlock
            // instead.
            image.spriteName = "store_icon_lock";
            goSoldStamp.SetActive(false);
            progressBar.gameObject.SetActive(false);
            labelPrice.gameObject.SetActive(false);
            coins.gameObject.SetActive(false);
            coins.gameObject.SetActive(false);
            labelOwned.gameObject.SetActive(false);
            if(item.data.type == StoreItemType.RESOURCE) {
                if(item.id.StartsWith("upgrade")) {
                    labelDescription.text = ScriptLocalization.Store_UnlockByCollectingVehicle;
                } else {
                    // A negative unlockWorldId means the item unlocks by challenge count, shown as
                    // is with an s added when it is above 1. Otherwise world and level are
                    // zero-based and shown plus one.
                    if(item.item.data.unlockWorldId<0) {
                        labelDescription.text = StringExtensions.Format(ScriptLocalization.Store_UnlockByCompletingChallenges, item.item.data.levelToUnlock, (item.item.data.levelToUnlock>1 ? "s" : string.Empty));
                    } else {
                        if(item.item.data.unlockOnLevelStart) {
                            labelDescription.text = StringExtensions.Format(ScriptLocalization.Store_UnlockAtChallenge, item.item.data.levelToUnlock+1);
                        } else {
                            labelDescription.text = StringExtensions.Format(ScriptLocalization.Store_UnlockByCompletingSpecificChallenge, item.item.data.unlockWorldId+1, item.item.data.levelToUnlock+1);
                        }
                    }
                }
            } else {
                // cars unlocking
                labelDescription.text = GetCarDescription(item);
            }
        } else if(item.data.consumable) {
            // single consumables
            goSoldStamp.SetActive(false);
            // Consumables always show their price and the owned quantity.
            progressBar.gameObject.SetActive(false);
            labelPrice.gameObject.SetActive(true);
            labelPrice.text = item.data.price.ToString();
            labelOwned.gameObject.SetActive(true);
            labelOwned.text = StringExtensions.Format(ScriptLocalization.Store_OwnedLabel, item.item.pd.quantity);
        } else {
            labelOwned.gameObject.SetActive(false);
            // single-item purchases
            if(item.children.Count==0) {
                // A single item shows either the sold stamp or its price.
                progressBar.gameObject.SetActive(false);
                if(item.owned) {
                    goSoldStamp.SetActive(true);
                    labelPrice.gameObject.SetActive(false);
                    coins.gameObject.SetActive(false);
                } else {
                    goSoldStamp.SetActive(false);
                    labelPrice.gameObject.SetActive(true);
                    labelPrice.text = item.data.price.ToString();
                }
            // progressive purchases
            } else {
                // The progress bar has one step per child plus two. With 3 children and 1 owned,
                // numberOfSteps is 5 and value is 1/4 = 0.25; with all owned it becomes a full
                // two-step bar.
                progressBar.gameObject.SetActive(true);
                var first = item.GetFirstNotOwned();

                if(first==null) {
                    labelPrice.gameObject.SetActive(false);
                    coins.gameObject.SetActive(false);
                    progressBar.numberOfSteps = 2;
                    progressBar.value = 1;
                    labelDescription.text = ScriptLocalization.Store_ItemFullyUpgraded;
                    goSoldStamp.SetActive(true);
                    coins.gameObject.SetActive(false);
                } else {
                    goSoldStamp.SetActive(false);
                    labelPrice.gameObject.SetActive(true);
                    labelPrice.text = first.data.price.ToString();
                    progressBar.numberOfSteps = item.children.Count+2;
                    progressBar.value = (float)(item.CountOwnedChildren())/(item.children.Count+1);

                    // The description shows the next level to buy, not the parent item.
                    labelDescription.text = GetVirtualItemDescription(first);
                }

            }
        }
    }

    private string GetVirtualItemDescription(StoreItem current) {
        // For example, id a-b gives the key VirtualItem_Desc_a_b.
        string locKey = ScriptLocalization.Get("VirtualItem_Desc_"+current.data.storeItemId.Replace(dash, underscore));
        return locKey;
    }
    private string GetVirtualItemName(StoreItem current) {
        string locKey = ScriptLocalization.Get("VirtualItem_Name_"+current.data.storeItemId.Replace(dash, underscore));
        return locKey;
    }

    private string GetCarDescription(StoreItem current) {
        string locKey = ScriptLocalization.Get("Car_Desc_"+current.car.data.carId.Replace(dash, underscore));
        // Falls back to the car data's own description when the lookup is empty.
        if(string.IsNullOrEmpty(locKey)) {
            locKey = current.car.data.description;
        }
        return locKey;
    }

    public void UpdateIAP(IAPItem iap) {
        var ipd = iap.GetProviderData();
        specialOffer.gameObject.SetActive(false);
        coins.gameObject.SetActive(false);
        // With no provider data, the row keeps only a message that a connection is needed.
        if(ipd == null) {
            Debug.LogWarning("Cannot get IAP definition for item "+iap.id);
            labelOwned.gameObject.SetActive(false);
            progressBar.gameObject.SetActive(false);
            goSoldStamp.SetActive(false);
            labelPrice.gameObject.SetActive(false);
            labelName.text = string.Empty;
            labelDescription.text = ScriptLocalization.Store_RequiresInternet;
        } else {
            labelName.text = ipd.name;
            labelDescription.text = ipd.description;

            // Tries the sprite name, then the name with .psd appended, then the default .psd icon.
            if(image.atlas.GetSprite(iap.data.spriteName)!=null) {
                image.spriteName = iap.data.spriteName;
            } else if(image.atlas.GetSprite(iap.data.spriteName+".psd")!=null) {
                image.spriteName = iap.data.spriteName+".psd";
            } else {
                image.spriteName = "store-default-icon.psd";
            }

            labelOwned.gameObject.SetActive(false);
            progressBar.gameObject.SetActive(false);
            // Owned items show the stamp. Otherwise the price comes from provider data when a
            // Unibill id is set, and the special-offer badge appears when that id contains sale.
            // With no id, the price is hidden.
            if(iap.ipd.owned) {
                goSoldStamp.SetActive(true);
                labelPrice.gameObject.SetActive(false);
            } else if(!string.IsNullOrEmpty(iap.data.unibillItemId)) {
                goSoldStamp.SetActive(false);
                if(ipd!=null) {
                    labelPrice.text = ipd.price;
                } else {
                    if(Application.isEditor) {
                        labelPrice.text = "editor";
                    } else {
                        labelPrice.text = "??";
                    }
                }
                if(iap.data.unibillItemId.Contains("sale")) {
                    specialOffer.gameObject.SetActive(true);
                }
            } else {
                labelPrice.gameObject.SetActive(false);
            }

            // When set, ownedCountItemId names an inventory item whose quantity is shown as owned.
            if(!string.IsNullOrEmpty(iap.data.ownedCountItemId)) {
                Item realItem = ItemMaster.GetItemById(iap.data.ownedCountItemId);
                if(realItem!=null) {
                    labelOwned.gameObject.SetActive(true);
                    labelOwned.text = StringExtensions.Format(ScriptLocalization.Store_OwnedLabel, realItem.pd.quantity);
                }
            }
        }
    }
}
