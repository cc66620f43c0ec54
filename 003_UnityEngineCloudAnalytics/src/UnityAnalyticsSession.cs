/*
 * Lazy singleton for the analytics session. Both the private instance property and GetSingleton
 * create one SessionImpl on first use and return that same object afterwards.
 */
namespace UnityEngine.Cloud.Analytics
{
        public static class UnityAnalyticsSession
        {
            static SessionImpl s_Implementation = null;

            static IUnityAnalyticsSession instance
            {
                get
                {
                    if (s_Implementation == null)
                        s_Implementation = new SessionImpl();

                    return s_Implementation;
                }
            }

            public static IUnityAnalyticsSession GetSingleton()
            {
                if (s_Implementation == null)
                    s_Implementation = new SessionImpl();

                return s_Implementation;
            }

}
}
