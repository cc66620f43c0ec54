/*
 * Declares how archived game sessions are kept. An implementation is set up with a config, a file
 * store and two factories, and can then store, fetch first and delete a session together with its
 * event queue.
 */
using UnityEngine.Cloud.Analytics;

internal class EmptyPlaceholder
{
    
}

namespace UnityEngine.Cloud.Analytics
{
    internal interface IArchiveManager
    {
        void Initialize(ISessionConfig sessionConfig, IFileStore fileStore, IGameSessionInfoFactory gameSessionInfoFactory, ISessionEventQueueFactory sessionEventQueueFactory);
        void ArchiveSession(IGameSessionInfo gameSessionInfo, ISessionEventQueue sessionEventQueue);
        void DeleteArchiveSession(IGameSessionInfo gameSessionInfo);
        /// <summary>
        /// The returned queue and its session info arrive together; the info comes back through the
        /// out parameter.
        /// </summary>
        ISessionEventQueue GetFirstArchiveSession(out IGameSessionInfo gameSessionInfo);
        IFileStore GetFirstArchive();
    }
}
