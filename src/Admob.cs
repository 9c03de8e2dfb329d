/*
 * Wraps Google Mobile Ads for one bottom banner and one interstitial behind a lazily created
 * shared instance. Init must run first. It stores both unit ids, creates and loads the banner, and
 * requests an interstitial, and the interstitial methods dereference the ad that request created.
 * InterRequest builds a fresh InterstitialAd on every call, replacing the previous one and
 * attaching the logging handlers to the new object. The banner is recreated only when none exists.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;

public class Admob
{
    private static Admob _instance;

    private BannerView bannerView;
    private InterstitialAd interstitial;

    private string _bannerId;
    private string _interId;

    /// <summary>
    /// Created on first access; every caller, including AdsManager, shares this object and its ads.
    /// </summary>
    public static Admob instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Admob();
            }
            return _instance;
        }
    }

    public Admob()
    {
    }

    public void ShowBanner()
    {
        Debug.Log("--admob bannber show");
        // If Init has not run, this builds the banner with whatever id is stored in _bannerId
        // before showing it.
        if (bannerView == null)
        {
            BannerInit();
        }
        bannerView.Show();
    }

    public void HideBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    public void LoadInterstitial()
    {
        // Requests a new ad whenever the current one has not loaded, so a load still in progress
        // is also replaced.
        if (!interstitial.IsLoaded())
        {
            InterRequest();
        }
    }

    public void ShowInterstitial()
    {
        if (interstitial.IsLoaded()) 
        {
            interstitial.Show();
        }
    }

    public bool IsInsterstitialReady()
    {
        return interstitial.IsLoaded();
    }

    private void InterRequest()
    {
        interstitial = new InterstitialAd(_interId);
        interstitial.OnAdLoaded += HandleOnInterLoaded;
        interstitial.OnAdFailedToLoad += HandleOnInterFailedToLoad;
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }

    private void BannerInit()
    {
        bannerView = new BannerView(_bannerId, AdSize.Banner, AdPosition.Bottom);

        bannerView.OnAdLoaded += HandleOnBannerLoaded;
        bannerView.OnAdFailedToLoad += HandleOnBannerFailedToLoad;

        AdRequest request = new AdRequest.Builder().Build();

        bannerView.LoadAd(request);
    }

    public void Init(string bannerId,string interId)
    {
        _bannerId = bannerId;
        _interId = interId;
        Debug.LogFormat("--banner {0},inter {1}", bannerId, interId);
        BannerInit();
        InterRequest();
    }

    public void HandleOnBannerLoaded(object sender, EventArgs args)
    {
        Debug.Log("--Admob OnAdLoaded event received.");
    }
    public void HandleOnBannerFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("-- Admob banner Failed to load: " + args.Message);
    }
    public void HandleOnInterLoaded(object sender, EventArgs args)
    {
        Debug.Log("--Admob Inter OnAdLoaded event received.");
    }
    public void HandleOnInterFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("--Admob Interstitial Failed to load: " + args.Message);
    }
}
