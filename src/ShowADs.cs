/*
 * Picks and shows a rewarded video from Unity Ads, Chartboost, Vungle or AdMob and grants the
 * reward through GameUIController. ShowADVideo runs CheckAD, which asks GenRewardVideo to choose
 * uniformly among the networks whose readiness check passes, then starts that network's video.
 * Rewards arrive through RewardedVideoCallback from three places: the Unity Ads Finished result,
 * AdMob's close event after its rewarded event has fired, and ChartboostSetup's close handler. The
 * AdMob readiness check also requests a load, so checking readiness can start a new request.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using ChartboostSDK;


public class ShowADs : MonoBehaviour
{
    /// <summary>
    /// Set by the first ShowADs to wake; any later one destroys its GameObject.
    /// </summary>
    public static ShowADs instance = null;

	public GameUIController gameUICtrl;
    
    public Text popUp;

    private string gameID;

    /// <summary>
    /// Number of networks, indexed 0 to 3 in the same order in RewardVideoReady and CheckAD.
    /// </summary>
    private const int AD_VIDEO_NUM = 4;

    void Start()
    {
        
    }

    void Awake()
    {
        gameID = "YOUR_UNITY_ADS_GAME_ID";

        // Runs before the duplicate check, so a duplicate ShowADs still requests an AdMob video
        // and initializes Unity Ads before its GameObject is destroyed.
        RequestAdmobVideo();

        if (UnityEngine.Advertisements.Advertisement.isSupported)
        {
            Advertisement.Initialize(gameID);
        }

        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            instance = this;
        }
    }

    public void popTip(string tip)
    {
        popUp.text = tip;
        // Shows the tip by activating the Text's parent object, so popUp must sit under a parent.
        popUp.transform.parent.gameObject.SetActive(true);
    }

	//response for reward video
	public void ShowADVideo()
	{
		CheckAD ();
	}

	//reward the user
	private void RewardResult()
	{
		gameUICtrl.RewardVideoEffect ();        
	}

    #region ADMOB

    /// <summary>
    /// Static so handlers are attached to the shared RewardBasedVideoAd instance once, across all
    /// requests and ShowADs instances. They stay on the first ShowADs, so they act on the current
    /// instance.
    /// </summary>
    private static bool rewardBasedEventHandlersSet;

    public const string ADMOB_VIDEO_ID = "YOUR_ADMOB_REWARDED_UNIT_ID";

    /// <summary>
    /// Reset before each AdMob show, set by the rewarded event and read on close; the handlers
    /// reach it through instance.
    /// </summary>
    private bool AdmobVideoComplete;

    private void RequestAdmobVideo()
    {
        RewardBasedVideoAd rewardBasedVideo = RewardBasedVideoAd.Instance;

        if (!rewardBasedEventHandlersSet)
        {
            // Called when an ad request has successfully loaded.
            rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
            // Called when an ad request failed to load.
            rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;            // Called when an ad is shown.
            rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;

            // Called when the ad starts to play.
            rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
            // Called when the user should be rewarded for watching a video.
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            // Called when the ad is closed.
            rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
            // Called when the ad click caused the user to leave the application.
            rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

            rewardBasedEventHandlersSet = true;

        }

        Debug.LogFormat("--admob video {0}", ADMOB_VIDEO_ID);
        AdRequest request = new AdRequest.Builder().Build();

        // Every call issues a fresh load on the shared RewardBasedVideoAd, even if one is already
        // pending.
        rewardBasedVideo.LoadAd(request, ADMOB_VIDEO_ID);

    }

    /// <summary>
    /// Returns true when an AdMob video is loaded. Otherwise it starts a new request and returns
    /// false, so the video cannot become ready within the same call.
    /// </summary>
    private bool AdmobVideoReady()
    {
        
        if (RewardBasedVideoAd.Instance.IsLoaded())
        {
            return true;
        }

        RequestAdmobVideo();
        return false;
    }


    #endregion

    /// <summary>
    /// Checks Unity Ads, Chartboost, Vungle and AdMob in that order and stops at the first ready
    /// one. The AdMob request that AdmobVideoReady may start therefore happens only when the other
    /// three are not ready.
    /// </summary>
    public bool AdReady()
    {
        if (Advertisement.isInitialized && Advertisement.IsReady(ConstantsADs.RewardedZoneId))
        {
            return true;
        }

        if (AdBridge.instance.ChartboostVideoReady())
        {
            return true;
        }

        if (AdBridge.instance.VungleReady())
        {
            return true;
        }

        if (AdmobVideoReady())
        {
            return true;
        }

        return false;

    }

    private void ShowUnityVideo()
	{
		var options = new ShowOptions { resultCallback = handleShowResult };
		Advertisement.Show(ConstantsADs.RewardedZoneId, options);
	}

    /// <summary>
    /// Any index outside 0 to 3 counts as ready; GenRewardVideo only asks about 0 to 3.
    /// </summary>
    private bool RewardVideoReady(int video_index)
    {
        switch (video_index)
        {
            case 0:
                if (UnityEngine.Advertisements.Advertisement.isInitialized && UnityEngine.Advertisements.Advertisement.IsReady(ConstantsADs.RewardedZoneId))
                {
                    return true;
                }
                break;
            case 1:
                if (AdBridge.instance.ChartboostVideoReady())
                {
                    return true;
                }
                break;
            case 2:
                if (AdBridge.instance.VungleReady())
                {
                    return true;
                }
                break;
            case 3:
                if (AdmobVideoReady())
                {
                    return true;
                }
                break;
            default:
                return true;
                
        }
        
        return false;
    }

    /// <summary>
    /// Gives each ready network an equal weight of 33 and maps one draw onto the running totals.
    /// With indices 0 and 3 ready the totals are 33 and 66, so draws 0 to 32 pick Unity Ads and 33
    /// to 65 pick AdMob. With none ready the total is 0, the draw is 0, nothing matches and -1 is
    /// returned.
    /// </summary>
    private int GenRewardVideo()
    {
        const int ad_num = AD_VIDEO_NUM;

        int val_add = 0;

        int[] ready_val = new int[ad_num];

        int[] ready_index = new int[ad_num];

        int ready_count = 0;
        for (int i = 0; i < ad_num; ++i)
        {
            if (RewardVideoReady(i))
            {
                ready_index[ready_count++] = i;
            }
            else
            {
                Debug.LogFormat("--video {0} NOT READY!", i);
            }
        }

        Debug.LogFormat("--video ready count = {0}", ready_count);

        for (int i = 0; i < ready_count; ++i)
        {
            val_add += 33;
            ready_val[i] = val_add;
        }

        int rand_value = UnityEngine.Random.Range(0, val_add);

        Debug.LogFormat("--video rand ad = {0} val_add = {1}", rand_value, val_add);

        for (int i = 0; i < ready_count; ++i)
        {
            if (rand_value < ready_val[i] && ready_index[i] < ad_num)
            {

                Debug.LogFormat("--video gen ad type = {0}", ready_index[i]);
                return ready_index[i];
            }
        }

        return -1;
    }

    private void CheckAD()
    {
        // A result of -1 from GenRewardVideo lands in the default case, so nothing is shown and no
        // reward is granted.
        switch (GenRewardVideo())
        {
            case 0:
                Debug.Log("--video unity ready");
                ShowUnityVideo();
                break;
            case 1:
                Debug.Log("--video chartboost  ready");
                // No reward is granted here; ChartboostSetup grants it when the video closes after
                // completing.
                AdBridge.instance.ShowChartboostVideo();
                break;
            case 2:
                Debug.Log("--show vungle");
                AdBridge.instance.ShowVungle();
                break;
            case 3:
                Debug.Log("--show video admob ");
                // Cleared first so a flag left over from an earlier video cannot grant a reward
                // for this one.
                AdmobVideoComplete = false;
                RewardBasedVideoAd.Instance.Show();
                break;
            default:
                Debug.Log("--ALL VIDEO NOT READY!");
                break;
        }
    }

    /// <summary>
    /// Only Finished grants the reward; skipped and failed results are only logged.
    /// </summary>
    private void handleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                RewardedVideoCallback();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    /// <summary>
    /// Public because ChartboostSetup calls it on the shared instance; every path to the reward
    /// passes through here.
    /// </summary>
    public void RewardedVideoCallback()
    {
        Debug.Log("The ad was successfully shown.");

        RewardResult();
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        Debug.Log(
            "User rewarded with: " + amount.ToString() + " " + type);
        instance.AdmobVideoComplete = true;
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        Debug.Log("--HandleRewardBasedVideoLoaded");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {        
        Debug.Log("--HandleRewardBasedVideoFailedToLoad -- " + args.Message);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        Debug.Log("--HandleRewardBasedVideoOpened");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        Debug.Log("--HandleRewardBasedVideoStarted");
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        Debug.Log("--HandleRewardBasedVideoClosed");

        // Grants the reward only if OnAdRewarded fired after CheckAD cleared the flag, so closing
        // early grants nothing.
        if (instance.AdmobVideoComplete)
        {
            instance.RewardedVideoCallback();
        }
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        Debug.Log("--HandleRewardBasedVideoLeftApplication");
    }

    public void LoadingActive()
    {
    }

    /// <summary>
    /// Called from ChartboostSetup's completion, failure and dismiss handlers.
    /// </summary>
    public void LoadingInactive()
    {
    }
}
