/*
 * Holds the result of a WWW request and a factory that creates request wrappers. WWWResponse keeps
 * either an error or a body with headers, and ToString renders both as readable text for logging.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

namespace UnityEngine.Cloud.Analytics
{
    internal class WWWResponse
    {
        public WWWResponse()
        {
            headers = new Dictionary<string, string>();
        }
        public Dictionary<string, string> headers { get; set; }
        public byte[] body { get; set; }
        public string error { get; set; }
        /// <summary>
        /// An empty error string counts as no error, the same as null.
        /// </summary>
        public bool hasError { get { return !String.IsNullOrEmpty(error); } }
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            if (hasError)
                sb.AppendLine("Error:" + error);

            sb.AppendLine("Headers:");
            if (headers != null)
                foreach (var kv in headers)
                    sb.AppendLine("  key:" + kv.Key + " value:" + kv.Value);

            // The body is decoded as UTF-8 text, so binary bodies print as garbled characters.
            if (body != null)
                sb.AppendLine("Body:" + System.Text.Encoding.UTF8.GetString(body, 0, body.Length));

            return sb.ToString();
        }
    }

    internal class WWWCreator : IWWWCreator
    {
        public IWWW Create(string url, byte[] body, Dictionary<string, string> headers, Action<WWWResponse> resultCalback)
        {
            return new WWWWrapper(url, body, headers, resultCalback);
        }
    }
}
