using UnityEngine;

/// <summary>
/// Screen shape helpers.
/// </summary>
public static class AspectRatios
{
	// width over height, in landscape
	public static float GetCalculatedRatio()
	{
		float w = Mathf.Max(Screen.width, Screen.height);
		float h = Mathf.Min(Screen.width, Screen.height);
		return h > 0f ? w / h : 1f;
	}
}
