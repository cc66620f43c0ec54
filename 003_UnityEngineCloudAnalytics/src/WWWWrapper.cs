/*
 * Sends a web request as soon as it is built. The constructor starts a coroutine that waits for
 * the WWW to finish and then passes the outcome to the caller's callback.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Cloud.Analytics
{
    internal class WWWWrapper : IWWW
    {
        public WWWWrapper(string url, byte[] body, Dictionary<string, string> headers, Action<WWWResponse> resultCalback)
        {
            CoroutineManager.StartCoroutine(Do(url, body, headers, resultCalback));
        }

        private IEnumerator Do(string url, byte[] body, Dictionary<string, string> headers, Action<WWWResponse> resultCallback)
        {
            WWWResponse webResponse;
            using (WWW www = new WWW(url, body, DictToHash(headers)))
            {
                yield return www;
                // On failure the response carries only the error text; its body is null and its
                // headers stay as the empty dictionary its constructor creates.
                webResponse = string.IsNullOrEmpty(www.error)
                    ? new WWWResponse { body = www.bytes, headers = www.responseHeaders }
                    : new WWWResponse { error = www.error };
            }
            // The callback runs after the using block has disposed the WWW; the response already
            // holds the bytes and headers it needs.
            resultCallback.Invoke(webResponse);
        }

        /// <summary>
        /// Copies the headers into a Hashtable, the header type this WWW constructor takes.
        /// </summary>
        private Hashtable DictToHash(Dictionary<string, string> headers)
        {
            var ht = new Hashtable();
            foreach (var kv in headers)
                ht[kv.Key] = kv.Value;
            return ht;
        }
    }
}
