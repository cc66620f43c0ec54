/*
 * Draws one coin-store row from its StoreItem and forwards clicks. Start points the button at
 * Clicked and draws the row; UpdateItem runs again whenever the builder calls UpdateList after a
 * purchase attempt. Clicked passes the result of item.GetFirstNotOwned to onClick and does nothing
 * when that result is null.
 */
using UnityEngine;
using System.Collections.Generic;

public class VirtualStoreItem : MonoBehaviour
{
	public StoreItem item;
	public VirtualStoreItemClickDelegate onClick;
	public UILabel labelOwned;
	public UILabel labelPrice;
	public UILabel labelDescription;
	public UILabel labelName;
	public UISprite image;
	public UISprite coins;
	public UISlider progressBar;
	
	void Start () 
	{
		GetComponent<UIButtonMessage>().functionName = "Clicked";
		GetComponent<UIButtonMessage>().target = gameObject;
		UpdateItem();
	}
	
	public void Clicked()
	{		
		StoreItem curItem = item.GetFirstNotOwned();
		
		if (onClick != null && curItem != null)
		{
			onClick(curItem);
		}
	}
	
	public void UpdateItem()
	{
		labelName.text = item.data.name;
        if (item.data.id.StartsWith("unlock-challenge"))
        {
            int worldId = -1;
            // A suffix such as 01 gives world 1; a suffix of -1 parses to -1 and skips this
            // branch, leaving the description as it was, while a non-numeric suffix gives 0.
            int.TryParse(item.data.id.Substring(item.data.id.Length - 2), out worldId);
            if (worldId >= 0)
            {
                // World 0 gets the first name and every other world the second; the description
                // then names the world and the first locked challenge's mission number.
                string worldName = worldId == 0 ? "\"Guardian Angel\"" : "\"Devil's Advocate\"";
                List<Challenge> cs = ChallengeMaster.GetChallengesByWorld(worldId);
                if (cs != null)
                {
                    foreach (Challenge c in cs)
                    {
                        if (!c.IsUnlocked())
                        {
                            labelDescription.text = item.data.description.Replace("__WORLD__", worldName).Replace("__CHALLENGE__", c.GetMissionNumber().ToString());
                            break;
                        }
                    }
                }
            }
        }
        else
            labelDescription.text = item.data.description;
		// Falls back to the default icon when the atlas has no sprite by that name.
		if (image.atlas.GetSprite(item.data.spriteName) == null)
		{
			image.spriteName = "store-default-icon";
		}
		else
		{
			image.spriteName = item.data.spriteName;
		}
		
		
		if (!item.unlocked)
		{		
			progressBar.gameObject.SetActiveRecursively(false);			
			labelPrice.text = "Locked";
            labelOwned.gameObject.active = false;
            // This text replaces the description set above; stored indexes are shown one-based, so
            // world 0 with levelToUnlock 4 reads challenge 1-5.
            if (item.item.data.unlockWorldId < 0)
				labelDescription.text = "Unlock by completing " + item.item.data.levelToUnlock + " challenges";
			else if (item.item.data.unlockOnLevelStart)
				labelDescription.text = "Unlock at challenge #" + (item.item.data.levelToUnlock+1);
			else
				labelDescription.text = "Unlock by completing challenge " + (item.item.data.unlockWorldId+1) + "-" + (item.item.data.levelToUnlock+1);
			coins.gameObject.active = false;
		}
		else
		{
			coins.gameObject.active = true;
			// Add one to children count because main item does not count.
			if (item.data.consumable)
			{
				progressBar.gameObject.SetActiveRecursively(false);
				labelPrice.text = item.data.price.ToString();
				labelOwned.gameObject.active = true;
				labelOwned.text = "(" + item.item.pd.quantity + ")";
			}
			else
			{
				progressBar.gameObject.SetActiveRecursively(true);
				labelOwned.gameObject.active = false;
				StoreItem curItem = item.GetFirstNotOwned();

				// With no next item to buy, the bar is shown full and the price, description and
				// coin icon are hidden.
				if (curItem == null)
				{
					labelPrice.gameObject.active = false;
					progressBar.numberOfSteps = 2;
					progressBar.sliderValue = 1f;
					labelDescription.gameObject.active = false;
					coins.gameObject.active = false;
				}
				else
				{
					labelPrice.gameObject.active = true;
					labelDescription.gameObject.active = true;
					labelPrice.text = curItem.data.price.ToString();
					// With 3 children and 1 owned, the bar has 5 steps and sits at 1 / 4 = 0.25.
					progressBar.numberOfSteps = item.children.Count + 2;		
					progressBar.sliderValue = (float)item.CountOwnedChildren() / (item.children.Count+1);
					labelDescription.text = curItem.data.description;
				}
				
                

			}
		}		
	}
	
	public delegate void VirtualStoreItemClickDelegate(StoreItem item);
}
