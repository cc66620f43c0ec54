/// <summary>
/// Called when an ad ends, with its outcome and the ad's location.
/// </summary>
public delegate void AdCompletionDelegate(AdCompletionCode code, string adLocation);
