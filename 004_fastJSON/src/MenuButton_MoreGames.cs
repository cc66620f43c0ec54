/// <summary>
/// Hides itself when Globals.moreAppsEnabled is false; a click calls AdController.MoreGames.
/// </summary>
public class MenuButton_MoreGames : UnityEngine.MonoBehaviour
{
	private void Start ()
	{
		if (!Globals.moreAppsEnabled) {
			gameObject.SetActive (false);
		}
	}

	private void OnClick ()
	{
		AdController.MoreGames ();
	}
}
