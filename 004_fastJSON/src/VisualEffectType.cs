/// <summary>
/// Vehicle effect ids; the values are VisualEffectManager's table ids.
/// </summary>
public enum VisualEffectType
{
	StopSign = VisualEffectManager.EFFECT_STOPWATCH,
	RoadMarks = VisualEffectManager.EFFECT_SKIDMARKS,
	Pizzicato = VisualEffectManager.EXP_EEK,
	NightModeRoadMarks = VisualEffectManager.FLAME_TIRE_MARKS
}
