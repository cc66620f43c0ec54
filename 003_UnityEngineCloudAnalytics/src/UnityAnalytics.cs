namespace UnityEngine.Cloud.Analytics
{
    /// <summary>
    /// The SDK's entry point for the game. Both calls go to the shared session.
    /// </summary>
    public static class UnityAnalytics
    {
        public static void StartSDK(string appId)
        {
            UnityAnalyticsSession.GetSingleton().StartWithAppId(appId, new PlatformWrapper());
        }

        public static void Transaction(float amount, string currency, string receiptPurchaseData, string signature)
        {
            UnityAnalyticsSession.GetSingleton().Transaction(amount, currency, receiptPurchaseData, signature);
        }
    }
}
