using System.Linq;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// Defines functions used to allow Google Mobile Ads SDK to make calls to user-implemented 
    /// code.
    public interface IMobileAdsClient
    {
        /// Initializes the mobile ads client with the specified app ID.
        void Initialize(string appId);

        /// Sets the app's audio volume with respect to other audio from the Mobile Ads SDK.
        /// Volume is a value between 0 (silent) and 1 (current device volume).
        void SetApplicationVolume(float volume);

        /// Sets whether the app is muted with respect to audio from the Mobile Ads SDK.
        void SetApplicationMuted(bool muted);

        /// Sets whether the app should be paused on background.
        /// IMPORTANT: Only available on iOS.
        void SetiOSAppPauseOnBackground(bool pause);
    }
}
