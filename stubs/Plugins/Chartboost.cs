// Stand-in for the Chartboost Unity SDK: locations, caching and showing of interstitials and rewarded
// videos, with the SDK's static events. A cache request is filled on the next frame by a live Chartboost component.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation HomeScreen = new CBLocation("Home Screen");

        private readonly string name;

        private CBLocation(string name)
        {
            this.name = name;
        }

        public override string ToString() => name;
    }

    /// <summary>Why an ad could not be loaded or shown; every request fills here, so no reason is ever given.</summary>
    public enum CBImpressionError
    {
    }

// No user taps through or dismisses an ad here and every request fills, so these events are only subscribed to.
#pragma warning disable CS0067

    public class Chartboost : MonoBehaviour
    {
        /// <summary>The reward a completed rewarded video reports.</summary>
        private const int VideoReward = 10;

        private class Request
        {
            public CBLocation location;
            public bool video;
            public int frame;
        }

        private static HashSet<string> interstitialCache, videoCache;
        private static List<Request> requestList;

        private static HashSet<string> cachedInterstitials => interstitialCache ??= new HashSet<string>();
        private static HashSet<string> cachedVideos => videoCache ??= new HashSet<string>();
        private static List<Request> requests => requestList ??= new List<Request>();

        public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
        public static event Action<CBLocation> didDismissRewardedVideo;
        public static event Action<CBLocation> didCloseRewardedVideo;
        public static event Action<CBLocation> didClickRewardedVideo;
        public static event Action<CBLocation> didCacheRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;

        public static void cacheInterstitial(CBLocation location) => Cache(location, false);

        public static bool hasInterstitial(CBLocation location) => cachedInterstitials.Contains(location.ToString());

        /// <summary>Shows the cached interstitial, which is then used up; an uncached one only logs.</summary>
        public static void showInterstitial(CBLocation location)
        {
            if (!cachedInterstitials.Remove(location.ToString()))
            {
                Debug.Log("Chartboost: no interstitial cached at " + location + ", nothing shows");
                return;
            }
            Debug.Log("Chartboost: interstitial shows at " + location);
        }

        public static void cacheRewardedVideo(CBLocation location) => Cache(location, true);

        public static bool hasRewardedVideo(CBLocation location) => cachedVideos.Contains(location.ToString());

        /// <summary>
        /// Plays the cached video (FullscreenAd), then reports complete, unless the user closed it sooner,
        /// and close; it is used up at once, so a handler may cache the next one.
        /// </summary>
        public static void showRewardedVideo(CBLocation location)
        {
            cachedVideos.Remove(location.ToString());
            Debug.Log("Chartboost: rewarded video plays at " + location);
            FullscreenAd.Play("ChartboostVideo", finished =>
            {
                if (finished) didCompleteRewardedVideo?.Invoke(location, VideoReward);
                didCloseRewardedVideo?.Invoke(location);
            });
        }

        /// <summary>Queues a request unless the ad is already cached or asked for.</summary>
        private static void Cache(CBLocation location, bool video)
        {
            HashSet<string> cached = video ? cachedVideos : cachedInterstitials;
            string kind = video ? "rewarded video" : "interstitial";
            if (cached.Contains(location.ToString()) || requests.Any(r => r.video == video && r.location.ToString() == location.ToString()))
            {
                return;
            }
            Debug.Log("Chartboost: caching " + kind + " at " + location);
            requests.Add(new Request { location = location, video = video, frame = Time.frameCount });
        }

        /// <summary>Fills the requests made before this frame.</summary>
        void Update()
        {
            foreach (Request request in requests.Where(r => r.frame != Time.frameCount).ToList())
            {
                requests.Remove(request);
                if (request.video)
                {
                    cachedVideos.Add(request.location.ToString());
                    Debug.Log("Chartboost: rewarded video cached at " + request.location);
                    didCacheRewardedVideo?.Invoke(request.location);
                }
                else
                {
                    cachedInterstitials.Add(request.location.ToString());
                    Debug.Log("Chartboost: interstitial cached at " + request.location);
                }
            }
        }
    }

#pragma warning restore CS0067
}
