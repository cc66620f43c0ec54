using UnityEngine;
using I2.Loc;

public class ObjectiveConsumableDisplay : MonoBehaviour
{
	public UILabel label;
	public string itemId;
	Item item;
	int itemCount;
	public GameObject plus;
	public GameObject goCountLabel;

	void Start()
	{
		item = ItemMaster.GetItemById(itemId);
		// With no matching item the display removes itself and stops updating at once, since the
		// destroy waits for the end of the frame; so Update never runs with a null item.
		if (item == null)
		{
			Destroy(gameObject);
			enabled = false;
		}
		else
		{
			UpdateLabel();
		}
	}

	void Update()
	{
		// Relabels only when the stored count changes, not every frame.
		if (itemCount != item.pd.quantity)
		{
			UpdateLabel();	
		}
	}

	void UpdateLabel()
	{
		if (!item.unlocked)
		{
			GetComponent<UISprite>().spriteName = "store_icon_lock" ;
			plus.SetActive(false);
			goCountLabel.SetActive(false);
		}
		else
		{
			if (item.pd.quantity > 0)
			{
				label.text = item.pd.quantity.ToString();
			}
			else
			{
				label.text = "-";
			}
		}
		// Recorded even while locked, which stops Update from refreshing again.
		itemCount = item.pd.quantity;
	}

	void OnClick()
	{
		SceneTransitions.ToStore(SceneGameManager.i, StoreTabs.Power);
	}
}
