using Prime31;
using UnityEngine;

/// <summary>
/// Dialog Button
/// </summary>
public class DialogButton : MonoBehaviour
{
	// GameObjects
	private UILabel			label;
	private UISprite		background;
	
	/// <summary>
	/// Init components
	/// </summary>
	private void Awake()
	{
		// Finds direct children named exactly "Label" and "Background"; renaming them breaks this
		// lookup.
		label = transform.Find("Label").GetComponent<UILabel>();
		background = transform.Find("Background").GetComponent<UISprite>();
		
		if (label == null || background == null) {
			throw new UnityException("Missing required elements");
		}
	}
	
	/// <summary>
	/// Set the button's text
	/// </summary>
	public void SetText(string text)
	{
		// Only works after Awake has assigned label.
		label.text = text;
	}	
}
