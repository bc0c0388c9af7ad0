/*
 * Drives the home screen. Start tracks the screen, shows the banner and requests ads, refreshes
 * the high score, the ball badge and the buttons, puts the panels in a hidden starting pose with
 * PrepareShow and tweens them in with Show. PrepareShow's offsets, 0.8 scales and zero alphas are
 * exactly the values Dismiss tweens to, so Show and Dismiss mirror each other. Buttons that leave
 * the scene run Dismiss first and load the next scene in its completion callback. While the
 * component is enabled, player and ball events refresh the no-ads button and the badge, and the
 * settings panel reports its clicks by index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System;
using TMPro;
using TeltaVio.Utilities;
using TeltaVio.Components.UX;

namespace App.Controllers.Scenes
{
    public class HomeSceneController : MonoBehaviour
    {
        // -------------------------------------------------------------
        // MARK: - Inspector values

        public Canvas canvas;
        /// <summary>
        /// Hidden once the player has no-ads enabled; PrepareShow, Show and Dismiss move its
        /// RectTransform.
        /// </summary>
        public Components.UI.NoAdsButton noAdsButton;
        public Components.UI.GenericButton leaderboardsButton;
        public TextMeshProUGUI highscoreLabel;
        public Components.UI.SettingsPanel settingsPanel;
        public Button soloplayerButton;
        /// <summary>
        /// Shown only while BallsManager reports unused balls.
        /// </summary>
        public FrameLabel ballsBadge;
        public CanvasGroup playPanel;
        public CanvasGroup footerPanel;
        public CanvasGroup highscorePanel;
        public Animator logoAnimator;
        /// <summary>
        /// Instantiated under canvas by DisplayChristmasGiftIfNeeded when all of its checks pass.
        /// </summary>
        public ChristmasGiftController christmasGiftOverlayPrefab;

        /// <summary>
        /// Scaled down and moved on iPhone X by PrepareUI.
        /// </summary>
        public RectTransform logoRectTransform;
        // -------------------------------------------------------------
        // MARK: - Controller Lifecycle
        
        private void Start()
        {
        // Track screen
        Appendix.GameAnalytics.TrackScreen("Home");

            // Request ads
            PrepareAdvertising();

            // Configure UI
            PrepareUI();

            // Refreshing UI
            RefreshHighscore();
            // The refreshes run before PrepareShow, so content is set while the panels are still
            // hidden.
            RefreshBallsBadge();
            RefreshNoAdsButton();
            // Passing false leaves the leaderboards button visible, because RefreshFooterButtons
            // inverts the flag.
            RefreshFooterButtons(false);

            // AppleTV setup
            SetupAppleTVNavigation();

            // Preparing show
            PrepareShow();

            // Show
            Show(() => {
                // Runs only after the show tween finishes; ball skins are unlocked before the
                // Christmas gift check.
                BallsManager.Instance.UnlockBallSkinsIfNecessary();
                    DisplayChristmasGiftIfNeeded();
            });
        }

        /// <summary>
        /// Polls input every frame: Escape quits the app, and the Apple TV hook follows.
        /// </summary>
        private void Update()
        {
            // Handle back touch to quit under Android
            this.HandleBackTouchAndroid();

            // Handle AppleTV events depending on selected UI button
            this.HandleAppleTVButtons();
        }

        /// <summary>
        /// Subscribed here and removed in OnDisable, so the handlers fire only while the component
        /// is enabled.
        /// </summary>
        private void OnEnable()
        {
            // Refresh no-ads button on no-ads option activation
            Player.OnNoAdsActivated += RefreshNoAdsButton;

            // Ballz events
            BallsManager.OnBallUnlocked += OnBallHasBeenUnlocked;

            // Settings panel events
            settingsPanel.SetOnButtonDidClickCallback(OnSettingsPanelButtonDidClick);
        }

        /// <summary>
        /// Mirrors OnEnable so that events after this component is disabled are not delivered to
        /// it.
        /// </summary>
        private void OnDisable()
        {
            // Took on no-ads option activation events out
            Player.OnNoAdsActivated -= RefreshNoAdsButton;

            // Ballz events
            BallsManager.OnBallUnlocked -= OnBallHasBeenUnlocked;

            // Took on settings panel buttons events out
            settingsPanel.RemoveOnButtonDidClickCallback();
        }

        // -------------------------------------------------------------
        // MARK: - Intern Methods (Homemade)

private void PrepareShow()
{
	// Starting pose for Show; these offsets match the ones Dismiss tweens back to.
	var noAdsButtonRT = noAdsButton.transform as RectTransform;
	noAdsButtonRT.anchoredPosition = new Vector2(45f, 45f);

	var settingsPanelRT = settingsPanel.transform as RectTransform;
	settingsPanelRT.anchoredPosition = new Vector2(-40f, 40f);

	var playPanelRT = playPanel.transform as RectTransform;
	// 0.8 is the scale Show grows from to Vector3.one and the one Dismiss shrinks back to.
	playPanelRT.localScale = new Vector3(0.8f, 0.8f, 0.8f);

	var footerPanelRT = footerPanel.transform as RectTransform;
	footerPanelRT.localScale = new Vector3(0.8f, 0.8f, 0.8f);

	// All three groups start transparent; Show fades each one to 1.
	playPanel.alpha = 0f;
	footerPanel.alpha = 0f;
	highscorePanel.alpha = 0f;

	// Resets the logo animator so that Show's true value switches it back on.
	logoAnimator.SetBool("displayed", false);
}

/// <summary>
/// Timeline with 0.5 s tweens: the play panel starts at 0 s, the footer at 0.2 s, and the no-ads
/// button, settings and high score at 0.3 s; onComplete hangs on the high-score fade, which ends at
/// 0.8 s.
/// </summary>
private void Show(Action onComplete = null)
{
	var delay = 0f;
	var duration = 0.5f;

	var noAdsButtonRT = noAdsButton.transform as RectTransform;
	var settingsPanelRT = settingsPanel.transform as RectTransform;
	var playPanelRT = playPanel.transform as RectTransform;
	var footerPanelRT = footerPanel.transform as RectTransform;

	logoAnimator.SetBool("displayed", true);

	// Bottom banner
	LeanTween.alphaCanvas(playPanel, 1f, duration).setEaseInOutBack();
	LeanTween.scale(playPanelRT, Vector3.one, duration).setEaseInOutBack();

	// Social buttons
	delay += 0.2f;
	LeanTween.alphaCanvas(footerPanel, 1f, duration).setEaseInOutBack().setDelay(delay);
	LeanTween.scale(footerPanelRT, Vector3.one, duration).setEaseInOutBack().setDelay(delay);

	delay += 0.1f;

	// On iPhone X the no-ads button stops 10 units in instead of 5.
	Vector3 noAdsPosition = Device.OniPhoneX ? new Vector3(-10f, -10f) : new Vector3(-5f, -5f);
	LeanTween.move(noAdsButtonRT, noAdsPosition, duration).setEaseInOutBack().setDelay(delay);
	LeanTween.move(settingsPanelRT, new Vector3(10f, -10f), duration).setEaseInOutBack().setDelay(delay);

	// Highscore
	LeanTween.alphaCanvas(highscorePanel, 1f, duration).setEaseInOutBack().setDelay(delay).setOnComplete(() => {
		if (onComplete != null)
		{
			onComplete();
		}

	});
}

/// <summary>
/// Reverse of Show. onComplete hangs on the play panel tween, delayed the most, so it fires once
/// the footer has faded out.
/// </summary>
private void Dismiss(Action onComplete = null)
{
	var delay = 0f;
	var duration = 0.5f;

	var noAdsButtonRT = noAdsButton.transform as RectTransform;
	var settingsPanelRT = settingsPanel.transform as RectTransform;
	var playPanelRT = playPanel.transform as RectTransform;
	var footerPanelRT = footerPanel.transform as RectTransform;

	logoAnimator.SetBool("displayed", false);

	// Highscore
	LeanTween.alphaCanvas(highscorePanel, 0f, duration).setEaseInOutBack();

	// Settings panel
	LeanTween.move(settingsPanelRT, new Vector3(-40f, 40f), duration).setEaseInOutBack();
	LeanTween.move(noAdsButtonRT, new Vector3(45f, 45f), duration).setEaseInOutBack();

	// Social buttons
	delay += 0.1f;
	LeanTween.scale(footerPanelRT, new Vector3(0.8f, 0.8f, 0.8f), duration).setEaseInOutBack().setDelay(delay);
	LeanTween.alphaCanvas(footerPanel, 0f, duration).setEaseInOutBack().setDelay(delay);

	// After this step delay is 0.3 s, so the play panel tween is the last to end, at 0.8 s.
	delay += 0.2f;

	// Bottom banner
	LeanTween.scale(playPanelRT, new Vector3(0.8f, 0.8f, 0.8f), duration).setEaseInOutBack().setDelay(delay);
	LeanTween.alphaCanvas(playPanel, 0f, duration).setEaseInOutBack().setDelay(delay).setOnComplete(() => {
		if (onComplete != null)
		{
			onComplete();
		}
	});
}

        // -------------------------------------------------------------
        // MARK: - Extern Methods (Delegate & Utils)

        public void OnNoAdsButtonDidClick()
        {
            // A true return only means the purchase started; the loader stays up until
            // AppManager's store handlers report the outcome.
            bool success = StoreManager.Instance.Purchase(ProductRefs.NoAds);
            if (success)
            {
                AppHelpers.DisplayLoader(Localizer.String("feedback.purchase.pending"));
            }
            else
            {
                AppHelpers.NotifyError(Localizer.String("feedback.purchase.unavailable"));
            }
        }

        public void OnSoloplayerButtonDidClick()
        {
            // The scene loads only after the dismiss tweens finish, from Dismiss's completion
            // callback.
            this.Dismiss(() => {
                // Create game config and start a new appSession
                var gameConfig = new Models.GameConfig();

                // A default GameConfig is handed over through Bridge before the Game scene loads.
                Bridge<Models.GameConfig>.TransferTo(Transition.HomeToGame, gameConfig);
                SceneManager.LoadScene("Game");
            });
        }

        public void OnMissionsButtonDidClick()
        {
            this.Dismiss(() => {
                SceneManager.LoadScene("Missions");
            });
        }

        public void OnLeaderboardsButtonDidClick()
        {
            SocialManager.Instance.ShowHighscoresLeaderboard();
        }

        public void OnBallsButtonDidClick()
        {
            this.Dismiss(() => {
                SceneManager.LoadScene("Balls");
            });
        }

        public void OnAchievementsButtonDidClick()
        {
            SocialManager.Instance.ShowAchievements();
        }

        private void OnSettingsPanelButtonDidClick(int index, Button button)
        {
            // Index follows the order of the panel's buttons; an index above 4 matches no case and
            // does nothing.
            switch (index)
            {
                // Button 1: mute/unmute
                case 0:
                    SoundManager.Instance.ToggleMute(true);
                    break;

                // Button 2: vibrate/not vibrate
                case 1:
                    Player.Instance.ToggleVibrate();
                    break;

                // Button 3: leaderboard
                case 2:
                    this.OnLeaderboardsButtonDidClick();
                    break;

                // Button 4: restore
                case 3:
                    AppHelpers.DisplayLoader(Localizer.String("feedback.purchase.restore.pending"));
                    // On success a notice is shown; otherwise the loader shown above is just
                    // dismissed, with no error message.
                    StoreManager.Instance.RestoreTransactions((bool restored) =>
                    {
                        if (restored) {
                            AppHelpers.NotifySuccess(Localizer.String("feedback.purchase.restore.success"));
                        }
                        else {
                            FeedbackHUD.Instance.DismissLoader();
                        }
                    });
                    break;

                // Button 5 (tvOS only): replay kit
                case 4:
                    Player.Instance.ToggleReplayKit();
                    break;
            }
        }

        /// <summary>
        /// The identifier is not used; any unlock rechecks whether unused balls remain.
        /// </summary>
        private void OnBallHasBeenUnlocked(string identifier)
        {
            RefreshBallsBadge();
        }

        // -------------------------------------------------------------
        // MARK: - Inner Methods (Fragments & Utils)

        private void PrepareUI()
        {
            // On iPhone X the logo is shrunk to 0.8 and moved to y = -30, keeping its x.
            if (Device.OniPhoneX) {
                logoRectTransform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                logoRectTransform.anchoredPosition = new Vector2(logoRectTransform.anchoredPosition.x, -30f);
            }
        }

        private void PrepareAdvertising()
        {
            // Shows only a banner that AdsManager has already created; the two requests then
            // preload the other ad types for later.
            AdsManager.Instance.ShowBanner();

            AdsManager.Instance.RequestInterstitial();
            AdsManager.Instance.RequestRewardBasedVideo();
        }

        private void RefreshNoAdsButton()
        {
            noAdsButton.gameObject.SetActive(!Player.Instance.NoAdsEnabled);
        }

        private void RefreshFooterButtons(bool socialEnabled)
        {
            // The flag is inverted: false shows the leaderboards button and true hides it.
            leaderboardsButton.gameObject.SetActive(!socialEnabled);
        }

        private void RefreshHighscore()
        {
            // TextMeshPro rich text: {0} is the localized label in the default style, and {1}, the
            // best score, is drawn in the Blocks SDF font at size 30 in white.
            var highscoreLabelText = "{0} <font=\"Blocks SDF\"><size=30><color=#FFFFFF>{1}";
            highscoreLabel.text = string.Format(highscoreLabelText, Localizer.String("common.highscore"), Player.Instance.GetBestScore());
        }

        private void RefreshBallsBadge()
        {
            ballsBadge.gameObject.SetActive(BallsManager.Instance.HaveBallsUnused());
        }

        private void HandleBackTouchAndroid()
        {
            // In Unity the Android back button arrives as KeyCode.Escape; pressing it here closes
            // the app.
            if (!Input.GetKeyDown(KeyCode.Escape))
            {
                return;
            }

            Application.Quit();
        }

        private void SetupAppleTVNavigation()
        {
        }

        private void HandleAppleTVButtons()
        {
        }

        /// <summary>
        /// The gift overlay appears only in the Christmas period, when no gift was received yet,
        /// the tutorial has been seen and the Santa Claus ball is still locked.
        /// </summary>
        private void DisplayChristmasGiftIfNeeded()
        {
            if (!PRUtils.IsChristmasTime()) {
                return;
            }

            if (Player.Instance.AlreadyHaveChristmasGift) {
                return;
            }

            if (!Player.Instance.TutoSeen) {
                return;
            }

            if (BallsManager.Instance.BallIsUnlocked(ProductRefs.Ball_SantaClaus)) {
                return;
            }

            // The overlay is parented to the canvas so it renders with the rest of the UI.
            Instantiate(christmasGiftOverlayPrefab, canvas.transform);
        }
    }
}
