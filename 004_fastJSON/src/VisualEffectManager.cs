/*
 * Spawns visual effects by integer id. Each id is an index into a table of prefab names, and the
 * object comes from ObjectPool. Show fetches the pooled object, restarts its ExpireObject, places
 * and rotates it, then adjusts z by a location code. The typed overloads convert their enum
 * arguments to that id and location. ShowAndPlayEZAnim also starts the first sprite animation.
 */
using UnityEngine;

public class VisualEffectManager : MonoBehaviour {

	public const int EFFECT_STOPWATCH = 0;
	public const int EFFECT_SKIDMARKS = 1;
	public const int EFFECT_SMOKE = 2;
	public const int EXP_BEEP = 3;
	public const int EXP_BRMM = 4;
	public const int EXP_EEK = 5;
	public const int EXP_EXPLETIVES = 6;
	public const int EXP_EXTRA_CAR = 7;
	public const int EXP_RRMMM = 8;
	public const int EXP_THUMP = 9;
	public const int EXP_VROOM = 10;
	public const int EXP_WHAM = 11;
	public const int EXPLOSION_1 = 12;
	public const int SAVE_BY_ANGEL = 13;
	public const int EXP_YEAH = 14;
	public const int EXP_FAB = 15;
	public const int EXP_ROCK_ON = 16;
	public const int EXP_BRILLIANT = 17;
	public const int PLUS_ONE = 18;
	public const int CLOSE_CALL = 22;
	public const int NEAR_MISS = 23;
	public const int FLAME_TIRE_MARKS = 25;
	public const int NO_CONTROL = 26;
	public const int DOUBLE_TAP_VISUAL = 27;
	public const int UFO_SAVE_FIELD = 28;

	/// <summary>
	/// These aliases share the ids of the named effects, so they spawn the same prefabs.
	/// </summary>
	public const int EFF_BANG_SMALL = EXP_THUMP;
	public const int EFF_SIP_SK = EXP_BEEP;
	public const int EFF_YAY_1 = EXP_FAB;
	public const int EFF_YEAH = EXP_YEAH;
	public const int EFF_YES_SC = EXP_ROCK_ON;

	/// <summary>
	/// Only LOC_ABOVE and LOC_BELOW change z; any other code, such as LOC_UNUSED, keeps the given
	/// position.
	/// </summary>
	public const int LOC_ABOVE = 0;
	public const int LOC_BELOW = 1;
	
	public const int LOC_UNUSED = 10;

	/// <summary>
	/// Order matters: each entry's position must equal its effect id, so inserting an entry shifts
	/// every later id.
	/// </summary>
	private static string[] prefabs = { "prefabStopWatch", "prefabSkidMarks", "prefabSmoke", "prefabExpBeep", 
"prefabExpBrmm", "prefabExpEek", "prefabExpExpletives", "prefabExpExtraCar", "prefabExpRrmmm", 
"prefabExpThump", "prefabExpVroom", "prefabExpWham", "prefabExplosion", "prefabBeamUp", "prefabExpYeah", 
"prefabExpFab", "prefabExpRockOn", "prefabExpBrilliant", "prefabPlusOne", string.Empty, string.Empty, string.Empty,
"prefabExpCloseCall", "prefabExpNearMiss", string.Empty, "prefabSkidMarksFlames", "prefabNoSign", "prefabDoubleTap", 
"prefabUfoSaveField"};
	
	public static VisualEffectManager i;
	public static void Reset()
	{
	}

	void Awake () 
	{
		VisualEffectManager.i = this;
	}

	// Use this for initialization
	void Start () {
	}

	public GameObject Show(int type, Vector3 position, Quaternion rotation, int location)
	{
		// The type is used directly as an array index, so an id outside the table throws
		// IndexOutOfRangeException.
		GameObject t = ObjectPool.instance.GetObjectForType(prefabs[type], false);
		t.GetComponent<ExpireObject>().Init();

		t.transform.position = position;
		t.transform.rotation = rotation;

		float worldZ = position.z;
		
		switch (location)
		{
		case LOC_ABOVE:
			// Above means a fixed z of -15, whatever the input depth.
			t.transform.position = new Vector3(t.transform.position.x, t.transform.position.y, -15);
						break;
		case LOC_BELOW:
			// Below nudges z by 0.01; for example, 2.0 becomes 2.01.
			t.transform.position = new Vector3(t.transform.position.x, t.transform.position.y, t.transform.position.z + 0.01f);
			break;
		}	
			
			

		return t;
	}

	public GameObject Show(int type, Vector3 position)
	{
		return Show(type, position, Quaternion.identity, LOC_UNUSED);
	}

	public GameObject Show(int type, Vector3 position, Quaternion rotation, VisualEffectGroup group)
	{
		// The enum's numeric value becomes the location code, so only values equal to 0 or 1
		// change z.
		return Show(type, position, rotation, (int)group);
	}

	public GameObject Show(EFFECT type, Vector3 position, Quaternion rotation, int location)
	{
		return Show((int)type, position, rotation, location);
	}

	public GameObject Show(VisualEffectType type, Vector3 position, Quaternion rotation, VisualEffectGroup group)
	{
		return Show((int)type, position, rotation, (int)group);
	}

	public GameObject Show(UIEffectType type, Vector3 position, Quaternion rotation)
	{
		return Show((int)type, position, rotation, LOC_UNUSED);
	}

	public GameObject Show(CodAtlas type, Vector3 position, Quaternion rotation, RenderingLayers layer)
	{
		// The layer value is used as the location code, the same way as the group overload.
		return Show((int)type, position, rotation, (int)layer);
	}

	public GameObject ShowAndPlayEZAnim(EFFECT type, Vector3 position, Quaternion rotation, int location)
	{
		return ShowAndPlayEZAnim((int)type, position, rotation, location);
	}

	public GameObject ShowAndPlayEZAnim(int type, Vector3 position, Quaternion rotation, int location)
	{
		GameObject t = Show (type, position, rotation, location);

		// The object is checked for null before PackedSprite is read, and animation index 0 is
		// played.
		if(t != null)
			t.GetComponent<PackedSprite>().PlayAnim(0);

		return t;
	}
}
