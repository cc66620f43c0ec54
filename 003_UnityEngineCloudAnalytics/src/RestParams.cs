using System;
using System.Collections.Generic;

namespace UnityEngine.Cloud.Analytics
{
    /// <summary>
    /// One HTTP request for IRest.Execute. The callback may be null when the caller does not need
    /// the answer.
    /// </summary>
    internal class RestParams
    {
        public string url { get; set; }
        public RestVerb verb { get; set; }
        public byte[] body { get; set; }
        public Dictionary<string, string> headers { get; set; }
        public Action<RestResponse> callback { get; set; }
    }
}
