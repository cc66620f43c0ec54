/*
 * Holds an unlockable item; Clicked runs the optional callback when set.
 */
using UnityEngine;

public class UnlockItem : MonoBehaviour
{
	public Item unlockable;
	public StoreItemClickDelegate onClick;

	void Start () 
	{

	}
	
	public void Clicked()
	{
		if (onClick != null)
		{
			onClick();
		}
	}
}
