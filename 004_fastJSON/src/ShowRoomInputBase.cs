/*
 * Declares the single entry point through which touch events reach showroom input handlers.
 */
using UnityEngine;

public abstract class ShowRoomInputBase
{
	public abstract void ProcessInput (Vector3 screenPos, Vector3 worldPos, TouchType type, int pointerId);
}
