namespace UnityEngine.Cloud.Analytics
{
    /// <summary>
    /// Provides a platform specific wrapper implementation of the IRest interface.
    /// </summary>
    internal interface IRestProvider
    {
        /// <summary>
        /// Returns the IRest implementation suited to the current platform, so callers never build
        /// one directly.
        /// </summary>
        IRest Provide();
    }
}
