using UnityEngine;

/// <summary>
/// Editor switches for testing; outside editing every query returns the normal game behaviour.
/// </summary>
public class EditorMode : MonoBehaviour {

    // Default values
    #region defaults
    private const bool default_canInjectCars = true;
    private const bool default_runEvents = true;
    private const bool default_ignoreCollision = false;
    #endregion

    private static EditorMode ins;

    public bool editing = false;
    public bool _canInjectCars = default_canInjectCars;
    /// <summary>
    /// Unlike _canInjectCars these start false in the inspector, so turning editing on disables
    /// events and leaves collisions on until changed.
    /// </summary>
    public bool _runEvents;
    public bool _ignoreCollision;
    public bool _showRoads = false;
    public bool _showRoadHandles = false;

    void Awake() {
        ins = this;

        // Editing can only stay on in testing builds.
        if (!AppSettings.TESTING) {
            editing = false;
        }
    }

	public static bool CanInjectCars()
    {
        // If this isn't defined, we are still aplicatin for Rest
        if (EditorMode.ins == null) {
            return default_canInjectCars;
        }

        // When not editing, the game should inject automatically
        if (!EditorMode.ins.editing) {
            return default_canInjectCars;
        }

        return ins._canInjectCars;
    }

    public static bool CanRunEvents() {
        // If this isn't defined, we are still aplicatin for Rest
        if (EditorMode.ins == null) {
            return default_runEvents;
        }

        // When not editing, the game should run events
        if (!EditorMode.ins.editing) {
            return default_runEvents;
        }

	    return EditorMode.ins._runEvents;
    }

    public static bool AreCollisionsIgnored() {
        // If this isn't defined, we are still aplicatin for Rest
        if (EditorMode.ins == null) {
            return default_ignoreCollision;
        }

        if (!EditorMode.ins.editing) {
            return default_ignoreCollision;
        }

	    return EditorMode.ins._ignoreCollision;
    }

    /// <summary>
    /// Road display is off whenever there is no editing, unlike the other switches, which fall back
    /// to game defaults.
    /// </summary>
    public static bool AreRoadShown() {
        // If this isn't defined, we are still aplicatin for Rest
        if (EditorMode.ins == null || !EditorMode.ins.editing) {
            return false;
        }

        return EditorMode.ins._showRoads;
    }

    public static bool AreRoadHandleShown() {
        // If this isn't defined, we are still aplicatin for Rest
        if (EditorMode.ins == null || !EditorMode.ins.editing) {
            return false;
        }

        return EditorMode.ins._showRoadHandles;
    }
}
