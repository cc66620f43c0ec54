using System;
using System.Collections.Generic;

namespace UnityEngine.Cloud.Analytics
{
    internal class Rest : IRest
    {
        private IWWWCreator m_WWWCreator;

        public Rest(IWWWCreator wwwCreator)
        {
            m_WWWCreator = wwwCreator;
        }

        /// <summary>
        /// A Get sends no body. Missing headers are sent as none.
        /// </summary>
        public void Execute(RestParams restParams)
        {
            byte[] body = restParams.verb == RestVerb.Post ? restParams.body : null;
            Dictionary<string, string> headers = restParams.headers ?? new Dictionary<string, string>();
            m_WWWCreator.Create(restParams.url, body, headers, response =>
            {
                if (restParams.callback != null)
                    restParams.callback(ToRestResponse(response));
            });
        }

        /// <summary>
        /// The status code is read from the status line, which WWW gives as the "STATUS" header
        /// (e.g. "HTTP/1.1 200 OK"), or else from the start of the error text (e.g. "404 Not
        /// Found"). It stays 0 when neither holds one.
        /// </summary>
        private static RestResponse ToRestResponse(WWWResponse response)
        {
            RestResponse restResponse = new RestResponse();
            restResponse.error = response.error;
            restResponse.body = response.body;
            restResponse.headers = response.headers;

            string status = restResponse.GetHeaderValue("STATUS");
            string[] parts = status != null ? status.Split(' ') : null;
            int code = 0;
            if (parts != null && parts.Length > 1)
                int.TryParse(parts[1], out code);
            else if (response.hasError)
                int.TryParse(response.error.Split(' ')[0], out code);
            restResponse.statusCode = code;
            return restResponse;
        }
    }
}
