/// <summary>
/// Another name for AppSettings.CloudSaveProdivers.
/// </summary>
public static class CloudSaveService
{
	public const AppSettings.CloudSaveProdivers Amazon = AppSettings.CloudSaveProdivers.Amazon;
}
