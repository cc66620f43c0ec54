/// <summary>
/// NONE comes first, so a dialog that never sets its type (the showroom car picker) has no
/// buttons for Back to press.
/// </summary>
public enum DialogType
{
	NONE,
	ALERT,
	YESNO,
}
