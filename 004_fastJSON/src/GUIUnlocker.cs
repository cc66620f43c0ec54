/*
 * A debug overlay that disables itself outside TESTING. It lists collectible cars as buttons
 * marked "x " when collected and "- " when not. Pressing an uncollected car force-unlocks it with
 * its reveal; pressing a collected one only clears its flag. Buttons wrap to a new row once x
 * reaches the screen width.
 */
using UnityEngine;

public class GUIUnlocker : MonoBehaviour
{
	bool unlockerOn = false;
	Rect mainButton = new Rect(400, 0, 100, 50);
	
	void Start()
	{
		if (!AppSettings.TESTING)
		{
			gameObject.SetActive(false);
		}
	}
	
	void OnGUI()
	{
		if (GUI.Button(mainButton, "Unlocker"))
		{
			unlockerOn = !unlockerOn;
		}
		
		if (unlockerOn)
		{
			int x = 0;
			int y = (int)mainButton.height;
			int w = 100;
			int h = 50;
			foreach (CarDefinition cd in CarDefinitionMaster.allCarsList)
			{
				if (!cd.data.collectible)
				{
					continue;
				}
				
				if (GUI.Button(new Rect(x, y, w, h), (cd.pd.collected?"x ":"- ")+cd.data.carId))
				{
					if(!cd.pd.collected)
					{
						CarUnlockManager.ForceUnlock(cd, null);
					}
					else
					{
						cd.pd.collected = false;
					}
				}
				x += w;
				if (x >= Screen.width)
				{
					x = 0;
					y += h;
				}
			}
		}
	}
}
