// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): initialization, placement readiness and
// showing a video that plays to its end, with the next one ready once it has.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed, Skipped, Finished,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        private const string RewardedPlacement = "rewardedVideo";

        private static HashSet<string> readyList;

        private static HashSet<string> readyPlacements => readyList ??= new HashSet<string>();

        public static bool isSupported => true;

        public static bool isInitialized { get; private set; }

        /// <summary>Starts the SDK; the rewarded placement has a video ready from then on.</summary>
        public static void Initialize(string gameId)
        {
            Debug.Log("Unity Ads initialized for game " + gameId);
            isInitialized = true;
            readyPlacements.Add(RewardedPlacement);
        }

        public static bool IsReady(string placementId)
        {
            return readyPlacements.Contains(placementId);
        }

        /// <summary>
        /// Plays the placement's video (FullscreenAd) and reports Finished, or Skipped when the user closes
        /// it sooner, then the next video is ready.
        /// </summary>
        public static void Show(string placementId, ShowOptions options)
        {
            readyPlacements.Remove(placementId);
            Debug.Log("Unity Ads: video of placement " + placementId + " plays");
            FullscreenAd.Play("UnityAdsVideo", finished =>
            {
                options?.resultCallback?.Invoke(finished ? ShowResult.Finished : ShowResult.Skipped);
                readyPlacements.Add(placementId);
            });
        }
    }
}
