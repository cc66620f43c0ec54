namespace UnityEngine.Cloud.Analytics
{
    /// <summary>
    /// A web request that is under way. The result comes through the callback given to its
    /// IWWWCreator.
    /// </summary>
    internal interface IWWW
    {
    }
}
