using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // This is an internal interface that abstracts an Interstitial object
    // (InterstitialAd object for iOS, InterstitialAd object for Android). This
    // hides the platform specific implementation from the user. See external
    // documentation for the InterstitialAd methods and properties.
    public interface IInterstitialClient
    {
        event EventHandler<EventArgs> OnAdLoaded;

        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<EventArgs> OnAdOpening;

        event EventHandler<EventArgs> OnAdClosed;

        event EventHandler<EventArgs> OnAdLeavingApplication;

        void CreateInterstitialAd(string adUnitId);

        void LoadAd(AdRequest request);

        /// <summary>
        /// Lets callers check that an ad has loaded before calling ShowInterstitial.
        /// </summary>
        bool IsLoaded();

        void ShowInterstitial();

        /// <summary>
        /// Frees the interstitial; CreateInterstitialAd has to be called again before it can be
        /// reused.
        /// </summary>
        void DestroyInterstitial();
    }
}
