/*
 * Carries the status code, error, raw body and headers of a REST reply, and looks up headers by
 * name.
 */
using System.Collections.Generic;
using UnityEngine.Cloud.Analytics;

namespace UnityEngine.Cloud.Analytics
{
    internal class RestResponse
    {
        public const int NonAuthoritativeInformation = 203;
        public const int Unauthorized = 401;
        public const int NotModified = 304;

        public RestResponse()
        {
        }

        public int statusCode { get; set; }
        public string error { get; set; }
        public byte[] body { get; set; }
        public Dictionary<string, string> headers { get; set; }

        /// <summary>
        /// Returns null when there are no headers or the key is not found. It tries the exact key
        /// first and then its upper-case form, so "Content-Type" falls back to "CONTENT-TYPE"; it
        /// tries no other casings.
        /// </summary>
        public string GetHeaderValue(string key)
        {
            string val = null;
            if (headers != null)
            {
                headers.TryGetValue(key, out val);
                if (val == null)
                {
                    headers.TryGetValue(key.ToUpper(), out val);
                }
            }
            return val;
        }
    }
}
