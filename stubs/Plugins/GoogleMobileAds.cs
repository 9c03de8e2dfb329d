// Stand-in for the Google Mobile Ads Unity SDK's Api: requests, banners, interstitials and the shared
// rewarded video, served by a test ad unit that fills every request at once.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        public int Width { get; }
        public int Height { get; }

        private AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public override string ToString() => Width + "x" + Height;
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

// The test ad unit never fails and never sends the user out of the app, so these events are only subscribed to.
#pragma warning disable CS0067

    public class BannerView
    {
        private static int visibleBanners;

        private readonly string adUnitId;
        private readonly AdSize size;
        private readonly AdPosition position;

        /// <summary>True while at least one banner is on screen.</summary>
        public static bool Showing => visibleBanners > 0;

        /// <summary>How many times Show was called on any banner.</summary>
        public static int ShowCount { get; private set; }

        public bool IsShowing { get; private set; }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.size = size;
            this.position = position;
        }

        /// <summary>The test ad fills every request: the banner has its ad at once.</summary>
        public void LoadAd(AdRequest request)
        {
            Debug.LogFormat("Admob banner {0} loaded", adUnitId);
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show()
        {
            ShowCount++;
            Debug.LogFormat("Admob banner {0} ({1}) shows at {2}", adUnitId, size, position);
            if (!IsShowing)
            {
                IsShowing = true;
                visibleBanners++;
            }
        }

        public void Hide()
        {
            Debug.LogFormat("Admob banner {0} is hidden", adUnitId);
            if (IsShowing)
            {
                IsShowing = false;
                visibleBanners--;
            }
        }
    }

    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Debug.LogFormat("Admob interstitial {0} loaded", adUnitId);
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>Shows the loaded ad, which is then used up.</summary>
        public void Show()
        {
            loaded = false;
            Debug.LogFormat("Admob interstitial {0} shows", adUnitId);
        }
    }

    /// <summary>The one rewarded video of the app, shared by every caller through Instance.</summary>
    public class RewardBasedVideoAd
    {
        private const string RewardType = "coins";
        private const double RewardAmount = 15;

        private bool loaded;
        private string adUnitId;

        private static RewardBasedVideoAd instance;

        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private RewardBasedVideoAd()
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            loaded = true;
            Debug.LogFormat("Admob rewarded video {0} loaded", adUnitId);
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>
        /// Plays the loaded video: opening and started now, rewarded once it has played to its end
        /// (FullscreenAd), and closed then or when the user closes it sooner. The video is used up at once,
        /// so a handler may load the next one.
        /// </summary>
        public void Show()
        {
            loaded = false;
            Debug.LogFormat("Admob rewarded video {0} shows", adUnitId);
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            FullscreenAd.Play("AdmobVideo", finished =>
            {
                if (finished) OnAdRewarded?.Invoke(this, new Reward { Type = RewardType, Amount = RewardAmount });
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }

#pragma warning restore CS0067
}
