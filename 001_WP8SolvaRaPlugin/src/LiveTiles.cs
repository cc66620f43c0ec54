/*
 * Static tile helpers that do no device work: the device name is a fixed string, and both tile
 * updates return at once without reading any argument or touching storage.
 */
using System.IO.IsolatedStorage;

namespace WP8SolvaRaPlugin
{
    public class LiveTiles
    {
        public static string GetDeviceName()
        {
            // Every call returns the same text, so this value cannot tell one device from another.
            return "Not WP8 Device";
        }

        public static void UpdateTile()
        {
        }

        public static void UpdateFlipTile(string frontTitle, string frontSmallBackgroundFileName,
                                      string frontNormalBackgroundFileName,
                                      string frontWideBackgroundFileName,
                                      int notificationCount, byte[] backBackgroundPNGBytes,
                                      byte[] backWideBackgroundPNGBytes,
                                      string backTitle, string backContent,
                                      string backWideContent)
        {
        }
    }
}
