/// <summary>
/// A service that AnalyticsComponent feeds. Init differs per provider, so it is not part of this.
/// </summary>
public interface IAnalyticsProviderController {
	void RegisterForEvents(AnalyticsComponent boss);
	void OnApplicationQuit();
	void OnApplicationPause(bool pause);
}
