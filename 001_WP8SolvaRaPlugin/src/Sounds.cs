/*
 * Media always reports as not playing, and stopping the player does nothing.
 */
namespace WP8SolvaRaPlugin
{
    public class Sounds
    {
        public static bool IsMediaPlaying()
        {
            return false;
        }

        public static void StopMediaPlayer()
        {
        }
    }
}
