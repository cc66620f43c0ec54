/*
 * Contract for the component that queues events for a session. It is set up with config, archive
 * and factories, and started with app, user and session ids. It reports readiness and the active
 * session id.
 */
using UnityEngine;

using UnityEngine.Cloud.Analytics;

namespace UnityEngine.Cloud.Analytics
{
    internal interface IEventManager
    {
        void Initialize(ISessionConfig sessionConfig, IArchiveManager archiveManager, IGameSessionInfoFactory gameSessionInfoFactory, ISessionEventQueueFactory sessionEventQueueFactory);
        void Start(string appId, string userId, long sessionId);
        void Stop();
        void Pause();
        void Resume();
        bool QueueEvent(PlayRMEvent playRMEvent);
        bool IsReady();
        long GetActiveSessionId();
    }
}
