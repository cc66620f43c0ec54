using System;
using System.Collections.Generic;

namespace UnityEngine.Cloud.Analytics
{
    /// <summary>
    /// One event as it goes on the wire: its type, its time stamp (milliseconds since 1970, UTC)
    /// and the fields added to it, keyed by EventParameterKeys.
    /// </summary>
    internal class PlayRMEvent
    {
        public PlayRMEvent(string eventType)
        {
            fields = new Dictionary<string, object>();
            fields[EventParameterKeys.EventType] = eventType;
            fields[EventParameterKeys.TimeStamp] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        public Dictionary<string, object> fields { get; private set; }
    }
}
