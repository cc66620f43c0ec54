using System.Collections;

namespace UnityEngine.Cloud.Analytics
{
    /// <summary>
    /// Runs the SDK's coroutines on a hidden object of its own that survives scene loads, so
    /// callers need no MonoBehaviour.
    /// </summary>
    internal static class CoroutineManager
    {
        private class CoroutineHost : MonoBehaviour
        {
        }

        private static CoroutineHost s_Host;

        public static void StartCoroutine(IEnumerator routine)
        {
            if (s_Host == null)
            {
                GameObject go = new GameObject("UnityAnalyticsCoroutines");
                Object.DontDestroyOnLoad(go);
                s_Host = go.AddComponent<CoroutineHost>();
            }
            s_Host.StartCoroutine(routine);
        }
    }
}
