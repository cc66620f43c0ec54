using System.Collections.Generic;

namespace UnityEngine.Cloud.Analytics {
    /// <summary>
    /// Session details for one app, user and session; the values here are the ones sent with
    /// session events and stored between runs.
    /// </summary>
    internal interface IGameSessionInfo
    {
        string appId { get; set; }
        string userId { get; set; }
        long sessionId { get; set; }
        string sdkVersion { get; set; }
        long archivedTime { get; set; }
        long countHighPriority { get; set; }
        bool debugDevice { get; set; }

        /// <summary>
        /// Do a deep copy of 'this' instance.
        /// </summary>
        IGameSessionInfo DeepCopy();
        /// <summary>
        /// Resets all of the members that doesn't persist on the client.  This method can be used
        /// right before restoring from a JSON string to avoid any unintended persisted items.
        /// </summary>
        void ResetNonSessionData();
        /// <summary>
        /// Saves the item fields of 'this' instance into fields dictionary.  If allFields is set to
        /// true, then all items will be saved.  Otherwise, only the items that persist will be saved.
        /// </summary>
        void SaveSessionInfo(IDictionary<string, object> fields, bool allFields);

        // JSON Parsing
        string ToStringJson();
        /// <summary>
        /// Call ResetNonSessionData first so fields that do not persist are not left over from
        /// earlier state.
        /// </summary>
        void RestoreFromJson(string jsonString);
    }
    
    /// <summary>
    /// Creates session details either empty or already tied to an app id, user id and session id.
    /// </summary>
    internal interface IGameSessionInfoFactory
    {
        IGameSessionInfo CreateSessionInfo();
        IGameSessionInfo CreateSessionInfo(string appId, string userId, long sessionId);
    }
}
