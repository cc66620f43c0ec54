using UnityEngine;

namespace UnityEngine.Cloud.Analytics {
    /// <summary>
    /// Holds serialized event strings until they are sent, and can save them to a file store and
    /// restore them.
    /// </summary>
    internal interface ISessionEventQueue
    {
        void QueueEvent(string eventData);

        void SaveToFile(IFileStore fileStore, string name);
        void RestoreFromFile(IFileStore fileStore, string name);

        // Remove all items in the queue
        void PurgeQueue();
        // After a group of http:event is successfuly sent, remove the events.
        // Created to avoid deleting non-processed events in a multi-thread environment.
        void PurgeItems(int numbOfItems);
        /// <summary>
        /// Read items with GetItems, then remove exactly that many with PurgeItems once they have
        /// been sent. Events queued in the meantime are then kept.
        /// </summary>
        string[] GetItems(int numbOfItems);

        int Count {get;}
    }
    
    internal interface ISessionEventQueueFactory
    {
        ISessionEventQueue CreateSessionEventQueue();
    }
}
