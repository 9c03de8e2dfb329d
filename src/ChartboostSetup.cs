/*
 * Sets up Chartboost caching for rewarded video and interstitials and passes rewarded-video events
 * on to ShowADs. Awake adds a Chartboost component on every instance, but the static isSetup guard
 * subscribes the event handlers only once per run, so they stay bound to the first instance. Start
 * requests caching at HomeScreen for whichever ad is missing. Completion sets chartComplete, and
 * the close handler reads and clears it to decide whether to grant the reward. Failure, dismissal
 * and completion also call ShowADs.LoadingInactive.
 */
using UnityEngine;
using ChartboostSDK;

public class ChartboostSetup : MonoBehaviour
{
    public static ChartboostSetup instance { get; private set; }

    /// <summary>
    /// Static so that later instances do not subscribe a second set of handlers to Chartboost's
    /// static events, which would run each callback twice.
    /// </summary>
    private static bool isSetup = false;
    /// <summary>
    /// Set by the completion event and cleared on close; only the instance whose handlers were
    /// subscribed ever changes it.
    /// </summary>
    private bool chartComplete = false;

    void Awake()
    {
        instance = this;

        Debug.Log("--chartboost ready to setup");
        gameObject.AddComponent<Chartboost>();

        if (!isSetup)
        {
            chartboostSetup();
            isSetup = true;
        }
    }

    void Start()
    {
        if (!Chartboost.hasRewardedVideo(CBLocation.HomeScreen))
        {
            Debug.LogFormat("--chartboost video is NOT ready");
            Chartboost.cacheRewardedVideo(CBLocation.HomeScreen);
        }

        if (!Chartboost.hasInterstitial(CBLocation.HomeScreen))
        {
            Debug.LogFormat("--chartboost inter is NOT ready");
            Chartboost.cacheInterstitial(CBLocation.HomeScreen);
        }
    }

    private void chartboostSetup()
    {
        Debug.Log("--chartboost setup");
        
        ///Impression Error Event
        Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;

        ///left and closed callback
        Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
        Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;

        //Reawrd click Event
        Chartboost.didClickRewardedVideo += didClickRewardedVideo;

        //Cache RewardVideo CallBack
        Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;

        //Video Complete CallBack
        Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;

    }

    private void didInitialize(bool status)
    {
        Debug.Log(string.Format("chartboost:didInitialize: {0}", status));
    }

    private void didCompleteRewardedVideo(CBLocation location, int reward)
    {
        ShowADs.instance.LoadingInactive();
        Debug.Log(string.Format("chartboost:didCompleteRewardedVideo: reward {0} at location {1}", reward, location));
        chartComplete = true;
    }

    private void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
    {
        ShowADs.instance.LoadingInactive();
        Debug.Log(string.Format("chartboost:didFailToLoadRewardedVideo: {0} at location {1}", error, location));
    }
    
    private void didDismissRewardedVideo(CBLocation location)
    {
        ShowADs.instance.LoadingInactive();
        Debug.Log("chartboost:didDismissRewardedVideo: " + location);
    }
    /// <summary>
    /// The next video is cached right after close. The player's reward is granted here on close,
    /// through ShowADs.RewardedVideoCallback, only when the video completed.
    /// </summary>
    private void didCloseRewardedVideo(CBLocation location)
    {
        Debug.Log("chartboost:didCloseRewardedVideo: " + location);

        Chartboost.cacheRewardedVideo(CBLocation.HomeScreen);
        if (chartComplete)
            ShowADs.instance.RewardedVideoCallback();
        // Cleared after every close, so a video that is closed without completing grants nothing.
        chartComplete = false;
    }
    private void didClickRewardedVideo(CBLocation location)
    {
        Debug.Log("chartboost:didClickRewardedVideo: " + location);
    }

    private void didCacheRewardedVideo(CBLocation location)
    {
        Debug.Log("chartboost:didCacheRewardedVideo: " + location);
    }
}
