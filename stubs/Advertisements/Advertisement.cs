// Stand-in for the ad service (UnityEngine.Advertisements): an ad is always ready, and showing it
// runs it to its end (Finished) while the network is reachable, or fails (Failed) when it is not.
// The result callback runs at once.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool IsReady()
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = Application.internetReachability == NetworkReachability.NotReachable
                ? ShowResult.Failed
                : ShowResult.Finished;
            Debug.Log("Ad " + placementId + ": " + result);
            if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(result);
        }
    }
}
