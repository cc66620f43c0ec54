using UnityEngine;

/// <summary>
/// Pages the showroom camera sideways: page n sits pageWidth*n to the right of the camera's start
/// position, in the camera's local (UI) units.
/// </summary>
public static class ShowRoomCameraController
{
	static float scrollTime = 0.3f;

	static Transform cam;
	static Vector3 origin;
	static float pageWidth;
	static int nbPages;
	static int page;

	public static void Init(Camera camera, float width, int pages)
	{
		cam = camera.transform;
		origin = cam.localPosition;
		pageWidth = width;
		nbPages = pages;
		page = 0;
	}

	/// <summary>
	/// Puts the camera at once on the page whose centre is nearest to the car. uiScale turns the
	/// car's world position into camera units, as the zoom on a selected car does.
	/// </summary>
	public static void FocusOn(ShowRoomCar car, float uiScale)
	{
		page = Mathf.Clamp(Mathf.RoundToInt((car.GetCenter().x * uiScale - origin.x) / pageWidth), 0, nbPages - 1);
		cam.localPosition = GetDefaultPagePosition();
	}

	public static void NextPage()
	{
		GoToPage(page + 1);
	}

	public static void PreviousPage()
	{
		GoToPage(page - 1);
	}

	static void GoToPage(int p)
	{
		if(p < 0 || p >= nbPages)
			return;
		page = p;
		TweenPosition.Begin(cam.gameObject, scrollTime, GetDefaultPagePosition());
	}

	public static Vector3 GetDefaultPagePosition()
	{
		return origin + new Vector3(pageWidth * page, 0, 0);
	}

	public static bool IsMoving()
	{
		return (cam.localPosition - GetDefaultPagePosition()).sqrMagnitude > 0.01f;
	}
}
