using System;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Results arrive only through these events, so subscribe to both before calling LoadAd.
    /// </summary>
    public interface IAdLoaderClient {
        // Raised when an ad failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        
        // Raised when a custom native ad is loaded.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
        
        // Tells the AdLoaderClient to load an ad.
        void LoadAd(AdRequest request);
    }
}
