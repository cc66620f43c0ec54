/*
 * Holds the SDK version string and turns the running Unity platform into a short lowercase name.
 */
namespace UnityEngine.Cloud.Analytics {
	internal static class UnityAnalyticsVersion
	{
#pragma warning disable 414
		public static string s_Version = "1.4";
#pragma warning restore 414
	}


public class PlatformInfo {

        /// <summary>
        /// Stays null until the first GetPlatformName call and then keeps the name for the rest of
        /// the run.
        /// </summary>
        private static string s_PlatformName;

        public static string GetPlatformName() {
            // Later calls return the cached name without checking Application.platform again.
            if (s_PlatformName != null) {
                return s_PlatformName;
            }

            // Editor, player and web player builds on the same OS get different names; for
            // example, OSXEditor gives "editor-mac" and OSXPlayer gives "mac".
            switch (Application.platform) {
                case RuntimePlatform.OSXDashboardPlayer:
                    s_PlatformName = "dash-mac";
                    break;
                case RuntimePlatform.OSXEditor:
                    s_PlatformName = "editor-mac";
                    break;
                case RuntimePlatform.OSXPlayer:
                    s_PlatformName = "mac";
                    break;
                case RuntimePlatform.OSXWebPlayer:
                    s_PlatformName = "web-mac";
                    break;
                case RuntimePlatform.WindowsEditor:
                    s_PlatformName = "editor-win";
                    break;
                case RuntimePlatform.WindowsPlayer:
                    s_PlatformName = "win";
                    break;
                case RuntimePlatform.WindowsWebPlayer:
                    s_PlatformName = "web-win";
                    break;
                case RuntimePlatform.IPhonePlayer:
                    s_PlatformName = "ios";
                    break;
                case RuntimePlatform.XBOX360:
                    s_PlatformName = "xbox360";
                    break;
                case RuntimePlatform.PS3:
                    s_PlatformName = "ps3";
                    break;
                case RuntimePlatform.Android:
                    s_PlatformName = "android";
                    break;
                case RuntimePlatform.LinuxPlayer:
                    s_PlatformName = "linux";
                    break;
                case RuntimePlatform.FlashPlayer:
                    s_PlatformName = "flash";
                    break;
                // Any platform not listed above is reported as the generic name "unity".
                default:
                    s_PlatformName = "unity";
                    break;
            }

            return s_PlatformName;
        }


}
}
