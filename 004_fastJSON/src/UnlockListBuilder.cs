/*
 * Lists every unlockable as a row from the listItem prefab, ordered by ascending levelToUnlock,
 * then has the UITable lay them out.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class UnlockListBuilder : MonoBehaviour 
{
	public GameObject listItem;
	public UIDraggableCamera draggableCamera;

	void Start () 
	{
		List<Item> sortedItems = new List<Item>(ItemMaster.dicUnlockables.Values.OrderBy(u => u.data.levelToUnlock));
		foreach (Item u in sortedItems)
		{
			// Rows get no click callback, so clicking one does nothing.
			AddItem(null, u);
		}
		GetComponent<UITable>().Reposition();
	}
	
	void AddItem(StoreItemClickDelegate onClick, Item u)
	{
		UnlockItem item = (Instantiate(listItem) as GameObject).GetComponent<UnlockItem>();
		item.unlockable = u;
		item.onClick = onClick;
		item.GetComponent<UIDragCamera>().draggableCamera = draggableCamera;
		item.transform.parent = transform;
	}
	
	void Update () 
	{
		
	}
}
