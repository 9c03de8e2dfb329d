/*
 * Chooses and shows banner and interstitial ads across several networks behind a lazily created
 * singleton. The first call to instance() runs the private constructor, which initializes the
 * networks through AdBridge and Admob and seeds the remove-ads flag. Both show methods skip their
 * work when that flag is positive, unless backdoorOpen is set. The weighted pickers turn a weight
 * table into running totals and map one random draw onto them. The interstitial pickers first keep
 * only networks whose readiness check passes and record a ready string that InterLog exposes.
 */
using UnityEngine;
using ChartboostSDK;

public class AdsManager {
    #region singleton
    private static AdsManager adsInstance;
    #endregion

    #region define
    /// <summary>
    /// Banner weights indexed by AdBannerType value; an entry with weight zero can never be picked.
    /// </summary>
    private int[] banner_dist_cn = new int[] { 0, 33, 67, 0 };

    /// <summary>
    /// Interstitial weights indexed by AdInterType value. They are read only for networks that
    /// report ready, so each network's share depends on which others are ready.
    /// </summary>
    private int[] inter_dist_cn = new int[] { 0, 20, 30, 30, 20 };

    private int[] inter_dist_en = new int[] { 0, 0, 40, 40, 20 };

    public const int WAI_BANNER_TIME = 5;
    /// <summary>
    /// When set, bypasses the saved remove-ads flag in both show methods and makes InterLog return
    /// its trace.
    /// </summary>
    public bool backdoorOpen;

    private string inter_ready_log;
    private string inter_gen_log;
    #endregion

    #region property
    private System.DateTime bannerStartTime;
    public bool bannerActive { get; private set; }
    private AdBannerType currBanner;
    private AdInterType currInter;
    #endregion

    #region method
    public static AdsManager instance()
    {
        if (adsInstance == null)
        {
            adsInstance = new AdsManager();
        }
        return adsInstance;
    }

    private AdsManager()
    {
        AdBridge.instance.Init_AD_GDT();

        AdBridge.instance.Init_AD_Baidu();

        AdBridge.instance.Init_AD_Vungle();

        AdBridge.instance.Init_AD_Chartboost();

        AdBridge.instance.Init_ApplovInter();

        AdBridge.instance.Init_AdColony();

        Admob.instance.Init("YOUR_ADMOB_BANNER_UNIT_ID", "YOUR_ADMOB_INTERSTITIAL_UNIT_ID");

        // Seeds the flag with 0 on first run only, leaving a stored purchase untouched.
        if (!PlayerPrefs.HasKey(ConstantsADs.AD_REMOVED))
        {
            PlayerPrefs.SetInt(ConstantsADs.AD_REMOVED, 0);
        }

    }

    public void showADBanner(BannerAlign by)
    {
        // A positive flag, stored by saveAdRemove, suppresses the banner unless backdoorOpen is
        // set.
        if (PlayerPrefs.GetInt(ConstantsADs.AD_REMOVED) > 0 && !backdoorOpen)
        {
            return;
        }

        int left_x = 0;
        switch (by)
        {
            case BannerAlign.CENTER_X_Y:
                left_x = 0;
                break;
            case BannerAlign.BOTTOM_Y_15:
                left_x = -250;
                break;
            default:
                break;
        }

        Debug.Log("ready to show banner");

        Admob.instance.ShowBanner();
        Debug.Log("show admob banner");

    }

    public void showADInter()
    {
        if (PlayerPrefs.GetInt(ConstantsADs.AD_REMOVED) > 0 && !backdoorOpen)
        {
            return;
        }
        
        inter_gen_log = "0";

        // Range(0, 100) yields 0 to 99, so draws 0 through 49, half of them, go to Chartboost and
        // the rest to AdMob.
        int rand = UnityEngine.Random.Range(0, 100);
        if (rand < 50)
        {
            if (Chartboost.hasInterstitial(CBLocation.HomeScreen))
            {
                Debug.Log("chartboost inter ready");
            }
            else
            {
                Debug.Log("chartboost inter NOT ready");
                Chartboost.cacheInterstitial(CBLocation.HomeScreen);
            }
            Chartboost.showInterstitial(CBLocation.HomeScreen);
        }
        else if (Admob.instance.IsInsterstitialReady())
        {
            Debug.Log("admob inter ready to show!");
            Admob.instance.ShowInterstitial();
        }
        else
        {
            Debug.Log("admob inter ready to load!");
            // When AdMob has nothing loaded, this call only starts a load, and no ad is shown on
            // this pass.
            Admob.instance.LoadInterstitial();
        }

        GameUIController.instance.ShowInterLog();
    }

    public bool interReady(AdInterType ad)
    {
        // Any other type value counts as not ready.
        switch (ad)
        {
            case AdInterType.AD_INTER_BAIDU:
                return AdBridge.instance._baiduInterReady();
            case AdInterType.AD_INTER_GDT:
                return AdBridge.instance._gdtInterReady();
            case AdInterType.AD_INTER_ADMOB:
                return Admob.instance.IsInsterstitialReady();
            case AdInterType.AD_INTER_CHARTBOOST:
                return AdBridge.instance.ChartboostInterReady();
            case AdInterType.AD_INTER_APPLOVIN:
                return AdBridge.instance._ApplovInterReady();
            default:
                return false;                        
        }
    }

    public bool IsInterReady()
    {
        // Walks every value from 0 up to, but not including, AD_INTER_NUM and stops at the first
        // ready network; with none ready it returns false.
        for (int curr_inter = 0; curr_inter < (int)AdInterType.AD_INTER_NUM; curr_inter ++)
        {
            if (interReady((AdInterType)curr_inter))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Builds running totals of banner_dist_cn and returns the first value whose total exceeds a
    /// draw in [0, total). With weights 0, 33, 67, 0 the totals are 0, 33, 100, 100, so draws 0 to
    /// 32 give value 1 and draws 33 to 99 give value 2.
    /// </summary>
    private AdBannerType GenBannerCN()
    {
        const int ad_num = (int)AdBannerType.AD_BANNER_NUM;

        int val_add = 0;

        int[] ready_val = new int[ad_num];

        for (int i = 0; i < ad_num; ++ i) {
            val_add += this.banner_dist_cn[i];
            ready_val[i] = val_add;
        }

        int rand_value = UnityEngine.Random.Range(0, val_add);

        Debug.LogFormat("banner rand ad = {0} val_add = {1}", rand_value, val_add);

        for (int i = 0; i < ad_num; ++i)
        {
            if (rand_value < ready_val[i])
            {
                Debug.LogFormat("banner gen ad type = {0}", (AdBannerType)i);
                return (AdBannerType)i;
            }
        }

        // Reached only when no running total exceeds the draw, as when every weight is zero and
        // Range(0, 0) returns 0.
        return AdBannerType.AD_BANNER_ADMOB;
    }


    /// <summary>
    /// Filters to ready networks, writing one "1" or "0" per type to inter_ready_log, then weights
    /// the ready ones by inter_dist_cn. For example, with only values 1 and 3 ready the totals are
    /// 20 and 50, so draws 0 to 19 pick 1 and draws 20 to 49 pick 3. With none ready the total is 0
    /// and the AdMob fallback is returned.
    /// </summary>
    private AdInterType GenInterCN()
    {
        const int ad_num = (int)AdInterType.AD_INTER_NUM;

        int val_add = 0;

        int[] ready_val = new int[ad_num];

        int[] ready_index = new int[ad_num];

        int ready_count = 0;

        inter_ready_log = string.Empty;

        for (int i = 0; i < ad_num; ++i)
        {
            if (interReady((AdInterType)i))
            {
                ready_index[ready_count++] = i;
                inter_ready_log += "1";
            }
            else
            {
                Debug.LogFormat("{0} NOT READY!", (AdInterType)i);
                inter_ready_log += "0";
            }
        }

        Debug.LogFormat("ready count = {0}", ready_count);

        for (int i = 0; i < ready_count; ++i)
        {
            val_add += this.inter_dist_cn[ready_index[i]];
            ready_val[i] = val_add;
        }

        int rand_value = UnityEngine.Random.Range(0, val_add);

        Debug.LogFormat("inter rand ad = {0} val_add = {1}", rand_value, val_add);

        for (int i = 0; i < ready_count; ++i)
        {
            if (rand_value < ready_val[i] && ready_index[i] < ad_num)
            {

                Debug.LogFormat("inter gen ad type = {0}", (AdInterType)ready_index[i]);
                return (AdInterType)ready_index[i];
            }
        }

        return AdInterType.AD_INTER_ADMOB;
    }

    /// <summary>
    /// Same selection as GenInterCN but weighted by inter_dist_en, where values 0 and 1 carry zero
    /// weight and are never chosen even when ready.
    /// </summary>
    private AdInterType GenInterEN()
    {
        const int ad_num = (int)AdInterType.AD_INTER_NUM;

        int val_add = 0;

        int[] ready_val = new int[ad_num];

        int[] ready_index = new int[ad_num];

        int ready_count = 0;

        inter_ready_log = string.Empty;

        for (int i = 0; i < ad_num; ++i)
        {
            if (interReady((AdInterType)i))
            {
                ready_index[ready_count++] = i;
                inter_ready_log += "1";
            }
            else
            {
                Debug.LogFormat("{0} NOT READY!", (AdInterType)i);
                inter_ready_log += "0";
            }
        }

        Debug.LogFormat("ready count = {0}", ready_count);

        for (int i = 0; i < ready_count; ++i)
        {
            val_add += this.inter_dist_en[ready_index[i]];
            ready_val[i] = val_add;
        }

        int rand_value = UnityEngine.Random.Range(0, val_add);

        Debug.LogFormat("inter rand ad = {0} val_add = {1}", rand_value, val_add);

        for (int i = 0; i < ready_count; ++i)
        {
            if (rand_value < ready_val[i] && ready_index[i] < ad_num)
            {

                Debug.LogFormat("inter gen ad type = {0}", (AdInterType)ready_index[i]);
                return (AdInterType)ready_index[i];
            }
        }

        return AdInterType.AD_INTER_ADMOB;
    }

    public void CacheInterAD()
    {
        AdBridge.instance._baiduInterReady();
        AdBridge.instance._gdtInterReady();
        AdBridge.instance.ChartboostInterReady();
        AdBridge.instance._ApplovInterReady();
    }

    /// <summary>
    /// Hides AdMob's banner rather than destroying it, so a later ShowBanner shows the same view
    /// again; HideBanner does nothing if no banner exists.
    /// </summary>
    public void removeADBanner()
    {
        AdBridge.instance.Remove_Banner_Baidu();
        AdBridge.instance.Remove_Banner_GDT();
        Admob.instance.HideBanner();
    }

    public void saveAdRemove()
    {
        PlayerPrefs.SetInt(ConstantsADs.AD_REMOVED, 1);
    }

    public string InterLog()
    {
        // Joins the per-type ready flags and the generated trace with a colon; returns an empty
        // string unless backdoorOpen is set.
        if (instance().backdoorOpen)
        {
            return inter_ready_log + ":" + inter_gen_log;
        }
        return string.Empty;
    }

    #endregion

}
