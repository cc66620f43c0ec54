/// <summary>
/// Car effect ids; the values are VisualEffectManager's table ids.
/// </summary>
public enum EFFECT
{
	TIRE_TRAIL = VisualEffectManager.EFFECT_SMOKE,
	FALL_TO_HEAVEN = VisualEffectManager.SAVE_BY_ANGEL,
	LASER = VisualEffectManager.CLOSE_CALL,
	FIREBALL = VisualEffectManager.NEAR_MISS,
	CAR_INTO_THE_MIST = VisualEffectManager.UFO_SAVE_FIELD
}
