/*
 * App-wide bootstrap: Start sets 60 fps, activates Facebook app events, warms up the player, ads,
 * sound and store managers in that order and starts social authentication. While enabled it
 * listens to scene changes and to store purchase results. A failed purchase shows an error unless
 * the user cancelled, in which case only the loader is dismissed; a new purchase shows a success
 * notice. Each pause change syncs the player's cloud data.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using Facebook.Unity;
using TeltaVio.Components.UX;

public class AppManager : Singleton<AppManager>
{
    // -------------------------------------------------------------
    // MARK: - Attributes

    protected AppManager() {}

    // -------------------------------------------------------------
    // MARK: - Methods (Subscriber)

    public void Warmup()
    {
        // Global version
    }

    // -------------------------------------------------------------
    // MARK: - Engine Lifecycle

    private void Start()
    {
        // Asks Unity for 60 frames per second instead of the platform default.
        Application.targetFrameRate = 60;

        // Send FBEvent
        this.FBActivateApp();

        // Setup the app on AppleTV
        this.SetupAppleTVConfiguration();

        // Get saved datas from Player
        Player.Instance.Warmup();

        // Init ads manager
        AdsManager.Instance.Warmup();

        // Sound Manager
        SoundManager.Instance.Warmup();

        // Store Manager
        StoreManager.Instance.Warmup();

        // Authenticate in social networks
        SocialManager.Instance.Authenticate();
    }

    /// <summary>
    /// Subscribed here and removed in OnDisable, so purchase feedback arrives only while this
    /// component is enabled.
    /// </summary>
    private void OnEnable()
    {
        // Events receiver
        SceneManager.activeSceneChanged += OnActiveSceneChanged;
        StoreManager.OnProductPurchaseFailed += OnProductPurchaseFailed;
        StoreManager.OnProductPurchaseSucceed += OnProductPurchaseSucceed;
    }

    private void OnDisable()
    {
        // Took out event receiver
        SceneManager.activeSceneChanged -= OnActiveSceneChanged;
        StoreManager.OnProductPurchaseFailed -= OnProductPurchaseFailed;
        StoreManager.OnProductPurchaseSucceed -= OnProductPurchaseSucceed;
    }

    /// <summary>
    /// ActivateApp needs an initialized SDK; if it isn't initialized yet, Init runs first and
    /// activation happens in its callback.
    /// </summary>
    private void FBActivateApp()
    {
        if (FB.IsInitialized) {
            FB.ActivateApp();
        }
        else {
            InitDelegate onInitComplete = delegate {
                FB.ActivateApp();
            };

            FB.Init(onInitComplete);
        }
    }

    /// <summary>
    /// A false status means the app is resuming, which activates Facebook again; the cloud sync
    /// below runs when pausing and when resuming.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus) {
            this.FBActivateApp();
        }

        // Sync data
        Player.Instance.SynchronizeCloudData();
    }

    // -------------------------------------------------------------
    // MARK: - Inner Methods

    private void SetupAppleTVConfiguration()
    {
    }

    private void SetupAppleTVMenuButtonDependingOnActiveScene(Scene scene)
    {
    }

    // -------------------------------------------------------------
    // MARK: - Methodes (Delegate & Utils)

    private void OnActiveSceneChanged(Scene previousScene, Scene activeScene)
    {
        this.SetupAppleTVMenuButtonDependingOnActiveScene(activeScene);
    }

    private void OnProductPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        // A cancellation is not treated as an error: the loader opened by the purchase button is
        // just closed.
        if (reason != PurchaseFailureReason.UserCancelled) {
            AppHelpers.NotifyError(Localizer.String("feedback.purchase.failure"));
        } else {
            FeedbackHUD.Instance.DismissLoader();
        }
    }

    private void OnProductPurchaseSucceed(Product product, bool restored)
    {
        // Restored products get no notice here; the restore button's callback in the home scene
        // shows its own.
        if (!restored) {
            AppHelpers.NotifySuccess(Localizer.String("feedback.purchase.success"));
        }
    }
}
