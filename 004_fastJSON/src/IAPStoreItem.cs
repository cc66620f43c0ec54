/*
 * Shows one store row: Start copies the name, description and price set by the builder into child
 * labels and points the button at Clicked, which runs onClick if one is assigned.
 */
using UnityEngine;

public class IAPStoreItem : MonoBehaviour 
{
	public float cost;
	public string itemName;
	public string description;
	public StoreItemClickDelegate onClick;
	
	void Start () 
	{
		transform.Find("name").GetComponent<UILabel>().text = itemName;
		transform.Find("description").GetComponent<UILabel>().text = description;
		transform.Find("price").GetComponent<UILabel>().text = "$" + cost;
		GetComponent<UIButtonMessage>().functionName = "Clicked";
		GetComponent<UIButtonMessage>().target = gameObject;
	}
	
	public void Clicked()
	{
		if (onClick != null)
		{
			onClick();
		}
	}
}
