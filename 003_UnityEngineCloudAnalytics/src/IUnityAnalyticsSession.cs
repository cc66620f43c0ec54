namespace UnityEngine.Cloud.Analytics
{
    /// <summary>
    /// A centralized object that coordinates interaction with the underlying components of the SDK such as the sessions
    /// event queue, input observer, debugging facilities, and analytics observers.
    /// </summary>
    public interface IUnityAnalyticsSession
    {
        /// <summary>
        /// Initializes the internals of the SDK with a specific Application ID.
        /// </summary>
        /// <param name="appId">
        /// The Application ID you wish to use for analytics.<br />
        /// The Application ID will associate the analytics with a project.<br />
        /// Accepted Values: A string uniquely identifying a project.
        /// </param>
        /// <param name="platform">
        /// A wrapper object that can be used by the caller to associate the current platform's RTE for use by the session.
        /// <br />
        /// Accepted Values: An object that supports the IPlatformWrapper interface.
        /// </param>
        void StartWithAppId(string appId, IPlatformWrapper platform);

        /// <summary>
        /// Sets the Application's userId.  This is an arbitrary string that the processing server utilizes for associating
        /// associated events, as well as, calculated tables in the future.  The value is global and will reside in the
        /// underlying long-lived SessionInfo object that is sent as default.events on application session start.
        /// </summary>
        /// <param name="userId">
        /// The userId you wish to use to associate events to a unique entity.
        /// </param>
        void SetUserId(string userId);

        /// <summary>
        /// Sets the Application user's gender.  This is an arbitrary string that the server can use for associating 
        /// calculated tables in the future.  If userGender is an acceptable value that the server recognizes, then the 
        /// value will be placed in the long-lived SessionInfo object that is sent as default.event data on connecting 
        /// to the server.
        /// </summary>
        /// <param name="userGender">
        /// A string symbol defining the gender of the user of the application.
        /// 
        /// May contain the values: "male" or "female"
        /// </param>
        void SetUserGender(string userGender);
        
        /// <summary>
        /// Sets the Application user's birth-year.  Originally planned for features like age-based demographic 
        /// comparison.  This value is recorded in the SessionInfo object that is sent as default.event data on connecting
        /// to the analytics server.
        /// </summary>
        /// <param name="birthYear">
        /// An integer indicating the user's birthyear.
        /// May contain values: > 1900
        /// </param>
        void SetUserBirthYear(int birthYear);

        /// <summary>
        /// Register a Unity iAP transaction
        /// </summary>
        /// <param name="amount">
        /// An float indicating the amount of currency of the purchase.
        /// </param>
        /// <param name="currency">
        /// c-iso currency string
        /// </param>
        /// <param name="receiptPurchaseData"></param>
        /// <param name="signature"></param>
        void Transaction(float amount, string currency, string receiptPurchaseData, string signature);

        /// <summary>
        /// Turns logging for the given Unity log type on or off.
        /// </summary>
        void SetLogLevel(LogType logType, bool enableLogging);
    }
}
