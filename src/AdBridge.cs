/*
 * Exposes one lazily created, shared object that callers use to query and show ads. Only the
 * rewarded-video and interstitial members call the Chartboost SDK, and each of them uses the
 * home-screen location. The other ready checks return fixed values. A ready method also starts
 * caching when nothing is loaded, so callers poll it before calling the matching show method.
 */
using UnityEngine;
using ChartboostSDK;

public class AdBridge
{
    private static AdBridge bridgeInstance;
    private AdBridge() { }
    public static AdBridge instance
    {
        get
        {
            // The object is created on first access and reused after that. The check takes no
            // lock, so callers are assumed to be on one thread.
            if (bridgeInstance == null)
            {
                bridgeInstance = new AdBridge();
            }
            return bridgeInstance;
        }
    }
    public void Init_AD_Baidu()
    {
     }
    public void Init_AD_GDT()
    {
    }
    public void Init_AD_Chartboost()
    {
    }

    public void Init_AD_Vungle()
    {
    }
    public void Init_ApplovInter()
    {
    }

    public void Init_AdColony()
    {
    }

    public void Show_Banner_GDT(int y_offset, float alpha)
    {
    }

    public void Show_Inter_GDT()
    {
        
    }
    public void Remove_Banner_GDT()
    {
    }

    public void Show_Banner_Baidu(int y_offset, float alpha)
    {

    }

    public void Show_Inter_Baidu()
    {
        
    }

    public void Remove_Banner_Baidu()
    {

    }
    public int isChineseLanguge()
    {
        // Returns 1 without looking at the device, unlike the locale test in Common.
        return 1;
    }
    public bool _baiduInterReady()
    {
        return false;
    }
    public bool _gdtInterReady()
    {
       return false;
    }
   
    public bool VungleReady()
    {
        return false;
    }
    public bool _ApplovInterReady()
    {
        return false;
    }

    public void ShowVungle()
    {
    }
    public void ShowApplovInter()
    {
    }

    public bool ChartboostVideoReady()
    {
        // If nothing is cached, a load is requested and the cache is checked again. A load that
        // has not finished still gives false, so callers can poll until it turns true.
        if (!Chartboost.hasRewardedVideo(CBLocation.HomeScreen))
            Chartboost.cacheRewardedVideo(CBLocation.HomeScreen);

        return Chartboost.hasRewardedVideo(CBLocation.HomeScreen);
    }

    public void ShowChartboostVideo()
    {
        Chartboost.showRewardedVideo(CBLocation.HomeScreen);
    }

    public bool ChartboostInterReady()
    {
        // Uses the same request-then-recheck pattern as the rewarded-video check, here for
        // interstitials.
        if (!Chartboost.hasInterstitial(CBLocation.HomeScreen))
            Chartboost.cacheInterstitial(CBLocation.HomeScreen);

        return Chartboost.hasInterstitial(CBLocation.HomeScreen);
    }

    public void ShowChartboostInter()
    {
        Chartboost.showInterstitial(CBLocation.HomeScreen);
    }
    /// <summary>
    /// Requests an interstitial load without first checking whether one is already cached.
    /// </summary>
    public void ChartboostCacheInter()
    {
        Chartboost.cacheInterstitial(CBLocation.HomeScreen);
    }

    public bool AdColonyVideoReady()
    {
        return true;
    }

    public void ShowAdColonyVideo()
    {
    }

    public bool AdColonyInterReady()
    {
        return true;
    }

    public void ShowAdColonyInter()
    {
    }
    public int DeviceBannerSizeWidth()
    {
        return 0;
    }
}
