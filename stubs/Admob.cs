// Stand-in for the AdMob plugin (namespace admob): the members the ads controller calls. No ad
// network is reached: a load with an ad unit id fills the ad at once, a show uses it up, logs it
// and raises the event a user's watching would; the host reads what was shown.
using System.Collections.Generic;
using UnityEngine;

namespace admob
{
    public delegate void AdmobEventHandler(string eventName, string msg);

    public class AdProperties { public bool isTesting; }

    public enum AdSize { BANNER, SMART_BANNER }

    public enum AdPosition { TOP_CENTER, BOTTOM_CENTER }

    public static class AdmobEvent
    {
        public const string onAdLoaded = "onAdLoaded", onAdClosed = "onAdClosed", onRewardedVideoCompleted = "onRewardedVideoCompleted";
    }

    public class Admob
    {
        internal static Admob instance;
        public static Admob Instance() => instance ??= new Admob();

        public event AdmobEventHandler bannerEventHandler, interstitialEventHandler, rewardedVideoEventHandler;
        bool interstitial, rewardedVideo;
        public AdProperties properties;
        public int interstitialsShown, rewardedVideosShown;
        public readonly Dictionary<string, (AdSize size, AdPosition position)> banners = new Dictionary<string, (AdSize, AdPosition)>();

        public void initSDK(string appId, AdProperties properties)
        {
            this.properties = properties;
            Debug.Log("AdMob started for " + appId + (properties.isTesting ? " with test ads" : ""));
        }

        public void loadInterstitial(string id) => interstitial |= !string.IsNullOrEmpty(id);
        public bool isInterstitialReady() => interstitial;
        public void showInterstitial()
        {
            if (Show(ref interstitial, ref interstitialsShown, "interstitial")) interstitialEventHandler?.Invoke(AdmobEvent.onAdClosed, "");
        }

        public void loadRewardedVideo(string id) => rewardedVideo |= !string.IsNullOrEmpty(id);
        public bool isRewardedVideoReady() => rewardedVideo;
        public void showRewardedVideo()
        {
            if (Show(ref rewardedVideo, ref rewardedVideosShown, "rewarded video")) rewardedVideoEventHandler?.Invoke(AdmobEvent.onRewardedVideoCompleted, "");
        }

        // A show uses the loaded ad up.
        static bool Show(ref bool loaded, ref int shown, string kind)
        {
            if (!loaded) return false;
            loaded = false;
            shown++;
            Debug.Log("AdMob " + kind + " shown");
            return true;
        }

        public void showBannerRelative(string id, AdSize size, AdPosition position, int marginY, string instanceName)
        {
            banners[instanceName] = (size, position);
            Debug.Log($"AdMob banner {instanceName}: {size} at {position}");
            bannerEventHandler?.Invoke(AdmobEvent.onAdLoaded, instanceName);
        }
        public void removeBanner(string instanceName) => banners.Remove(instanceName);
    }
}
