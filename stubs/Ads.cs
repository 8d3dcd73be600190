// Stand-in for the Unity Ads service (not the service): no ad network is reachable, so an ad is
// ready only once the host has queued how the viewer will end it.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        internal static Queue<ShowResult> queued = new Queue<ShowResult>();

        public static bool IsReady(string placementId) { return queued.Count > 0; }

        // The ad plays and its result comes back on a later frame; the ad is used up.
        public static void Show(string placementId, ShowOptions options)
        {
            var result = queued.Dequeue();
            Debug.Log("Ad " + placementId + " shows");
            Host.Later(() => options.resultCallback(result));
        }
    }
}

// Stand-ins for the Google Mobile Ads types that src/GoogleMobileAds names; nothing uses them.
namespace GoogleMobileAds.Api
{
    public class AdRequest { }
    public class AdFailedToLoadEventArgs : EventArgs { }
    public class CustomNativeEventArgs : EventArgs { }
}
