/// <summary>
/// Interface effect ids; the values are VisualEffectManager's table ids.
/// </summary>
public enum UIEffectType
{
	PlusOne = VisualEffectManager.PLUS_ONE
}
