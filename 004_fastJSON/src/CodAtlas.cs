/// <summary>
/// Time-travel effect ids; the values are VisualEffectManager's table ids.
/// </summary>
public enum CodAtlas
{
	WORMHOLE = VisualEffectManager.UFO_SAVE_FIELD,
	WORMHOLE_ENTER = VisualEffectManager.FLAME_TIRE_MARKS
}
