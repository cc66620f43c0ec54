/// <summary>
/// Where an effect sits in depth; the values are VisualEffectManager's LOC_ locations.
/// </summary>
public enum VisualEffectGroup
{
	Character = VisualEffectManager.LOC_ABOVE,
	RoadMarks = VisualEffectManager.LOC_BELOW
}
