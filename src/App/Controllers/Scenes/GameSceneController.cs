/*
 * Runs the Game scene. Start reads the GameConfig bridged from Home, builds the UI for its mode
 * and prepares the GameController, or leaves the scene if no config arrived. GameController's
 * static events turn into UI refreshes, analytics calls and scene changes. A finished game goes
 * back to Home or Missions when cancelled. Otherwise it offers one chance overlay backed by a
 * rewarded video, or bridges the result to the GameOver scene. The pause and chance overlays set
 * mDisplayedOverlay, which turns off back-key handling until the overlay reports an action, and a
 * touch that is not on UI starts a game that has not yet started.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using App.Appendix;
using TeltaVio.Utilities;
using App.Components.UI;
using App.Components.World;
using App.Controllers.Logic;
using App.Controllers.Overlays;
using App.Models;

namespace App.Controllers.Scenes
{
	/// <summary>
	/// Controls behaviour of the Game scene
	/// </summary>
	public class GameSceneController : MonoBehaviour
	{		
		// Inspector
		public Canvas canvas;
		public Canvas backgroundCanvas;
		public Button pauseButton;		
		public GameModeUI gameModeUI;		
		public GameController gameController;
		public PauseOverlayController pauseOverlayPrefab;
		public ChanceOverlayController chanceOverlayPrefab;
		public MissionModeUI missionModeUIPrefab;
		public EndlessModeUI endlessModeUIPrefab;
		public ChallengeModeUI challengeModeUIPrefab;

		// Members
		bool mDisplayedOverlay;
		GameConfig mGameConfig;
		GameResult mGameResult;
		/// <summary>
		/// Set by the rewarded-video reward callback and never reset here, so at most one chance is
		/// granted per game scene.
		/// </summary>
		bool mHasDeliveredChanceReward;

		// Lifecycle
		void Start()
		{
			GameAnalytics.TrackScreen("Game");
			PrepareAdvertising ();
			SetupAppleTVNavigation ();        
			if (Bridge<GameConfig>.ReceivedFrom(Transition.HomeToGame) is GameConfig config) {			
				mGameConfig = config;
				PrepareUI(config);
				gameController.PrepareGame (config);
			} else {
				DisplayPreviousScreen ();
			}
        }

		void Update ()
		{
			// While an overlay is up, Escape is left to the overlay, so one key press does not
			// both drive the overlay and finish or leave the game.
			if (!mDisplayedOverlay) {
				HandleAppleTVButtons ();
				HandleBackTouchIfNeeded ();
			}
			// Touches on UI elements, such as the pause button, return before start detection so
			// they do not also start the game.
			if (PRUtils.DetectUIClick ()) return;
			DetectStartTouch ();
        }

        void OnEnable ()
        {
            GameController.OnGameReadyToStart += OnGameReadyToStart;
            GameController.OnGameDidStart += OnGameDidStart;
            GameController.OnGameDidPause += OnGameDidPause;
            GameController.OnGameDidResume += OnGameDidResume;
            GameController.OnGameDidFinish += OnGameDidFinish;
            GameController.OnGameResultDidChange += OnGameResultDidChange;
			GameController.OnCountdownDidChange += OnCountdownDidChange;

            RewardBasedVideoAd.Instance.OnAdClosed += OnRewardedVideoDidClose;
			RewardBasedVideoAd.Instance.OnAdRewarded += OnRewardedVideoDidReward;

            AdsManager.OnBannerAdLoaded += OnBannerAdDidLoad;
        }

        void OnDisable ()
        {
            GameController.OnGameReadyToStart -= OnGameReadyToStart;
            GameController.OnGameDidStart -= OnGameDidStart;
            GameController.OnGameDidPause -= OnGameDidPause;
            GameController.OnGameDidResume -= OnGameDidResume;
            GameController.OnGameDidFinish -= OnGameDidFinish;
            GameController.OnGameResultDidChange -= OnGameResultDidChange;
			GameController.OnCountdownDidChange -= OnCountdownDidChange;

            RewardBasedVideoAd.Instance.OnAdClosed -= OnRewardedVideoDidClose;
			RewardBasedVideoAd.Instance.OnAdRewarded -= OnRewardedVideoDidReward;

            AdsManager.OnBannerAdLoaded -= OnBannerAdDidLoad;
        }

        // GameController
        void OnGameReadyToStart(GameConfig config, GameResult result)
        {            
            RefreshUI (result, false);
        }

        void OnGameDidStart(GameConfig config, GameResult result)
        {                    
			GameAnalytics.TrackGameStart (config);        
			if (Singleton<Player>.Instance.ReplayKitOn) {
				Singleton<ReplayManager>.Instance.StartRecording ();
			}
        }

        void OnGameDidPause(GameConfig config, GameResult result)
        { }

		void OnGameDidResume(GameResult result, bool chance)
		{                            			
			if (chance) {
				GameAnalytics.TrackUsedChance ();		
			}
		}

        void OnGameDidFinish(GameResult result, bool cancelled)
        {            
			mGameResult = result;
            // A cancelled game skips the chance offer and the Game Over scene and goes straight
            // back to Missions or Home by mode.
            if (cancelled)
            {
                if (mGameConfig.Mode == GameConfig.GameMode.Mission)
                {
                    ContinueToMissionScene(mGameConfig, result);
                }
                else
                {
                    ContinueToHomeScene(mGameConfig, result);
                }
            }
            else
            {
				bool allowChance = gameController.AllowChance;       
				bool videoIsLoaded = Singleton<AdsManager>.Instance.RewardBasedVideoIsLoaded ();
                bool canProvideChance = !mHasDeliveredChanceReward;
                // All three must hold: the controller allows a chance, a rewarded video is loaded,
                // and no chance reward has been given yet; after one rewarded chance, the next
                // finish goes straight to Game Over.
                if (allowChance && videoIsLoaded && canProvideChance)
                {
                    DisplayChanceOverlay();
                }
                else
                {
                    ContinueToGameOverScene(mGameConfig, result);
                }
            }
        }

        void OnGameResultDidChange(GameConfig config, GameResult result)
        {
            RefreshUI(result, true);
        }

		void OnCountdownDidChange(float remainingTime, float totalTime, bool animated)
		{
			gameModeUI.RefreshCountdown(remainingTime, totalTime, animated);
		}

        // Actions
        public void OnPauseButtonDidClick()
        {
            // Pausing is allowed before the game starts; only a started game is paused, but the
            // overlay opens either way.
            if (gameController.HasStarted)
            {
                gameController.PauseGame();
            }
				
			PauseOverlayController overlay = Instantiate (pauseOverlayPrefab, canvas.transform);
            overlay.Show(null, (PauseOverlayController.Action action) => { 
				GameAnalytics.TrackScreen("Game");
                switch (action)
				{
					case PauseOverlayController.Action.None:
						break;
					case PauseOverlayController.Action.Exit:
						// Exit finishes a started game as cancelled, the same call the back key
						// makes; before start it leaves the scene instead.
						if (gameController.HasStarted)
						{
							gameController.FinishGame(true);
						}
						else
						{
							DisplayPreviousScreen();
						}
						break;
					case PauseOverlayController.Action.Play:
						if (gameController.HasStarted)
						{
							gameController.ResumeGame(false);
						}
						break;
				}
				mDisplayedOverlay = false;
			});
			// The flag is set after Show, and the action handler clears it again.
			mDisplayedOverlay = true;
		}

        // Advertising
        void OnRewardedVideoDidReward (object sender, GoogleMobileAds.Api.Reward args)
		{
            mHasDeliveredChanceReward = true;
		}

		void OnRewardedVideoDidClose (object sender, EventArgs args)
		{            
            Singleton<MainThreadDispatcher>.Instance.Enqueue(ProceedAfterRewardedVideo());
		}

		IEnumerator ProceedAfterRewardedVideo ()
		{
			// A new rewarded video is requested before deciding, so one may be loaded for later.
			Singleton<AdsManager>.Instance.RequestRewardBasedVideo();            
			if (mHasDeliveredChanceReward) {
				GameAnalytics.TrackRewardedVideo ();
				// ResumeGame(true) marks the resume as a chance; closing the video without the
				// reward counts as a cancelled video and ends on the Game Over scene.
				gameController.ResumeGame (true);
			} else {
				GameAnalytics.TrackCancelledVideo ();
				ContinueToGameOverScene (mGameConfig, mGameResult);
			}
			yield break;
		}

		void OnBannerAdDidLoad ()
		{
			// Banners are kept hidden in the game scene: PrepareAdvertising hides the current one
			// and any banner that loads later is hidden here.
			Singleton<AdsManager>.Instance.HideBanner ();
		}

		// Animation
		void PrepareShowPause ()
		{
			RectTransform buttonTransform = pauseButton.transform as RectTransform;	
			buttonTransform.anchoredPosition = new Vector2 (-40, -40);
		}

		void ShowPause (Action onComplete = null)
		{
			float duration = 0.5f;
			RectTransform buttonTransform = pauseButton.transform as RectTransform;
			// The pause button tweens from (-40, -40), set in PrepareShowPause, to (10, 10) over
			// 0.5 seconds.
			Vector3 endPosition = new Vector3 (10, 10);
			LeanTween.move(buttonTransform, endPosition, duration)
				.setEaseInOutBack ()
				.setOnComplete (()=> { if (onComplete != null) onComplete (); });			
		}

		// Advertising
		void PrepareAdvertising()
		{
			Singleton<AdsManager>.Instance.HideBanner ();
		}

		// UI
		void PrepareUI(GameConfig config)
		{			
			// Each listed mode replaces gameModeUI with its own instance; for any other mode the
			// Inspector-assigned gameModeUI is the one that gets Setup and later refreshes.
			switch (config.Mode)
			{
				case GameConfig.GameMode.Endless:					
					gameModeUI = Instantiate (endlessModeUIPrefab, backgroundCanvas.transform);
					pauseButton.gameObject.SetActive (true);
					break;
				case GameConfig.GameMode.Challenge:
					gameModeUI = Instantiate (challengeModeUIPrefab, backgroundCanvas.transform);
					pauseButton.gameObject.SetActive (true);
					break;
				case GameConfig.GameMode.Mission:
					gameModeUI = Instantiate (missionModeUIPrefab, backgroundCanvas.transform);
					pauseButton.gameObject.SetActive (true);
					break;
			}
			gameModeUI.Setup(config);
			// The start position must be set before ShowPause begins its tween.
			PrepareShowPause ();
			ShowPause ();
		}

        // Utils
        void DisplayPreviousScreen()
        {            			
			// Leaves a prepared game unplayed; the target screen depends on the mode of the
			// received config, Home when none was received.
			gameController.CancelPreparedGame ();
            if (mGameConfig != null && mGameConfig.Mode == GameConfig.GameMode.Mission)
            {
                SceneManager.LoadScene("Missions");
            }
            else
            {
                SceneManager.LoadScene("Home");
            }
        }

        void ContinueToHomeScene(GameConfig config, GameResult result)
        {
			// Home and Missions show no replay, so the recorded preview is discarded.
			Singleton<ReplayManager>.Instance.DiscardPreview ();
			Singleton<Player>.Instance.TrackPlayedGame(config, result);
            GameAnalytics.TrackGameOver(config, result);
            SceneManager.LoadScene("Home");
        }

        void ContinueToMissionScene(GameConfig config, GameResult result)
        {
			Singleton<ReplayManager>.Instance.DiscardPreview ();
			Singleton<Player>.Instance.TrackPlayedGame(config,result);
            GameAnalytics.TrackGameOver(config, result);
            SceneManager.LoadScene("Missions");
        }

        void ContinueToGameOverScene(GameConfig config, GameResult result)
        {                                                
			// The recording is stopped instead of discarded so the Game Over scene can offer the
			// preview through its replay button.
			Singleton<ReplayManager>.Instance.StopRecording ();

			Singleton<Player>.Instance.TrackPlayedGame(config,result);
            GameAnalytics.TrackGameOver(config, result);

			// A score of 5 or more marks the tutorial as seen; lower scores leave the flag
			// unchanged.
			if (result.Score >= 5) {                
				Singleton<Player>.Instance.TutoSeen = true;
			}

            // The result is handed over before the scene loads, and the Game Over scene's Start
            // reads it back with the same transition key.
            Bridge<GameResult>.TransferTo(Transition.GameToGameOver, result);
            SceneManager.LoadScene ("GameOver");
        }

        void RefreshUI(GameResult result, bool animated)
        {
            gameModeUI.Refresh(result, animated);
        }

        void HandleBackTouchIfNeeded()
        {
            // Escape finishes a started game as cancelled and otherwise leaves the scene without
            // playing.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (gameController.HasStarted)
                {
                    gameController.FinishGame(true);
                }
                else
                {
                    DisplayPreviousScreen();
                }
            }
        }

        void DisplayChanceOverlay()
		{
			ChanceOverlayController overlay = Instantiate (chanceOverlayPrefab, canvas.transform);
            overlay.Show(null, (ChanceOverlayController.Action action) => { 
                GameAnalytics.TrackScreen("Game");
                switch (action)
                {
                    case ChanceOverlayController.Action.None:
                        break;
                    case ChanceOverlayController.Action.Skip:
						// Skipping the chance ends on Game Over with the result stored when the
						// game finished.
						ContinueToGameOverScene(mGameConfig, mGameResult);
                        break;
                    case ChanceOverlayController.Action.Chance:
						// Choosing the chance plays the rewarded video; the game resumes only if
						// the reward arrives before the video closes.
						Singleton<AdsManager>.Instance.ShowRewardBasedVideo();
                        break;
                }
                mDisplayedOverlay = false;
            });
            mDisplayedOverlay = true;
        }

        void DetectStartTouch()
        {
            if (gameController.HasStarted)
                return;
            
            if (Input.touchCount > 0)
            {
                // Only the first touch in its Began phase starts the game, so a finger already
                // held down when the scene loads does not start it.
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    gameController.StartGame();
                }
            }
        }

        // Apple TV
        void SetupAppleTVNavigation()
		{            

        }

        void HandleAppleTVButtons()
        {            

        }
    }
}
