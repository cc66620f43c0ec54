/// <summary>
/// NONE comes first, so a dialog whose type is never set (in the scene or by Show) has no
/// buttons for Back to press.
/// </summary>
public enum DialogType
{
	NONE,
	ALERT,
	YESNO,
}
