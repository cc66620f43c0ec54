/*
 * Turns per-pointer touch events into car taps and swipes. A DOWN event records the time, the
 * start point and the nearest car for that pointer. A MOVE that leaves the threshold within a
 * second reports a swipe. An UP within a second reports a tap if the pointer stayed inside the
 * threshold, otherwise a swipe. Every report goes to ShowRoomManager.ins, and the pointer's car is
 * then cleared so one press yields at most one result.
 */
using UnityEngine;

public class ShowRoomCarInput : ShowRoomInputBase
{
	protected const float TOUCH_DISTANCE_MAX = 1.5f;
	
	private int MAX_POINTER;
	
	protected int[] pointerLookup;
	
	protected ShowRoomCar[] touchedCar;
	
	protected float[] touchTime;
	
	protected Vector3[] firstTouchedPoint;
	
	protected System.Collections.Generic.Dictionary<int, float> dicLastTap;
	
	
	protected float STOP_SWIPE_THRESHOLD = -1;
	protected float STOP_SWIPE_THRESHOLD_SQUARED = -1;


	/// <summary>
	/// maxPointer sizes every per-pointer array, so each pointerId passed to ProcessInput must lie
	/// in 0..maxPointer-1.
	/// </summary>
	public ShowRoomCarInput(int maxPointer)
	{
		MAX_POINTER = maxPointer;
		
		pointerLookup = new int[MAX_POINTER];
		touchedCar = new ShowRoomCar[MAX_POINTER];
		touchTime = new float[MAX_POINTER];
		firstTouchedPoint = new Vector3[MAX_POINTER];
		
		for (int i = 0; i < MAX_POINTER; i++)
		{
			pointerLookup[i] = -1;
			firstTouchedPoint[i] = new Vector3();
		}
		
		for (int i = 0; i < MAX_POINTER; i++)
		{
			pointerLookup[i] = -1;
		}

		dicLastTap = new System.Collections.Generic.Dictionary<int, float>();
	
		// adjust by device density	
		float dpi= Screen.dpi;

		// Screen.dpi reports 0 when unknown, so 150 is assumed instead.
		if (dpi == 0)
		{
			Debug.Log("Can't determine DPI, use default value");
			dpi = 150f;
		}

		float height = (Screen.height / dpi);
		// Example: a 1200-pixel screen at 150 dpi gives height 8, pixelToCm 0.96, a threshold of
		// 0.24 and a squared value of about 0.0576; the threshold is compared against
		// world-position offsets.
		float pixelToCm = 7.68f / height;
		
				
		STOP_SWIPE_THRESHOLD = pixelToCm * 0.25f;
		STOP_SWIPE_THRESHOLD_SQUARED = STOP_SWIPE_THRESHOLD * STOP_SWIPE_THRESHOLD;
	}
	
	
	
	public override void ProcessInput (Vector3 screenPos, Vector3 worldPos, TouchType type, int pointerId)
	{		
		
		Vector3 touchDown = firstTouchedPoint[pointerId];
		
		
		if (type == TouchType.UP)
		{
			
			pointerLookup[pointerId] = -1;
			
			if (touchedCar[pointerId] != null)
			{

				// Presses held a second or longer give neither tap nor swipe, but the car is still
				// cleared.
				if (Time.realtimeSinceStartup - touchTime[pointerId] < 1f)
				{
					// Both axis offsets must be strictly below the threshold for a tap; an offset
					// exactly equal to it counts as a swipe.
					if ((Mathf.Abs(worldPos.x-touchDown.x) < STOP_SWIPE_THRESHOLD) && (Mathf.Abs(worldPos.y-touchDown.y) < STOP_SWIPE_THRESHOLD)) 
					{
						TapCar(touchedCar[pointerId]);
					} 
					else 
					{
						SwipeCar(touchedCar[pointerId]);
					}
				}
				touchedCar[pointerId] = null;
			}
		}
		else if (type == TouchType.MOVE)
		{
			if(touchedCar[pointerId] != null)
			{
				if ((Mathf.Abs(worldPos.x-touchDown.x) > STOP_SWIPE_THRESHOLD) || (Mathf.Abs(worldPos.y-touchDown.y) > STOP_SWIPE_THRESHOLD)) 
				{
					// screen is moving at the same time
					// so swipe detection
					if (Time.realtimeSinceStartup - touchTime[pointerId] < 1f)
					{
						SwipeCar(touchedCar[pointerId]);
					}
					// Clearing the car here means the later UP reports nothing, and a drag slower
					// than a second is dropped without a swipe.
					touchedCar[pointerId] = null;
				}
			}

		}
		else if (type == TouchType.DOWN)
		{
			touchTime[pointerId] = Time.realtimeSinceStartup;
			pointerLookup[pointerId] = pointerId;
			// The press keeps its start point and the nearest car within TOUCH_DISTANCE_MAX, which
			// the release or the drag then taps or swipes.
			firstTouchedPoint[pointerId] = worldPos;
			touchedCar[pointerId] = null;
			float nearest = TOUCH_DISTANCE_MAX * TOUCH_DISTANCE_MAX;
			foreach (ShowRoomCar c in Object.FindObjectsOfType<ShowRoomCar>())
			{
				float d = MathUtil.distance(worldPos.x, worldPos.y, c.transform.position.x, c.transform.position.y);
				// Squared distances are compared, starting from 2.25 (1.5 squared). A car replaces
				// the pick only when strictly closer, so among equal distances the first one found
				// stays.
				if (d * d < nearest)
				{
					nearest = d * d;
					touchedCar[pointerId] = c;
				}
			}
		}
	}
	
	protected void TapCar(ShowRoomCar c)
	{
		int id = c.GetInstanceID();
		
		// Records the last tap time per car, keyed by its instance ID.
		dicLastTap[id] = Time.realtimeSinceStartup;
		
		ShowRoomManager.ins.OnCarTap(c);
	}
	
	protected void SwipeCar(ShowRoomCar c)
	{
		if(c != null)
		{
			ShowRoomManager.ins.OnCarSwipe(c);		
		}
	}
}
