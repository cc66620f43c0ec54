// Stand-in for Unibill's UnibillState: the outcome Unibiller.onBillerReady reports.
public enum UnibillState
{
	SUCCESS,
	SUCCESS_WITH_ERRORS,
	CRITICAL_ERROR
}
