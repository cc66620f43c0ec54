/*
 * Declares callbacks for app pause, resume, periodic heartbeats, clicks and key presses.
 */
namespace UnityEngine.Cloud.Analytics
{
    internal interface IGameObserverListener
    {
        void OnAppPause();
        void OnAppResume();
        void OnHeartBeat(int delayInSeconds);
        void OnClick();
        void OnKey();
    }
}
