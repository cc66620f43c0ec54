namespace UnityEngine.Cloud.Analytics
{
    /// <summary>
    /// The type of request the client should submit.  Currently the REST API is tailored 
    /// around 'post.'  As new requests and end points become available, the verbs will
    /// follow.
    /// </summary>
    internal enum RestVerb { Get, Post }

    /// <summary>
    /// Rest interface.
    /// </summary>
    internal interface IRest
    {
        /// <summary>
        /// Execute the specified restParams.
        /// </summary>
        /// <param name='restParams'>RestParams object containing the http request.</param>
        void Execute(RestParams restParams);
    }
}
