/// <summary>
/// Button a dialog closes with: OK for alerts, YES or NO for yes/no dialogs.
/// </summary>
public enum DialogResponse
{
	OK,
	YES,
	NO,
}
