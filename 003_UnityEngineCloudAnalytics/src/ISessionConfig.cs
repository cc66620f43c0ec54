/*
 * Exposes session settings: whether analytics is enabled, the event and config endpoints, and
 * limits for heartbeats, batching, queue size and timeouts; only debugDevice can also be set.
 */
namespace UnityEngine.Cloud.Analytics
{
    internal interface ISessionConfig
    {
        bool analyticsEnabled { get; }
        string eventsEndPoint { get; }
        string configEndPoint { get; }

        long[] heartBeatInMinutes { get; }
        long requestNumbOfEvents { get; }
        long maxNumbOfEventInGroup { get; }
        long maxTimeoutForGrouping { get; }
        long maxNumbOfEventInQueue { get; }
        long resumeTimeoutInMillSeconds { get; }
        long[] dispatcherWaitTimeInSeconds { get; }
        bool debugDevice { get; set; }
    }
}
