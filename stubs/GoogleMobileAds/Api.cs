// Stand-in for the Google Mobile Ads SDK's GoogleMobileAds.Api (the SDK cannot be had here): a plain stand-in ad
// that loads at once (raising OnAdLoaded) and, shown, plays through synchronously. A rewarded video raises
// OnAdOpening, OnAdRewarded (1 coins) and OnAdClosed in that order. Each action is printed.
// AdPosition and the SDK enums are in src/GoogleMobileAds/Api.
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api.Mediation;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            Console.WriteLine("[Ads] initialized " + appId);
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();

        AdSize() { }
    }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        internal readonly List<string> testDevices = new List<string>();
        internal readonly List<string> keywords = new List<string>();
        internal readonly List<MediationExtras> mediationExtras = new List<MediationExtras>();

        AdRequest() { }

        public class Builder
        {
            readonly AdRequest mRequest = new AdRequest();

            public Builder AddTestDevice(string deviceId)
            {
                mRequest.testDevices.Add(deviceId);
                return this;
            }

            public Builder AddKeyword(string keyword)
            {
                mRequest.keywords.Add(keyword);
                return this;
            }

            public Builder AddMediationExtras(MediationExtras extras)
            {
                mRequest.mediationExtras.Add(extras);
                return this;
            }

            public AdRequest Build()
            {
                return mRequest;
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    /// <summary>Shows itself once loaded, as the SDK's banner does.</summary>
    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        /// <summary>
        /// This stub never raises OnAdOpening or OnAdClosed, while the SDK raises them when the
        /// user taps the banner and later returns to the app.
        /// </summary>
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        readonly string mAdUnitId;

        /// <summary>
        /// adSize and position are ignored here, while the SDK sizes and places the banner by them.
        /// </summary>
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            mAdUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Console.WriteLine("[Ads] banner loaded and shown " + mAdUnitId);
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show()
        {
            Console.WriteLine("[Ads] banner shown");
        }

        public void Hide()
        {
            Console.WriteLine("[Ads] banner hidden");
        }

        public void Destroy()
        {
            Console.WriteLine("[Ads] banner destroyed");
        }
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        /// <summary>
        /// This stub never raises it, since every load succeeds; the SDK raises it when a request
        /// fails or gets no ad.
        /// </summary>
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        readonly string mAdUnitId;
        bool mLoaded;

        public InterstitialAd(string adUnitId)
        {
            mAdUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            mLoaded = true;
            Console.WriteLine("[Ads] interstitial loaded " + mAdUnitId);
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return mLoaded;
        }

        public void Show()
        {
            if (!mLoaded)
            {
                return;
            }
            mLoaded = false;
            Console.WriteLine("[Ads] interstitial shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            mLoaded = false;
            Console.WriteLine("[Ads] interstitial destroyed");
        }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        bool mLoaded;

        RewardBasedVideoAd() { }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            mLoaded = true;
            Console.WriteLine("[Ads] rewarded video loaded " + adUnitId);
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return mLoaded;
        }

        public void Show()
        {
            if (!mLoaded)
            {
                return;
            }
            mLoaded = false;
            var reward = new Reward { Type = "coins", Amount = 1 };
            Console.WriteLine("[Ads] rewarded video shown, rewarded " + reward.Amount + " " + reward.Type);
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            // Here it is raised on every show with a fixed reward, while the SDK raises it only
            // once the user has watched enough to earn the ad unit's reward.
            OnAdRewarded?.Invoke(this, reward);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
