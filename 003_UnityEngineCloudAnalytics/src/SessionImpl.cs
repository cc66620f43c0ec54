/*
 * StartWithAppId fills the state that every later send reads (app id, stored user id, session id,
 * end point and REST client) before it sends the first two events. Each public setter builds one
 * PlayRMEvent with a single field and hands it to Send, which wraps it with the common header into
 * a JSON POST through IRest. Send treats a null app id as not started, so StartWithAppId must run
 * first. Replies are only logged; nothing here retries or queues an event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace UnityEngine.Cloud.Analytics
{
    /// <summary>
    /// Sends each event at once, with the common header, to the events end point. The end point is
    /// read from the ANALYTICS_EVENTS_URL environment variable at start; when it is unset nothing
    /// is sent. Calls before StartWithAppId are dropped. Start sends appStart and deviceInfo.
    /// </summary>
    internal class SessionImpl : IUnityAnalyticsSession
    {
        private const string k_EventsEndPointSetting = "ANALYTICS_EVENTS_URL";
        /// <summary>
        /// File name under Application.persistentDataPath that holds the user id.
        /// </summary>
        private const string k_UserIdFile = "unity_analytics_userid";

        private string m_AppId;
        private string m_UserId;
        /// <summary>
        /// Set to DateTime.UtcNow.Ticks at start, so each start gets a new id counted in
        /// 100-nanosecond steps.
        /// </summary>
        private long m_SessionId;
        private string m_EventsEndPoint;
        private IPlatformWrapper m_Platform;
        private IRest m_Rest;

        public SessionImpl()
        {
        }

        public void StartWithAppId(string appId, IPlatformWrapper platform)
        {
            // Calling it again resets the session id and sends appStart and deviceInfo again; a
            // null appId leaves Send dropping every event.
            m_AppId = appId;
            m_Platform = platform;
            m_UserId = LoadOrCreateUserId();
            m_SessionId = DateTime.UtcNow.Ticks;
            // Read only here, so a later change to the variable has no effect until the next
            // start.
            m_EventsEndPoint = Environment.GetEnvironmentVariable(k_EventsEndPointSetting);
            m_Rest = new RestProvider().Provide();
            if (string.IsNullOrEmpty(m_EventsEndPoint))
                Logger.Log(LogType.Warning, k_EventsEndPointSetting + " is not set: events will not be sent");
            // Sent only after the end point and REST client are set, since Send uses both.
            Send(new PlayRMEvent(EventParameterKeys.EventAppStart));
            // The device values the platform wrapper gives (its bundle identifier as the app name);
            // the platform name is in the common header.
            PlayRMEvent deviceInfo = new PlayRMEvent(EventParameterKeys.EventDeviceInfo);
            deviceInfo.fields[EventParameterKeys.AppVer] = platform.GetAppVersion();
            deviceInfo.fields[EventParameterKeys.AppName] = platform.GetAppBundleIdentifier();
            deviceInfo.fields[EventParameterKeys.AppInstallMode] = platform.GetAppInstallMode();
            deviceInfo.fields[EventParameterKeys.RootedJailbroken] = platform.IsRootedOrJailbroken();
            Send(deviceInfo);
        }

        /// <summary>
        /// The SDK's own user id is made once and kept in a file, so it stays the same between
        /// runs.
        /// </summary>
        private static string LoadOrCreateUserId()
        {
            string path = Path.Combine(Application.persistentDataPath, k_UserIdFile);
            // An existing file's whole text is returned as the id, with nothing checked.
            if (File.Exists(path))
                return File.ReadAllText(path);
            // Format "N" gives 32 hex digits with no hyphens.
            string userId = Guid.NewGuid().ToString("N");
            // Makes the folder when it is missing and does nothing when it exists, so the write
            // below can create the file.
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(path, userId);
            return userId;
        }

        public void SetUserId(string userId)
        {
            // The custom id goes in this event only; the header keeps sending m_UserId from the
            // file.
            PlayRMEvent e = new PlayRMEvent(EventParameterKeys.EventUserInfo);
            e.fields[EventParameterKeys.CustomUserId] = userId;
            Send(e);
        }

        public void SetUserGender(string userGender)
        {
            PlayRMEvent e = new PlayRMEvent(EventParameterKeys.EventUserInfo);
            e.fields[EventParameterKeys.Gender] = userGender;
            Send(e);
        }

        public void SetUserBirthYear(int birthYear)
        {
            PlayRMEvent e = new PlayRMEvent(EventParameterKeys.EventUserInfo);
            e.fields[EventParameterKeys.BirthYear] = birthYear;
            Send(e);
        }

        /// <summary>
        /// Each transaction gets its own id. The receipt is sent only when there is receipt data.
        /// </summary>
        public void Transaction(float amount, string currency, string receiptPurchaseData, string signature)
        {
            PlayRMEvent e = new PlayRMEvent(EventParameterKeys.EventTransaction);
            e.fields[EventParameterKeys.TransactionAmount] = amount;
            e.fields[EventParameterKeys.TransactionCurrency] = currency;
            // A new GUID on every call, so sending the same purchase twice gives two ids.
            e.fields[EventParameterKeys.TransactionId] = Guid.NewGuid().ToString("N");
            // Only the data is checked: a null signature is still sent, as null.
            if (receiptPurchaseData != null)
            {
                e.fields[EventParameterKeys.TransactionReceipt] = new Dictionary<string, object>
                {
                    { EventParameterKeys.TransactionReceiptData, receiptPurchaseData },
                    { EventParameterKeys.TransactionSignature, signature }
                };
            }
            Send(e);
        }

        public void SetLogLevel(LogType logType, bool enableLogging)
        {
            Logger.SetLogLevel(logType, enableLogging);
        }

        private void Send(PlayRMEvent e)
        {
            // m_AppId marks the session as started; it is set only in StartWithAppId.
            if (m_AppId == null)
            {
                Logger.Log(LogType.Warning, "event " + e.fields[EventParameterKeys.EventType] + " dropped: the SDK is not started");
                return;
            }
            // Dropped without a message; the warning was given once at start.
            if (string.IsNullOrEmpty(m_EventsEndPoint))
                return;

            // Rebuilt on every send, so the platform name and debug flag are read at send time.
            Dictionary<string, object> header = new Dictionary<string, object>
            {
                { EventParameterKeys.ApplicationId, m_AppId },
                { EventParameterKeys.UserId, m_UserId },
                { EventParameterKeys.SessionId, m_SessionId },
                { EventParameterKeys.PlatformName, PlatformInfo.GetPlatformName() },
                { EventParameterKeys.SdkVersion, UnityAnalyticsVersion.s_Version },
                { EventParameterKeys.DebugDevice, Debug.isDebugBuild }
            };
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                { EventParameterKeys.CommonHeader, header },
                { EventParameterKeys.Events, new object[] { e.fields } }
            };

            RestParams request = new RestParams();
            request.url = m_EventsEndPoint;
            request.verb = RestVerb.Post;
            // Serialized with Json.NET and encoded as UTF-8.
            request.body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data));
            request.headers = new Dictionary<string, string> { { "Content-Type", "application/json" } };
            request.callback = response =>
            {
                // A non-empty error text counts as failure; success is logged at Log level, which
                // is off by default, so it shows only after SetLogLevel turns it on.
                if (!string.IsNullOrEmpty(response.error))
                    Logger.Log(LogType.Warning, "events not sent: " + response.error);
                else
                    Logger.Log(LogType.Log, "events sent: " + response.statusCode);
            };
            m_Rest.Execute(request);
        }
    }
}
