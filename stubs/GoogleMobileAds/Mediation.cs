// Stand-in for the Google Mobile Ads SDK's mediation extras (GoogleMobileAds.Api.Mediation and its Vungle adapter;
// the SDK cannot be had here): the extras only keep the placements they are given.
namespace GoogleMobileAds.Api.Mediation
{
    public abstract class MediationExtras
    {
    }
}

namespace GoogleMobileAds.Api.Mediation.Vungle
{
    public class VungleInterstitialMediationExtras : MediationExtras
    {
        string[] mPlacements;

        public void SetAllPlacements(string[] placements)
        {
            mPlacements = placements;
        }
    }

    public class VungleRewardedVideoMediationExtras : MediationExtras
    {
        string[] mPlacements;

        public void SetAllPlacements(string[] placements)
        {
            mPlacements = placements;
        }
    }
}
