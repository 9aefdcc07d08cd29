// Stand-in for UnityEngine.Advertisements (the Unity Ads service), headless, for the host: an ad is always
// ready and reports Finished at once without showing anything.
using System;

namespace UnityEngine.Advertisements
{
    // Only the result the stand-in gives (the game also reads no other).
    public enum ShowResult
    {
        Finished,
    }

    public class ShowOptions
    {
        public bool pause;
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("[Ads] shown " + placementId);
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
