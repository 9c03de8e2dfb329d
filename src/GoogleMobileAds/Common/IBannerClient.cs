using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // This is an internal interface that abstracts a Banner object (BannerView
    // object for iOS, AdView for Android). This hides the platform specific
    // implementation from the user. See external documentation for the
    // BannerView methods and properties.
    public interface IBannerClient
    {
        /// <summary>
        /// Lifecycle events; a failed load reports its reason through AdFailedToLoadEventArgs.
        /// </summary>
        event EventHandler<EventArgs> OnAdLoaded;

        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<EventArgs> OnAdOpening;

        event EventHandler<EventArgs> OnAdClosed;

        event EventHandler<EventArgs> OnAdLeavingApplication;

        /// <summary>
        /// Places the banner by a preset AdPosition.
        /// </summary>
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        /// <summary>
        /// Places the banner at explicit x and y coordinates instead of a preset position.
        /// </summary>
        void CreateBannerView(string adUnitId, AdSize adSize, int x, int y);

        void LoadAd(AdRequest request);

        void ShowBannerView();

        void HideBannerView();

        /// <summary>
        /// Frees the banner view, which can no longer be shown after this call.
        /// </summary>
        void DestroyBannerView();
    }
}
