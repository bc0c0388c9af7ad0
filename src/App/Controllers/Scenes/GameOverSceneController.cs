/*
 * Runs the Game Over scene. Start reads the GameResult bridged from the game scene and hands it to
 * overlayController, or loads Home if none arrived. Events from the overlay refresh and slide in
 * the highscore panel buttons, start audience flashes, and, once the overlay hides, slide the
 * buttons back out, request a review and load Missions or Home by game mode. Rewarded-video
 * callbacks set a reward flag, and the follow-up queued on close doubles the XP if the reward was
 * delivered. The no-ads button follows the player's NoAdsEnabled flag, and the replay button only
 * shows when ReplayManager has a preview ready.
 */
using App.Appendix;
using App.Components.UI;
using App.Components.World;
using GoogleMobileAds.Api;
using TeltaVio.Utilities;
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using App.Models;

namespace App.Controllers.Scenes
{
	/// <summary>
	/// Controls behaviour of the Game Over scene
	/// </summary>
	public class GameOverSceneController : MonoBehaviour
	{		
		// Inspector
		public Button replayReplayKitButton;
		public NoAdsButton noAdsButton;
		public TextMeshProUGUI highscoreLabel;
		public GameOverController overlayController;

		// Members
		GameResult mGameResult;
		/// <summary>
		/// Set only by the rewarded-video reward callback and read after the video closes, so XP is
		/// doubled only when the reward arrived before the close was handled.
		/// </summary>
		bool mHasDeliveredDoubleXPReward;

		// Lifecycle
		void Start ()
		{
			GameAnalytics.TrackScreen ("GameOver");
			PrepareAdvertising ();
			RefreshHighscore ();
			RefreshNoAdsButton ();
			RefreshReplayButton ();
			SetupAppleTVNavigation ();
			// PrepareShow places both buttons at their start positions before the overlay opens;
			// Show moves them in later, when the overlay asks for the highscore panel.
			PrepareShow();
			// A missing or non-GameResult bridge value, for example when the scene is opened
			// directly, sends the player to Home instead of showing the overlay.
			if (Bridge<GameResult>.ReceivedFrom (Transition.GameToGameOver) is GameResult result) {
				mGameResult = result;
				overlayController.Show(result);
			} else {
				DisplayHome ();
			}
		}

		void OnEnable ()
		{
			Player.OnNoAdsActivated += RefreshNoAdsButton;
			overlayController.OnOverlayDidHide += OnOverlayDidHide;
			overlayController.OnGameOverRequestHighscorePanelDisplay += OnGameOverOverlayRequestHighscorePanelDisplay;
			overlayController.OnGameOverRequestAudienceFlashesDisplay += OnGameOverOverlayRequestAudienceFlashesDisplay;

			RewardBasedVideoAd.Instance.OnAdClosed += OnRewardedVideoDidClose;
			RewardBasedVideoAd.Instance.OnAdRewarded += OnRewardedVideoDidReward;
		}

		void OnDisable ()
		{
			Player.OnNoAdsActivated -= RefreshNoAdsButton;
			overlayController.OnOverlayDidHide -= OnOverlayDidHide;
			overlayController.OnGameOverRequestHighscorePanelDisplay -= OnGameOverOverlayRequestHighscorePanelDisplay;
			overlayController.OnGameOverRequestAudienceFlashesDisplay -= OnGameOverOverlayRequestAudienceFlashesDisplay;

			RewardBasedVideoAd.Instance.OnAdClosed -= OnRewardedVideoDidClose;
			RewardBasedVideoAd.Instance.OnAdRewarded -= OnRewardedVideoDidReward;
		}

		// Animation
		void PrepareShow ()
		{
			RectTransform iconTransform = noAdsButton.transform as RectTransform;
			iconTransform.anchoredPosition = new Vector2 (45, 45);
			RectTransform buttonTransform = replayReplayKitButton.transform as RectTransform;					
			buttonTransform.anchoredPosition = new Vector2 (-40, 40);
		}

		void Show (Action onComplete = null)
		{
			float delay = 0f;
			float duration = 0.5f;
			RectTransform iconTransform = noAdsButton.transform as RectTransform;
			RectTransform buttonTransform = replayReplayKitButton.transform as RectTransform;
			// End positions depend on the device; on iPhone X the icon goes to (-10, -10) instead
			// of (-5, -5) and the button to (10, -10) instead of (5, -5).
			Vector3 iconEndPosition = Device.OniPhoneX ? new Vector3(-10, -10) : new Vector3(-5, -5);
			Vector3 endPosition = Device.OniPhoneX ? new Vector3(10, -10) : new Vector3(5, -5);
			LeanTween.move(iconTransform, iconEndPosition, duration)
				.setEaseInOutBack()
				.setDelay(delay);
			// Only the button tween carries onComplete; both tweens share the same duration and
			// delay, so it fires when both have moved.
			LeanTween.move(buttonTransform, endPosition, duration)
				.setEaseInOutBack()
				.setDelay(delay)
				.setOnComplete(() => { if (onComplete != null) onComplete(); });                     
		}

		void Dismiss (Action onComplete = null)
		{
			float duration = 0.5f;			
			RectTransform iconTransform = noAdsButton.transform as RectTransform;
			RectTransform buttonTransform = replayReplayKitButton.transform as RectTransform;					
            LeanTween.move (buttonTransform, new Vector3 (-40, 40), duration).setEaseInOutBack ();
            // Dismiss moves both buttons back to the positions set in PrepareShow, and onComplete
            // rides on the icon tween, which ends together with the button tween.
            LeanTween.move (iconTransform, new Vector3 (45, 45), duration).setEaseInOutBack ().setOnComplete(() => { 
				if (onComplete != null) onComplete(); 
			});
		}

		// Actions
		public void OnReplayButtonDidClick()
		{
			if (Singleton<ReplayManager>.Instance.HasReadyPreview ()) {
				bool didDisplayReplayKitPreview = Singleton<ReplayManager>.Instance.ShowPreview ();
				if (didDisplayReplayKitPreview) {
					// The button is hidden once the preview has opened, so the preview cannot be
					// opened again from this scene.
					replayReplayKitButton.gameObject.SetActive (false);
				}
			} 
		}

		public void OnNoAdsButtonDidClick()
		{			
			bool didPurchase = Singleton<StoreManager>.Instance.Purchase (ProductRefs.NoAds);
			if (didPurchase)
			{
				AppHelpers.DisplayLoader (Localizer.String ("feedback.purchase.pending"));
			}
			else
			{
				AppHelpers.NotifyError (Localizer.String ("feedback.purchase.unavailable"));
			}								
		}

		void OnOverlayDidHide ()
		{            
            Dismiss (() => {
				// mGameResult is set in Start before the overlay is shown, and the score is passed
				// to RequestReview before leaving the scene.
				AppHelpers.RequestReview (mGameResult.Score);
                if (mGameResult.Mode == GameConfig.GameMode.Mission)
                {
                    DisplayMissions();
                }
                else
                {
                    DisplayHome();
                }                
			});			
		}

		void OnGameOverOverlayRequestHighscorePanelDisplay ()
		{
			RefreshHighscore ();
			Show ();
		}

		void OnGameOverOverlayRequestAudienceFlashesDisplay ()
		{
			BackgroundScenery.Instance.StartFlashes (5f);
		}

		// Advertising		
		void OnRewardedVideoDidReward (object sender, GoogleMobileAds.Api.Reward args)
		{
			mHasDeliveredDoubleXPReward = true;			
		}

		void OnRewardedVideoDidClose (object sender, EventArgs args)
		{										        
			// The follow-up is queued on MainThreadDispatcher instead of running inside the ad
			// callback.
			Singleton<MainThreadDispatcher>.Instance.Enqueue (ProceedAfterRewardedVideo ());
		}

		IEnumerator ProceedAfterRewardedVideo ()
		{
			// A new rewarded video is requested whether or not the reward was delivered.
			Singleton<AdsManager>.Instance.RequestRewardBasedVideo ();
			if (mHasDeliveredDoubleXPReward) {     
				GameAnalytics.TrackDoubleXPReward ();
				overlayController.DoubleXP ();
			} 
			yield break;
		}

		void PrepareAdvertising ()
		{
			Singleton<AdsManager>.Instance.ShowBanner ();
		}

		// Refresh
		void RefreshReplayButton()
		{
			if (Singleton<ReplayManager>.Instance.HasReadyPreview ()) {
				replayReplayKitButton.gameObject.SetActive (true);
			} else {
				replayReplayKitButton.gameObject.SetActive (false);
			}
		}

		void RefreshNoAdsButton()
		{
			// Listening to Player.OnNoAdsActivated reruns this, so a completed no-ads purchase
			// hides the button while the scene is open.
			noAdsButton.gameObject.SetActive (!Singleton<Player>.Instance.NoAdsEnabled);						
		}

		void RefreshHighscore()
		{
			// {0} is the localized highscore label and {1} the best score, which TextMeshPro draws
			// with its own font, size 30 and white color.
			string highscoreText = "{0} <font=\"Blocks SDF\"><size=30><color=#FFFFFF>{1}";
			highscoreLabel.text = string.Format(highscoreText, Localizer.String ("common.highscore"), Singleton<Player>.Instance.GetBestScore());			
		}

		// Utils
        void DisplayHome()
        {                      
            SceneManager.LoadScene("Home");
        }

        void DisplayMissions()
        {
            SceneManager.LoadScene("Missions");
        }

		// Apple TV
		void SetupAppleTVNavigation ()
		{                                                                                                    

		}
	}
}
