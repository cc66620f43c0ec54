using UnityEngine;

/// <summary>
/// A button of the car description panel; the showroom relabels it for the selected car.
/// </summary>
public class ShowRoomButton : MonoBehaviour {
	public UILabel label;
}
