// Stand-in for UnityEngine.WWW: really makes the HTTP request (GET, or POST when given a body) on a background task;
// a coroutine that yields it waits until the answer is in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : YieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient();

		readonly Task task;

		public byte[] bytes;
		public string error;
		// Header names in upper case, plus "STATUS" with the status line.
		public Dictionary<string, string> responseHeaders = new Dictionary<string, string>();

		public WWW(string url, byte[] postData, Hashtable headers)
		{
			task = Task.Run(() => Send(url, postData, headers));
		}

		internal override bool keepWaiting { get { return !task.IsCompleted; } }

		async Task Send(string url, byte[] postData, Hashtable headers)
		{
			try
			{
				HttpRequestMessage req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
				if (postData != null)
					req.Content = new ByteArrayContent(postData);
				if (headers != null)
				{
					foreach (DictionaryEntry h in headers)
					{
						string name = h.Key.ToString(), value = h.Value != null ? h.Value.ToString() : "";
						if (!req.Headers.TryAddWithoutValidation(name, value) && req.Content != null)
							req.Content.Headers.TryAddWithoutValidation(name, value);
					}
				}
				using (HttpResponseMessage res = await client.SendAsync(req))
				{
					Dictionary<string, string> h = new Dictionary<string, string>();
					h["STATUS"] = "HTTP/" + res.Version + " " + (int)res.StatusCode + " " + res.ReasonPhrase;
					foreach (var kv in res.Headers)
						h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
					foreach (var kv in res.Content.Headers)
						h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
					bytes = await res.Content.ReadAsByteArrayAsync();
					responseHeaders = h;
					if (!res.IsSuccessStatusCode)
						error = (int)res.StatusCode + " " + res.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		/// <summary>
		/// Does nothing in this stub, so a request still in flight keeps running and still fills in
		/// bytes, error and responseHeaders. Unity's Dispose aborts a download in progress.
		/// </summary>
		public void Dispose() { }

		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}
	}
}
