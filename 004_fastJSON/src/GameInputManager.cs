/*
 * Turns pointer events from the component's IUIObject input delegate into game actions. A press
 * near the saucer starts dragging it, and a press near a car arms that car; the later move or
 * release then decides between a tap and a swipe. Arrays indexed by pointer id carry the touched
 * car, the press time and the first world point from the press to later events. Start must run
 * before any event arrives, because it allocates those arrays, registers the delegate and derives
 * the swipe threshold from screen DPI. Update handles Escape for dialogs, pause and quit.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameInputManager : MonoBehaviour
{
    /// <summary>
    /// Every per-pointer array has this length, so MyDelegate ignores pointer ids at or above it.
    /// </summary>
    protected const int MAX_POINTER = 100;
    protected const float TOUCH_DISTANCE_MAX = 1.5f;
    protected const float TOUCH_DISTANCE_MAX_UFO = 1.0f;
    /// <summary>
    /// Start sets this to a quarter inch measured in world units. It is compared separately on each
    /// axis, not as a distance.
    /// </summary>
    protected float STOP_SWIPE_THRESHOLD = -1;
    protected float STOP_SWIPE_THRESHOLD_SQUARED = -1;
    /// <summary>
    /// A new press on a car within this many seconds of that car's last tap counts as a double tap.
    /// </summary>
    private const float DOUBLE_TAP_DELAY = 0.175f;
    
    public static GameInputManager i;
    
    /// <summary>
    /// Each slot holds its own pointer id while that pointer is pressed and -1 otherwise.
    /// </summary>
    protected int[] pointerLookup;
    protected Car[] touchedCar;
    protected float[] touchTime;
    protected Vector3[] firstTouchedPoint;
    /// <summary>
    /// Maps a car's instance id to the realtimeSinceStartup value of its last tap, as written by
    /// TapCar.
    /// </summary>
    protected Dictionary<int, float> dicLastTap;
    
    /// <summary>
    /// Holds the id of the pointer dragging the saucer, or -1 when no drag is under way.
    /// </summary>
    private int draggingUFOFingerId;
    
    public AudioClip badTap;
    
    void Awake()
    {
        i = this;
    }
    
    // Use this for initialization
    void Start()
    {
        pointerLookup = new int[MAX_POINTER];
        touchedCar = new Car[MAX_POINTER];
        touchTime = new float[MAX_POINTER];
        firstTouchedPoint = new Vector3[MAX_POINTER];
        
        for( int i=0; i < MAX_POINTER; ++i)
        {
            pointerLookup[i] = -1;
            firstTouchedPoint[i] = new Vector3();  
        }
        
        for( int i=0; i < MAX_POINTER; ++i)
            pointerLookup[i] = -1;

        dicLastTap = new Dictionary<int, float>();

        // If no IUIObject is attached to the same GameObject, this call fails.
        IUIObject myButton = (IUIObject)GetComponent(typeof(IUIObject));
        myButton.AddInputDelegate( new EZInputDelegate( this.MyDelegate ));
        
        float dpi = Screen.dpi;
        // Screen.dpi reports 0 when the device DPI is unknown.
        if (dpi == 0)
        {
            Debug.Log("Can't determine DPI, use default value");
            dpi = 150;
        }

        //get height of device in inches
        float heighInches = Screen.height / dpi;
        //real world size / device height in inches
        float worldCoordsPerInch = 7.68f / heighInches; 
        // Example: 1536 px at 150 dpi is 10.24 inches, so 7.68 / 10.24 gives 0.75 world units per
        // inch and a threshold of 0.1875.
        STOP_SWIPE_THRESHOLD = worldCoordsPerInch * 1f / 4f;
        STOP_SWIPE_THRESHOLD_SQUARED = STOP_SWIPE_THRESHOLD * STOP_SWIPE_THRESHOLD;
        Debug.Log("dpi: " + dpi + " -- heighInches: " + heighInches + " -- worldCoordsPerInch: " + worldCoordsPerInch);
        
        draggingUFOFingerId = -1;
    }
    
    /// <summary>
    /// Maps a press to DOWN, a tap, release, release-off or move-off to UP, and a drag to MOVE.
    /// Other events are ignored. Input is only processed in state 0 while time runs; otherwise the
    /// pointer's car is dropped so that a later release does nothing.
    /// </summary>
    private void MyDelegate( ref POINTER_INFO ptr )
    {
        Vector3 screenPos = Vector3.one;
        Vector3 worldPos = Vector3.one;
        TouchType type = TouchType.NONE;

        screenPos = ptr.devicePos;

        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            type = TouchType.DOWN;
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || 
                 ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || 
                 ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF ||
                 ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF)
        {
            type = TouchType.UP;
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
        {
            type = TouchType.MOVE;
        }
        
        if (type != TouchType.NONE && ptr.id < MAX_POINTER)
        {
            int state = SceneGameManager.i.state;
            // Converts the screen point with the first camera in Camera.allCameras.
            worldPos = Camera.allCameras[0].ScreenToWorldPoint(screenPos);
            
            if (state == 0 && Time.timeScale != 0)
            {
                NormalStateProcessInput(screenPos, worldPos, type, ptr.id);
            }
            else
            {
                touchedCar[ptr.id] = null;
            }
        }

        // Marks the event as consumed.
        ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
    }
    
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // A visible dialog is dismissed first. Otherwise, unless a car unlock is showing,
            // state 4 quits and state 0 toggles pause.
            if (DialogManager.IsDialogVisible())
            {
                DialogManager.DismissDialog();
            }
            else if (!CarUnlockManager.showingCar)
            {
                if (SceneGameManager.i.state == 4)
                {
                    SceneGameManager.i.Quit();
                }
                else if (SceneGameManager.i.state == 0)
                {
                    if (SceneGameManager.simulationPaused)
                    {
                        SceneGameManager.i.OnResumeButton();
                    }
                    else
                    {
                        SceneGameManager.i.OnPauseButton();
                    }
                }
            }
        }

        // Slot 0 is the only one checked; when it is set outside play, every slot is reset.
        if (SceneGameManager.i.state != 0 && pointerLookup[0] != -1)
        {
            for( int i=0; i < MAX_POINTER; ++i)
                pointerLookup[i] = -1;
        }
    }
    
    protected void NormalStateProcessInput(Vector3 screenPos, Vector3 worldPos, TouchType type, int pointerId)
    {
        Vector3 firstTouchPoint = firstTouchedPoint[pointerId];
        if (type == TouchType.UP)
        {
            // The dragging finger's release ends a saucer drag; any other finger's release is
            // handled as a car tap or swipe.
            if (draggingUFOFingerId == pointerId)
            {
                draggingUFOFingerId = -1;
            }
            else
            {
                pointerLookup[pointerId] = -1;
                if (touchedCar[pointerId] != null)
                {
                    // A tap or swipe fires only if the release comes within one second of the
                    // press. Either way the car is cleared.
                    if (Time.realtimeSinceStartup - touchTime[pointerId] < 1)
                    {
                        // Example: with a threshold of 0.1875, a release 0.1 units off in x and
                        // 0.05 in y taps the car, while 0.3 units off in x swipes it.
                        if (Mathf.Abs(worldPos.x-firstTouchPoint.x) < STOP_SWIPE_THRESHOLD
                         && Mathf.Abs(worldPos.y-firstTouchPoint.y) < STOP_SWIPE_THRESHOLD)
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
        }
        else if (type == TouchType.MOVE)
        {
            // While another finger drags the saucer, moves made for cars are ignored.
            if (touchedCar[pointerId] != null || draggingUFOFingerId >= 0)
            {
                if (draggingUFOFingerId == pointerId)
                {
                    UFO.i.MoveToLocation(worldPos);
                }
                else if (draggingUFOFingerId < 0)
                {
                    // A swipe fires as soon as either axis passes the threshold, before any
                    // release. Clearing the car makes the later UP skip it.
                    if (Mathf.Abs(worldPos.x-firstTouchPoint.x) > STOP_SWIPE_THRESHOLD
                     || Mathf.Abs(worldPos.y-firstTouchPoint.y) > STOP_SWIPE_THRESHOLD)
                    {
                        if (Time.realtimeSinceStartup - touchTime[pointerId] < 1)
                        {
                            SwipeCar(touchedCar[pointerId]);
                        }
                        touchedCar[pointerId] = null;
                    }
                }
            }
        }
        else if (type == TouchType.DOWN)
        {
			touchTime[pointerId] = Time.realtimeSinceStartup;
			pointerLookup[pointerId] = pointerId;
			// The saucer takes priority over cars when the press lands within 1.0 units of it.
			if (UFOButton.ins.IsUFOActive() && checkForUFONearPoint(worldPos, TOUCH_DISTANCE_MAX_UFO))
			{
				draggingUFOFingerId = pointerId;
			}
			else if( draggingUFOFingerId < 0 )
			{
				Car nearestCar = getCarNearestPoint(worldPos, TOUCH_DISTANCE_MAX);
				if (nearestCar != null)
				{
					int instanceId = nearestCar.GetInstanceID();
					// Example: a car tapped at 10.00 s and pressed again at 10.10 s gives 10.175 >
					// 10.10, so DoubleTap runs. The car is not stored, so the release does not tap
					// it again.
					if (dicLastTap.ContainsKey(instanceId) && dicLastTap[instanceId] + DOUBLE_TAP_DELAY > Time.realtimeSinceStartup)
					{
						nearestCar.DoubleTap();
					}
					else
					{                    
						touchedCar[pointerId] = nearestCar;
						firstTouchedPoint[pointerId].Set(worldPos.x, worldPos.y, worldPos.z);
					}
				}
				else
				{
					// No car lies within 1.5 units of the press, so the bad-tap sound plays.
					SolvaRaAudioManager.Play(badTap, 1.0f, 1.0f, false, false, false);
				}
			}
        }
        
        // If the saucer stops being active mid-drag, the drag ends so that cars can be touched
        // again.
        if (draggingUFOFingerId >= 0 && !UFOButton.ins.IsUFOActive())
        {
            draggingUFOFingerId = -1;
        }
    }

    protected void UFOInput(Vector3 screenPos, Vector3 worldPos, TouchType type, int pointerId)
    {
        
    }
    
    protected void TapCar(Car c)
    {
        int instanceId = c.GetInstanceID();
        // The time is recorded before Tap, so a press on this car within DOUBLE_TAP_DELAY becomes
        // a double tap.
        dicLastTap[instanceId] = Time.realtimeSinceStartup;
        c.Tap();
    }
    
    protected void SwipeCar(Car c)
    {
        if (c != null)
        {
            c.Swipe();
        }
    }
    
    protected void PauseProcessInput(Vector3 screenPos, Vector3 worldPos, TouchType type, int pointerId)
    {
        
    }
    
    /// <summary>
    /// Each car within the limit lowers the limit to its own distance, so later cars must lie
    /// closer to win. Example: with a limit of 1.5, a car at 1.0 sets the limit to 1.0, a car at
    /// 1.2 is skipped and a car at 0.5 wins. Only x and y are compared.
    /// </summary>
    protected Car getCarNearestPoint(Vector3 pos, float maxDist)
    {
        float squaredMaxDist = maxDist * maxDist;
        
        Car carNearest = null;
        
        foreach (Car c in SceneGameManager.activeCars)
        {
            if (!MathUtil.squaredDistanceLargerThan(pos.x, pos.y, c.transform.position.x, c.transform.position.y, squaredMaxDist))
            {
                squaredMaxDist = MathUtil.distance(pos.x, pos.y, c.transform.position.x, c.transform.position.y);
                squaredMaxDist *= squaredMaxDist;
                carNearest = c;
            }
        }
        
        if (carNearest != null)
        {
            return carNearest;   
        }
        
        return null;
    }

	protected bool checkForUFONearPoint(Vector3 pos, float maxDist)
	{
		// Only the x and y positions are compared against the saucer's body centre.
		float maxDistSquared = maxDist * maxDist;
		
		Vector3 ufoPos = UFO.GetBodyCenter();

		if (!MathUtil.squaredDistanceLargerThan(pos.x, pos.y, ufoPos.x, ufoPos.y, maxDistSquared))
		{
			return true;   
		}
		
		return false;
	}
}
