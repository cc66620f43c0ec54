/*
 * Shows how many store items current cash can buy, or a dash for none; clicking opens the store.
 */
using UnityEngine;
using I2.Loc;

public class ObjectiveStoreDisplay : MonoBehaviour
{
	public UILabel label;

	void Start()
	{
		int count = StoreItemMaster.GetNumberOfPurchasableItems(PlayerData.i.currentCash);
		if (count == 0)
		{
			label.text = "-";
		}
		else
		{
			label.text = count.ToString();
		}
	}

	void OnClick()
	{
		SceneTransitions.ToStore(SceneGameManager.i);
	}
}
