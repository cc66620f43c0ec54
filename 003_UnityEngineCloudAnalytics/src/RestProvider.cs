/*
 * Factory that builds a new Rest client on each Provide call, with WWW-based requests behind it.
 */
using UnityEngine.Cloud.Analytics;

namespace UnityEngine.Cloud.Analytics
{
    internal class RestProvider : IRestProvider
    {
        public IRest Provide()
        {
            return new Rest(new WWWCreator());
        }
    }
}
