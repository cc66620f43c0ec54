namespace UnityEngine.Cloud.Analytics
{
    /// <summary>
    /// The running platform as the session sees it. This host gives no store, bundle or install
    /// data, so those come back empty.
    /// </summary>
    internal class PlatformWrapper : IPlatformWrapper
    {
        public string GetAppVersion()
        {
            return string.Empty;
        }

        public string GetAppBundleIdentifier()
        {
            return string.Empty;
        }

        public string GetAppInstallMode()
        {
            return string.Empty;
        }

        public bool IsRootedOrJailbroken()
        {
            return false;
        }
    }
}
