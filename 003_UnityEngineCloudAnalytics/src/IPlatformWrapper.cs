namespace UnityEngine.Cloud.Analytics
{
    /// <summary>
    /// Platform wrapper interface used to access UnityEngine methods and values.  This
    /// interface was built to decouple UnityEngine specific code and to facilitate unit testing.
    /// </summary>
    public interface IPlatformWrapper
    {
        /// <summary>
        /// These values come from the running platform so session code can be tested without
        /// UnityEngine.
        /// </summary>
        string GetAppVersion();
        string GetAppBundleIdentifier();
        string GetAppInstallMode();
        /// <summary>
        /// Reports whether the device is rooted or jailbroken.
        /// </summary>
        bool IsRootedOrJailbroken();
    }
}
