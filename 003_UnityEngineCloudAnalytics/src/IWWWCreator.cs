using System;
using System.Collections.Generic;

namespace UnityEngine.Cloud.Analytics
{
    /// <summary>
    /// Abstraction which creates an instances of the Unity WWW class.
    /// </summary>
    internal interface IWWWCreator
    {
        /// <summary>
        /// The callback receives the WWWResponse when the request finishes; headers are added to
        /// the request.
        /// </summary>
        IWWW Create(string url, byte[] body, Dictionary<string, string> headers, Action<WWWResponse> resultCalback);
    }
}
