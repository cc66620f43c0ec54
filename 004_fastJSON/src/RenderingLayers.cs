/// <summary>
/// Depth layers for effects; the values are VisualEffectManager's LOC_ locations.
/// </summary>
public enum RenderingLayers
{
	GUI = VisualEffectManager.LOC_ABOVE,
	BG_MIDDLE = VisualEffectManager.LOC_BELOW
}
