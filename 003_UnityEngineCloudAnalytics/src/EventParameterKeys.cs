/*
 * Holds the string keys and names used in analytics event payloads, so the code that builds events
 * and the code that reads them spell them the same way.
 */
using UnityEngine.Cloud.Analytics;

namespace UnityEngine.Cloud.Analytics {

  internal static class EventParameterKeys
  {
      public const string EventType = "type";
      public const string ApplicationId = "appid";
      public const string UserId = "userid";
      public const string SessionId = "sessionid";
      /// <summary>
      /// The wire key is short even though the constant name is long.
      /// </summary>
      public const string TimeStamp = "ts";
      public const string PlatformName = "platform";
      public const string SdkVersion = "sdk_ver";
      public const string Events = "events";
      public const string CommonHeader = "header";
      public const string DebugDevice = "debug_device";
      /// <summary>
      /// The Event-prefixed constants hold camelCase values, unlike the snake_case field keys
      /// around them.
      /// </summary>
      public const string EventAppStart = "appStart";
      public const string EventAppRunning = "appRunning";
      public const string Duration = "duration";
      public const string Clicks = "clicks";
      public const string KeyPresses = "keys";
      public const string EventTransaction = "transaction";
      public const string TransactionReceipt = "receipt";
      public const string TransactionReceiptData = "data";
      public const string TransactionSignature = "signature";
      public const string TransactionAmount = "amount";
      public const string TransactionCurrency = "currency";
      public const string TransactionId = "transactionid";
      public const string EventUserInfo = "userInfo";
      public const string CustomUserId = "custom_userid";
      /// <summary>
      /// The constant is named Gender but the value sent is "sex"; search by value when matching
      /// server data.
      /// </summary>
      public const string Gender = "sex";
      public const string BirthYear = "birth_year";
      public const string EventDeviceInfo = "deviceInfo";
      public const string AppVer = "app_ver";
      public const string OSVer = "os_ver";
      public const string DeviceModel = "model";
      public const string Manufacturer = "manufacturer";
      public const string DeviceMake = "make";
      public const string GameEngineVer = "engine_ver";
      public const string ProcessorType = "processor_type";
      public const string SystemMemorySize = "system_memory_size";
      public const string DeviceId = "deviceid";
      public const string Timezone = "timezone";
      public const string Changed = "changed";
      public const string AppName = "app_name";

      /// <summary>
      /// These two keys follow the same snake_case form as the device fields above.
      /// </summary>
      public const string AppInstallMode = "app_install_mode";
      public const string RootedJailbroken = "rooted_jailbroken";
  }
}
