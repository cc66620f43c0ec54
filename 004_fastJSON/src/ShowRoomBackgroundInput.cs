/*
 * Tracks one pointer at a time on the showroom background, with -1 meaning no pointer is held. A
 * press claims the pointer and records where it started. A release of that pointer reports a tap.
 * Moving more than swipeDistance from the start reports a swipe and drops the pointer, so its
 * later release is not counted as a tap.
 */
using UnityEngine;

public class ShowRoomBackgroundInput : ShowRoomInputBase
{
	public override void ProcessInput(Vector3 screenPos, Vector3 worldPos, TouchType type, int pointerId)
	{	
		if (type == TouchType.DOWN)
		{
			if (processingPointerId < 0)
			{
				processingPointerId = pointerId;
				startTouchPosition = worldPos;
			}
		}
		else if (type == TouchType.UP)
		{
			if (pointerId == processingPointerId)
			{
				processingPointerId = -1;
				
				ShowRoomManager.ins.OnBackgroundTap();
			}
		}
		else if (type == TouchType.MOVE)
		{
			if (pointerId == processingPointerId)
			{
				Vector3 touchDiff = worldPos - startTouchPosition;
				// A drag to the right gives -1. The threshold uses the full 2D distance, so a
				// mostly vertical drag still swipes, with its sign taken from x.
				int direction = touchDiff.x > 0 ? -1 : 1;
				
				if (touchDiff.sqrMagnitude > swipeDistance*swipeDistance)
				{
					ShowRoomManager.ins.OnBackgroundSwipe(direction);
					ResetPointer(pointerId);
				}
			}
		}
	}
	
	void ResetPointer(int pointerId)
	{

		processingPointerId = -1;
	}
	
	int processingPointerId;
	
	Vector3 startTouchPosition;
	float swipeDistance = 1;
	
	public ShowRoomBackgroundInput (int maxPointer)
	{
		processingPointerId = -1;
		
	}

}
