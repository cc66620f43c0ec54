/// <summary>
/// Holds static integer unlock costs for scenes, modes and missions.
/// </summary>
public class CostHelper {
	public static int UNLIMITED_SCENE_UNLOCK = 10000;
	public static int UNLIMITED_MODE_UNLOCK = 5000;
	public static int MISSION_UNLOCK = 2000;
}
