/*
 * Manages banner, interstitial and rewarded-video ads through the Google Mobile Ads SDK, and adds
 * Vungle mediation extras to interstitial and rewarded requests. Awake reads the player's no-ads
 * flag and initializes the SDK. Start then loads a banner, hooks the rewarded-video callbacks and
 * reads the interstitial interval and score threshold from Unity Remote Settings, reading them
 * again on every remote update. The no-ads flag gates the banner and interstitial paths but not
 * rewarded video; when the player's no-ads event fires, the flag is set and both banner and
 * interstitial are destroyed. Every ad open and close callback pauses or unpauses the sound
 * manager.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using GoogleMobileAds.Api.Mediation.Vungle;
using Dunkz;

public class AdsManager : Singleton<AdsManager>
{
    // -------------------------------------------------------------
    // MARK: - Definitions

    public delegate void VoidEvent();

    // -------------------------------------------------------------
    // MARK: - Defaults

    private const int DEFAULT_TIME_IN_SECONDS_BETWEEN_INTERSTITIALS = 30;
    /// <summary>
    /// With zero, the score gate in RequestInterstitial lets any best score of zero or more
    /// through.
    /// </summary>
    private const int DEFAULT_BEST_SCORE_BEFORE_INTERSTITIALS = 0;

    // -------------------------------------------------------------
    // MARK: - Attributes

    private BannerView mBannerView;
    private InterstitialAd mInterstitialAd;
    /// <summary>
    /// Holds the default only until HandleRemoteUpdate overwrites it during Start.
    /// </summary>
    private int mTimeInSecondsBetweenInterstitials = DEFAULT_TIME_IN_SECONDS_BETWEEN_INTERSTITIALS;
    /// <summary>
    /// Left at zero until HandleRemoteUpdate assigns it during Start.
    /// </summary>
    private int mBestScoreBeforeInterstitials;
    /// <summary>
    /// Copied from the player in Awake and set to true by OnPlayerNoAdsOptionActivated; nothing in
    /// this class sets it back to false.
    /// </summary>
    private bool mNoAdsOptionEnabled = false;

    /// <summary>
    /// Protected, so outside code reaches the manager through Instance rather than new.
    /// </summary>
    protected AdsManager() {}

    // -------------------------------------------------------------
    // MARK: - Events Implementation

    public static event VoidEvent OnBannerAdLoaded;

    // -------------------------------------------------------------
    // MARK: - Engine Lifecycle

    public void Warmup()
    {
        // Global version
    }

    /// <summary>
    /// Runs before Start, so the no-ads flag is already loaded when RequestBanner checks it.
    /// </summary>
    private void Awake()
    {
        // Get values from saved datas
        mNoAdsOptionEnabled = Player.Instance.NoAdsEnabled;

        // Initializing Google Mobile Ads SDK.
        string appId = "YOUR_ADMOB_APP_ID";
        MobileAds.Initialize(appId);
    }

    private void Start()
    {
        // Relies on Awake having set mNoAdsOptionEnabled: under no-ads no banner view is created,
        // and ShowBanner then does nothing.
        RequestBanner();
        SetupRewardedVideos();
        // Applies the current remote values once now; the subscription below repeats this on every
        // RemoteSettings update.
        HandleRemoteUpdate();

        RemoteSettings.Updated += delegate {
            HandleRemoteUpdate();
        };
    }

    private void OnEnable()
    {
        // Paired with the removal in OnDisable, so the handler is attached only while the
        // component is enabled.
        Player.OnNoAdsActivated += OnPlayerNoAdsOptionActivated;
    }

    private void OnDisable()
    {
        Player.OnNoAdsActivated -= OnPlayerNoAdsOptionActivated;
    }

    // -------------------------------------------------------------
    // MARK: - Intern Methods (AdsManager)

    private bool IsAvailable()
    {
        // Returns true, so every IsAvailable guard in this class passes.
        return true;
    }

    // Create an ad request.
    private AdRequest CreateBannerAdRequest()
    {
        // The banner request adds only test devices and the keyword; unlike the interstitial and
        // rewarded requests it carries no Vungle extras.
        return new AdRequest.Builder()
            .AddTestDevice(AdRequest.TestDeviceSimulator)
            .AddTestDevice("YOUR_TEST_DEVICE_ID")
            .AddKeyword("game")
            .Build();
    }

    // Create an ad request.
    private AdRequest CreateInterstitialAdRequest()
    {
        // For VUNGLE S2S mediation
        VungleInterstitialMediationExtras extras = new VungleInterstitialMediationExtras();
        // The Vungle adapter receives the placement list through these extras, which ride along
        // with the AdMob request.
        extras.SetAllPlacements(new string[] { "YOUR_VUNGLE_INTERSTITIAL_PLACEMENT_ID" });

        return new AdRequest.Builder()
            .AddTestDevice(AdRequest.TestDeviceSimulator)
            .AddTestDevice("YOUR_TEST_DEVICE_ID")
            .AddKeyword("game")
            .AddMediationExtras(extras)
            .Build();
    }

    // Create an ad request.
    private AdRequest CreateRewardedVideoAdRequest()
    {
        // For VUNGLE S2S mediation
        VungleRewardedVideoMediationExtras extras = new VungleRewardedVideoMediationExtras();
        extras.SetAllPlacements(new string[] { "YOUR_VUNGLE_REWARDED_PLACEMENT_ID" });

        return new AdRequest.Builder()
            .AddTestDevice(AdRequest.TestDeviceSimulator)
            .AddTestDevice("YOUR_TEST_DEVICE_ID")
            .AddKeyword("game")
            .AddMediationExtras(extras)
            .Build();
    }

    // -------------------------------------------------------------
    // MARK: - Extern Methods (Global)

    public void ClearAllAds()
    {
        // Rewarded video is left alone here; only the banner and the interstitial are torn down.
        CleanBanner();
        CleanInterstitial();
    }

    // -------------------------------------------------------------
    // MARK: - Extern Methods (Banner Delegate)

    private void RequestBanner()
    {
        if (!IsAvailable()) {
            return;
        }

        // Under no-ads no view is created, so mBannerView stays null and ShowBanner returns early.
        if (mNoAdsOptionEnabled) {
            return;
        }

        string adUnitId = "YOUR_ADMOB_BANNER_AD_UNIT_ID";

        if (mBannerView != null) {
            // An existing view is torn down first so its handlers are removed and its native view
            // destroyed before the field is replaced.
            CleanBanner();
        }

        // Create a smart banner at the bottom of the screen.
        mBannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);

        // Register for ad events.
        mBannerView.OnAdLoaded += HandleBannerAdLoaded;
        // Opening and closing are tied to pausing and unpausing sound, so these two handlers must
        // stay registered together.
        mBannerView.OnAdOpening += HandleBannerAdOpening;
        mBannerView.OnAdClosed += HandleBannerAdClosed;

        // Load a banner ad.
        mBannerView.LoadAd(CreateBannerAdRequest());
    }

    /// <summary>
    /// Does nothing until RequestBanner has created a view, and also while no-ads is on.
    /// </summary>
    public void ShowBanner()
    {
        if (!IsAvailable()) {
            return;
        }

        if (mNoAdsOptionEnabled) {
            return;
        }

        if (mBannerView == null) {
            return;
        }

        mBannerView.Show();
    }

    /// <summary>
    /// Unlike ShowBanner this ignores the no-ads flag, so CleanBanner can still hide a banner after
    /// no-ads was turned on.
    /// </summary>
    public void HideBanner()
    {
        if (!IsAvailable()) {
            return;
        }

        if (mBannerView == null) {
            return;
        }

        mBannerView.Hide();
    }

    /// <summary>
    /// Can be called with no banner: HideBanner and the null check both return quietly.
    /// </summary>
    private void CleanBanner()
    {
        // Hide banner
        HideBanner();

        if (mBannerView != null) {
            mBannerView.OnAdLoaded -= HandleBannerAdLoaded;
            mBannerView.OnAdOpening -= HandleBannerAdOpening;
            mBannerView.OnAdClosed -= HandleBannerAdClosed;
            // Destroy frees the native view; the null assignment below lets RequestBanner and
            // ShowBanner see that no banner exists.
            mBannerView.Destroy();
            mBannerView = null;
        }
    }

    private void HandleBannerAdLoaded(object sender, EventArgs args)
    {
        // The static event has no subscribers until someone adds one, hence the null check.
        if (OnBannerAdLoaded != null) {
            OnBannerAdLoaded();
        }
    }

    private void HandleBannerAdOpening(object sender, EventArgs args)
    {
        SoundManager.Instance.Pause();
    }

    private void HandleBannerAdClosed(object sender, EventArgs args)
    {
        SoundManager.Instance.Unpause();
    }

    // -------------------------------------------------------------
    // MARK: - Extern Methods (Interstitial Delegate)

    public void ShowInterstitiel()
    {
        // Every guard must pass: availability, no-ads off, an ad object exists and has loaded, and
        // the minimum interval has passed.
        if (!IsAvailable()) {
            return;
        }

        if (mNoAdsOptionEnabled) {
            return;
        }

        if (mInterstitialAd == null) {
            return;
        }

        if (!mInterstitialAd.IsLoaded()) {
            return;
        }

        // Time is fine?
        if (PRUtils.GetUnixTimestamp() < Player.Instance.LastInterstitialTimestamp + mTimeInSecondsBetweenInterstitials) {
            // Too soon: with the last timestamp at 1000 and a 30 s interval, a call at 1029
            // returns here, while a call at 1030 shows the ad and stores 1030.
            return;
        }

        // Show interstitial
        mInterstitialAd.Show();

        // Set new timestamp
        Player.Instance.LastInterstitialTimestamp = PRUtils.GetUnixTimestamp();
    }

    /// <summary>
    /// Builds the interstitial object once and starts a load unless one has already loaded; after a
    /// close or failed load the object is destroyed, so the next call builds a fresh one.
    /// </summary>
    public void RequestInterstitial()
    {
        if (!IsAvailable()) {
            return;
        }

        if (mNoAdsOptionEnabled) {
            return;
        }

        // Score is fine?
        if (Player.Instance.GetBestScore() < mBestScoreBeforeInterstitials) {
            // With a threshold of 50 from remote settings, a best score of 49 skips the request
            // and 50 lets it go on.
            return;
        }

        // Init timestamp if needs
        if (Player.Instance.LastInterstitialTimestamp == 0d) {
            // A zero timestamp is replaced with now, so the first interstitial waits a full
            // interval; requested at 1000 with 30 s, it can first show at 1030.
            Player.Instance.LastInterstitialTimestamp = PRUtils.GetUnixTimestamp();
        }

        string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";

        // Handlers are attached only when the object is created, so repeated calls don't register
        // them twice.
        if (mInterstitialAd == null) {
            // Initialize an InterstitialAd.
            mInterstitialAd = new InterstitialAd(adUnitId);

            // Called when the ad is shown.
            mInterstitialAd.OnAdOpening += HandleInterstitialAdOpening;
            mInterstitialAd.OnAdClosed += HandleInterstitialAdClosed;
            mInterstitialAd.OnAdFailedToLoad += HandleInterstitialAdFailedToLoad;
        }

        // An ad that is already loaded is kept rather than requested again.
        if (mInterstitialAd.IsLoaded()) {
            return;
        }

        // Load the interstitial with the request.
        mInterstitialAd.LoadAd(CreateInterstitialAdRequest());
    }

    /// <summary>
    /// Detaches the handlers before Destroy and nulls the field, which makes RequestInterstitial
    /// build a new object.
    /// </summary>
    private void CleanInterstitial()
    {
        if (mInterstitialAd != null) {
            // Callbacks
            mInterstitialAd.OnAdOpening -= HandleInterstitialAdOpening;
            mInterstitialAd.OnAdClosed -= HandleInterstitialAdClosed;
            mInterstitialAd.OnAdFailedToLoad -= HandleInterstitialAdFailedToLoad;
            mInterstitialAd.Destroy();
            mInterstitialAd = null;
        }
    }

    private void HandleInterstitialAdOpening(object sender, EventArgs args)
    {
        SoundManager.Instance.Pause();
    }

    /// <summary>
    /// Destroys the shown ad, so ShowInterstitiel fails its null check until RequestInterstitial is
    /// called again.
    /// </summary>
    private void HandleInterstitialAdClosed(object sender, EventArgs args)
    {
        // Clean interstitial
        CleanInterstitial();

        SoundManager.Instance.Unpause();
    }

    /// <summary>
    /// A failed load also destroys the object, so the next RequestInterstitial retries with a fresh
    /// one.
    /// </summary>
    private void HandleInterstitialAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // Clean interstitial
        CleanInterstitial();
    }

    // -------------------------------------------------------------
    // MARK: - Extern Methods (Rewarded Video Ads Delegate)

    private void SetupRewardedVideos()
    {
        // RewardBasedVideoAd.Instance is the SDK's shared object; the handlers are attached once,
        // from Start.
        RewardBasedVideoAd rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Called when an ad is shown.
        rewardBasedVideo.OnAdOpening += this.HandleRewardedVideoAdOpening;

        // Called when the ad is closed.
        rewardBasedVideo.OnAdClosed += this.HandleRewardedVideoAdClosed;
    }

    /// <summary>
    /// Unlike the banner and the interstitial, rewarded video is not blocked by the no-ads flag.
    /// </summary>
    public void RequestRewardBasedVideo()
    {
        if (!this.IsAvailable()) {
            return;
        }

        string adUnitId = "YOUR_ADMOB_REWARDED_AD_UNIT_ID";

        RewardBasedVideoAd rewardBasedVideo = RewardBasedVideoAd.Instance;
        if (rewardBasedVideo.IsLoaded()) {
            return;
        }

        // Load the rewarded video ad with the request.
        rewardBasedVideo.LoadAd(this.CreateRewardedVideoAdRequest(), adUnitId);
    }

    /// <summary>
    /// Returns false whenever IsAvailable is false; otherwise it reports the SDK's loaded state.
    /// </summary>
    public bool RewardBasedVideoIsLoaded()
    {
        if (!this.IsAvailable()) {
            return false;
        }

        return RewardBasedVideoAd.Instance.IsLoaded();
    }

    public void ShowRewardBasedVideo()
    {
        if (!this.IsAvailable()) {
            return;
        }

        RewardBasedVideoAd rewardBasedVideo = RewardBasedVideoAd.Instance;
        // If nothing has loaded, the call returns silently and the caller gets no signal.
        if (rewardBasedVideo.IsLoaded()) {
            rewardBasedVideo.Show();
        }
    }

    private void HandleRewardedVideoAdOpening(object sender, EventArgs args)
    {
        SoundManager.Instance.Pause();
    }

    private void HandleRewardedVideoAdClosed(object sender, EventArgs args)
    {
        SoundManager.Instance.Unpause();
    }

    // -------------------------------------------------------------
    // MARK: - Intern Methods (Fragments & Utils)

    private void HandleRemoteUpdate()
    {
        // GetInt returns the given default when the key is missing, so both fields always get a
        // value.
        mTimeInSecondsBetweenInterstitials = RemoteSettings.GetInt(RemoteSettingsKeys.kTimeInSecondBetweenInterstitials, DEFAULT_TIME_IN_SECONDS_BETWEEN_INTERSTITIALS);
        mBestScoreBeforeInterstitials = RemoteSettings.GetInt(RemoteSettingsKeys.kBestScoreBeforeInterstitials, DEFAULT_BEST_SCORE_BEFORE_INTERSTITIALS);
    }

    /// <summary>
    /// Sets the flag first so that later Show and Request calls stop, then destroys the current
    /// banner and interstitial.
    /// </summary>
    private void OnPlayerNoAdsOptionActivated()
    {
        // Update player status
        mNoAdsOptionEnabled = true;

        // Remove all ads
        ClearAllAds();
    }
}
