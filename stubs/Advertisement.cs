// Stand-in for Unity Ads (UnityEngine.Advertisements): an ad is ready on every placement; a show
// is logged and kept for the host to read.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static readonly List<string> shown = new List<string>();
        public static bool IsReady(string placementId = null) => true;
        public static void Show(string placementId = null)
        {
            shown.Add(placementId);
            Debug.Log("Unity ad shown on " + (placementId ?? "the default placement"));
        }
    }
}
