using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // This is an internal interface that abstracts the AdLoader object. This
    // hides the platform specific implementation from the user. See external
    // documentation for the objects methods and properties.
    public interface IAdLoaderClient
    {
        /// <summary>
        /// Only custom template ads are reported, through OnCustomNativeTemplateAdLoaded; a failed
        /// request raises OnAdFailedToLoad.
        /// </summary>
        event System.EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event System.EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        void LoadAd(AdRequest request);
    }
}
