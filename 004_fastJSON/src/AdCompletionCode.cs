/// <summary>
/// Outcome of an ad request, passed to AdCompletionDelegate with the ad location.
/// </summary>
public enum AdCompletionCode {
	SUCCESS,
	NOTHING_TO_SHOW,
	NOT_READY,
	INCOMPLETE
}
