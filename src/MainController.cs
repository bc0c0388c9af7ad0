/*
 * Drives the home screen, a game session and the overlays around it, reacting to static
 * GameEventTrigger events and to rewarded-video ad callbacks. mCurrentScreen records which screen
 * is active and decides what the Android back key does. A session goes from a touch on the home
 * screen to OnGameStart, then from a timeout either to the rewarded-video overlay or straight to
 * game over. When the game-over overlay hides it raises GameReset, which brings the player back
 * home. Each overlay is instantiated under the canvas and subscribed while shown, then
 * unsubscribed and forgotten through its Clean method.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using GoogleMobileAds.Api;
using Dunkz;


public class MainController : MonoBehaviour {

	/// <summary>
	/// Values for mCurrentScreen; HandleBackTouchAndroid and ProceedAfterRewardedVideo branch on
	/// them.
	/// </summary>
	public enum Screen {Home, Game, RewardedVideoOverlay, PauseOverlay, GameOver};

	[Header("Scene refs")]
	public Canvas canvas;
	public Animator logoAnimator;
	public Animator highscoreAnimator;
	public Animator tutoAnimator;
	public Animator ballAnimator;
	public Animator buttonsAnimator;
	public AudienceFlashes audienceFlashes;
	public GameOverController gameOverOverlayPrefab;
	public RewardedVideoController rewardedVideoOverlayPrefab;

	[Header("Controllers ref")]
	public GameController gameController;
	public MenuUICoordinator uiCoordinator;
	public Tuto tuto;

	[Header("UI refs")]
	public TextMeshProUGUI highscoreLabel;
	public SettingsPanel settingsPanel;
	public GameObject replayButton;
	public EventSystem eventSystem;
	public Button leaderboardButton;

	[Header("Ball refs")]
	public FollowingShadow ballShadow;
	public Cloth rightNetCloth;
	public Cloth leftNetCloth;
	public BasketNet rightBasketNet;
	public BasketNet leftBasketNet;

	public TapHandler taphandler;
	public GameObject newBallsLabel;

	[Header("PAUSE overlay")]
	public PauseController pauseOverlayPrefab;
	public Button pauseButton;

	/// <summary>
	/// True from OnGameStart until OnGameReset; while it is set, touches do not start another game.
	/// </summary>
	private bool mIsGameStarted;
	/// <summary>
	/// Status from the latest timeout or game over. It is reused to end or resume the game after
	/// the rewarded-video flow, and for the review request on reset.
	/// </summary>
	private GameStatus mLastGameStatus;
	/// <summary>
	/// Set by the ad's reward callback and cleared after each video is handled or the game resets,
	/// so a reward applies to one video only.
	/// </summary>
	private bool mRewardedVideoUsed;
	private GameOverController mGameOverController;
	private RewardedVideoController mRewardedVideoController;
	private Screen mCurrentScreen;
	private GameObject mBallGo;
	private PauseController mPauseController;

	void Awake() {
		// Init things
		AppManager.Instance.Warmup();
		StoreManager.Instance.Warmup();
		Player.Instance.Warmup();

		// These run after the managers are warmed up, because both read Player and BallsManager
		// state.
		RefreshHighScore();
		InitBall();
	}


	void Start() {
		mCurrentScreen = Screen.Home;
		SetupAppleTVNavigationDependingOnActiveScreen(mCurrentScreen);
		// Ads are requested at start so a rewarded video may already be loaded when the first
		// timeout arrives.
		AdsManager.Instance.ShowBanner();
		AdsManager.Instance.RequestInterstitial();
		AdsManager.Instance.RequestRewardBasedVideo();
		BallsManager.Instance.UnlockBallSkinsIfNecessary();
		DisplayNewBallsLabel();
	}

	void OnEnable() {
		// GameEventTrigger events
		GameEventTrigger.OnGameStart += OnGameStart;
		GameEventTrigger.OnGameTimeout += OnGameTimeout;
		GameEventTrigger.OnGameOver += OnGameOver;
		GameEventTrigger.OnGameReset += OnGameReset;
		GameEventTrigger.OnGamePause += OnGamePause;
		BallsManager.OnBallSelected += OnBallSelected;

		// admob listeners
		RewardBasedVideoAd.Instance.OnAdClosed += HandleRewardBasedVideoClosed;
		// Ad listeners are attached only while this object is enabled, matching the removals in
		// OnDisable.
		RewardBasedVideoAd.Instance.OnAdRewarded += HandleRewardBasedVideoRewarded;
	}


	void OnDisable() {
		// GameEventTrigger events
		GameEventTrigger.OnGameStart -= OnGameStart;
		GameEventTrigger.OnGameTimeout -= OnGameTimeout;
		GameEventTrigger.OnGameOver -= OnGameOver;
		GameEventTrigger.OnGameReset -= OnGameReset;
		GameEventTrigger.OnGamePause -= OnGamePause;
		BallsManager.OnBallSelected -= OnBallSelected;

		// admob listeners
		RewardBasedVideoAd.Instance.OnAdClosed -= HandleRewardBasedVideoClosed;
		RewardBasedVideoAd.Instance.OnAdRewarded -= HandleRewardBasedVideoRewarded;
	}


	void Update() {
		// Back and menu keys are checked every frame, including during a game.
		HandleBackTouchAndroid();
		HandleAppleTVMenuButton();
		if (mIsGameStarted) return;

		// Prevent game start if user touched UI
		if (PRUtils.DetectUIClick()) return;

		// Start game on touch
		if (Input.touchCount > 0) {
			// Only the first touch, in the frame it begins, starts a game; moving or held touches
			// do not.
			if (Input.GetTouch(0).phase == TouchPhase.Began) {
				GameEventTrigger.GameStart();
			}
		}
	}

	void InitBall() {
		// Instantiate ball
		BallSkin skin = BallsManager.Instance.GetSelectedBall();
		// The prefab comes from the selected skin and is spawned at (0, -1, 0); any previous ball
		// must be destroyed by the caller.
		mBallGo = GameObject.Instantiate(skin.ballPrefab, new Vector3(0, -1, 0), Quaternion.identity);

		// Provide ball to controllers and components
		Ball ball = mBallGo.GetComponent<Ball>();
		SphereCollider ballCollider = ball.GetComponentInChildren<SphereCollider>();
		// Replaces whatever animator was assigned in the inspector with the new ball's animator.
		ballAnimator = mBallGo.GetComponent<Animator>();

		tuto.ball = mBallGo;
		gameController.ball = ball;
		gameController.ballAnimator = ballAnimator;
		ballShadow.followedObject = mBallGo.transform;
		taphandler.ball = ball;

		// One shared array holding the ball's sphere collider is handed to both net cloths and
		// both basket nets, so every net reacts to the current ball.
		ClothSphereColliderPair[] fixedColliders = new ClothSphereColliderPair[1] { new ClothSphereColliderPair(ballCollider) };
		rightNetCloth.sphereColliders = fixedColliders;
		leftNetCloth.sphereColliders = fixedColliders;
		rightBasketNet.SetSphereColliderPairs(fixedColliders);
		leftBasketNet.SetSphereColliderPairs(fixedColliders);
	}


	void DisplayNewBallsLabel() {
		// The label shows only while BallsManager reports unused balls.
		newBallsLabel.SetActive(BallsManager.Instance.HaveBallsUnused());
	}


	void HandleBackTouchAndroid() {
		// Unity reports the Android back button as the Escape key.
		if (!Input.GetKeyDown(KeyCode.Escape)) return;

		switch (mCurrentScreen) {
			case Screen.Home:
				// Back on the home screen quits the app.
				Application.Quit();
				break;
			case Screen.Game:
				// Back during play abandons the game and goes straight to home, skipping game
				// over.
				gameController.DismissGameViewForBackTouchAndroid();
				OnGameReset();
				AdsManager.Instance.ShowBanner();
				break;
			case Screen.RewardedVideoOverlay:
				// Back on the rewarded offer counts as refusing it, which ends the game.
				mRewardedVideoController.CloseOverlay();
				OnRewardedVideoOverlayDidCancel();
				break;
			case Screen.GameOver:
				// Closing here does the same as the overlay's own hide callback: a reset to home.
				mGameOverController.CloseOverlay();
				OnGameOverOverlayDidHide();
				break;
			case Screen.PauseOverlay:
				// Back on the pause overlay abandons the game, the same as the cancel button.
				mPauseController.CloseOverlay();
				CleanPauseOverlay();
				gameController.DismissGameViewForBackTouchAndroid();
				OnGameReset();
				AdsManager.Instance.ShowBanner();
				break;
		}
	}


	void RefreshHighScore() {
		// Rich text: the localized title, then the best score in the Blocks SDF font at size 30 in
		// white.
		highscoreLabel.text = string.Format("{0} <font=\"Blocks SDF\"><size=30><color=#FFFFFF>{1}", Localizer.Shared.Localize("common.highscore"), Player.Instance.GetBestScore());
	}


	IEnumerator ProceedAfterRewardedVideo() {
		// Requests the next rewarded video so one may be ready later.
		AdsManager.Instance.RequestRewardBasedVideo();

		switch (mCurrentScreen) {
			case Screen.GameOver:
				// On the game-over screen, a watched video doubles the XP instead of resuming the
				// game.
				if (mRewardedVideoUsed) {
					mGameOverController.DoubleXP();
				}
				break;
			default:
				// On any other screen the video was a revive offer: if rewarded, the game resumes;
				// otherwise it ends with the last status.
				if (mRewardedVideoUsed) {
					GameAnalytics.SendEventVideoRewarded();
					GameAnalytics.SendEventGameResume(mLastGameStatus);
					GameEventTrigger.GameResume();
				} else {
					GameAnalytics.SendEventVideoCancelled();
					GameEventTrigger.GameOver(mLastGameStatus);
				}
				break;
		}
		// The reward counts for this video only.
		mRewardedVideoUsed = false;
		yield break;
	}

	//////////////////////////////////////////////////////////////
	///// BUTTON EVENTS

	public void OnClickBallsSelection() {
		SceneManager.LoadScene("Balls", LoadSceneMode.Single);
	}

	public void OnClickAchievements() {
		SocialManager.Instance.ShowAchievements();
	}

	public void OnClickLeaderboard() {
		SocialManager.Instance.ShowHighscoresLeaderboard();
	}

	public void OnClickReplay() {
		// The replay button hides only when the preview actually opened.
		bool success = ReplayManager.Instance.ShowPreview();
		if (success) {
			replayButton.SetActive(false);
		}
	}


	//////////////////////////////////////////////////////////////
	///// GAME EVENTS

	void OnGameStart() {
		mCurrentScreen = Screen.Game;
		SetupAppleTVNavigationDependingOnActiveScreen(mCurrentScreen);
		AdsManager.Instance.HideBanner();
		AdsManager.Instance.RequestInterstitial();
		AdsManager.Instance.RequestRewardBasedVideo();

		// From here on, touches no longer start games until OnGameReset.
		mIsGameStarted = true;

		logoAnimator.SetBool("displayed", false);
		highscoreAnimator.SetBool("displayed", false);
		tutoAnimator.SetBool("displayed", false);

		uiCoordinator.RefreshUI(MainController.Screen.Game);

		ballAnimator.SetTrigger("inGame");
		buttonsAnimator.SetBool("displayed", false);
		settingsPanel.Dismiss();

		GameAnalytics.SendEventGameStart();

		// Screen recording starts only when the player has switched it on.
		if (Player.Instance.ReplayKitOn) {
			ReplayManager.Instance.StartRecording();
		}
	}


	void OnGameTimeout(GameStatus status) {
		mLastGameStatus = status;
		GameAnalytics.SendEventGameTimeout(status);

		bool rewardedVideoIsLoaded = AdsManager.Instance.RewardBasedVideoIsLoaded();
		// Allows at most one revive per game. The offer shows only if the game has not resumed
		// already and a rewarded video is loaded; otherwise the timeout ends the game at once.
		if (!gameController.HasResumed && rewardedVideoIsLoaded) {
			// Display rewarded video overlay
			DisplayRewardedVideoOverlay();
		} else {
			GameEventTrigger.GameOver(status);
		}

	}


	void OnGameOver(GameStatus status) {
		// Recording stops here, before the game-over overlay, so a preview can be checked when the
		// highscore panel is requested.
		ReplayManager.Instance.StopRecording();

		mCurrentScreen = Screen.GameOver;
		uiCoordinator.RefreshUI(MainController.Screen.GameOver);
		SetupAppleTVNavigationDependingOnActiveScreen(mCurrentScreen);

		// The first finished game marks the tutorial as seen.
		if (!Player.Instance.TutoSeen) {
			Player.Instance.TutoSeen = true;
		}

		mLastGameStatus = status;
		Player.Instance.TrackPlayedGame(status);

		GameAnalytics.SendEventGameOver(status);

		DisplayGameOverOverlay(status);
		AdsManager.Instance.ShowBanner();
	}


	void OnGameReset() {
		ReplayManager.Instance.DiscardPreview();

		mCurrentScreen = Screen.Home;
		mIsGameStarted = false;
		// Clearing the reward flag here keeps a reward from one session out of the next.
		mRewardedVideoUsed = false;
		SetupAppleTVNavigationDependingOnActiveScreen(mCurrentScreen);

		RefreshHighScore();

		logoAnimator.SetBool("displayed", true);
		highscoreAnimator.SetBool("displayed", true);
		tutoAnimator.SetBool("displayed", true);

		uiCoordinator.RefreshUI(MainController.Screen.Home);
		audienceFlashes.StopFlashes();

		buttonsAnimator.SetBool("displayed", true);
		settingsPanel.Show();

		DisplayNewBallsLabel();

		tuto.Display();
		replayButton.SetActive(false);

		// Uses the score of the last ended game.
		AppHelpers.RequestReview(mLastGameStatus.score);
		AdsManager.Instance.ShowBanner();
	}

	void OnGamePause() {
		gameController.PauseGame();
		DisplayPauseOverlay();
	}

	void OnBallSelected(string identifier) {
		// The old ball object is destroyed before InitBall spawns the new skin and rewires every
		// reference.
		GameObject.Destroy(mBallGo);
		InitBall();

		ballAnimator.SetBool("displayed", false);
		// The new ball starts hidden.
		ballAnimator.SetTrigger("invisible");
	}

	//////////////////////////////////////////////////////////////
	///// ADS EVENTS

	void HandleRewardBasedVideoRewarded(object sender, Reward args) {
		// Only records the reward; acting on it waits until the ad closes.
		mRewardedVideoUsed = true;
	}


	void HandleRewardBasedVideoClosed(object sender, System.EventArgs args) {
		// Hands ProceedAfterRewardedVideo to UnityMainThreadDispatcher so the Unity calls inside
		// it run on the main thread.
		UnityMainThreadDispatcher.Instance().Enqueue(ProceedAfterRewardedVideo());
	}
		

	//////////////////////////////////////////////////////////////
	///// PAUSE OVERLAY EVENTS

	void DisplayPauseOverlay() {
		// Drops any earlier pause overlay's subscriptions before a new overlay is created.
		CleanPauseOverlay();

		mCurrentScreen = Screen.PauseOverlay;

		mPauseController = Instantiate(pauseOverlayPrefab, canvas.transform);
		mPauseController.OnPlayerDidCancel += OnPauseOverlayDidCancel;
		mPauseController.OnPlayerDidConfirm += OnPauseOverlayDidConfirm;
		mPauseController.Show();
	}


	void CleanPauseOverlay() {
		if (mPauseController != null) {
			mPauseController.OnPlayerDidCancel -= OnPauseOverlayDidCancel;
			mPauseController.OnPlayerDidConfirm -= OnPauseOverlayDidConfirm;
		}
		// Only unsubscribes and forgets the overlay. PauseController destroys its own object after
		// hiding when autodestroy is set.
		mPauseController = null;
	}

	void OnPauseOverlayDidCancel() {
		// Cancel on pause quits to home, the same as the back key.
		CleanPauseOverlay();
		gameController.DismissGameViewForBackTouchAndroid();
		OnGameReset();
		AdsManager.Instance.ShowBanner();
	}

	void OnPauseOverlayDidConfirm() {
		CleanPauseOverlay();
		// Confirm returns to play without a new start, so mIsGameStarted stays true.
		mCurrentScreen = Screen.Game;
		gameController.ResumeGameFromPause();
	}


	//////////////////////////////////////////////////////////////
	///// REWARDED VIDEO EVENTS

	void DisplayRewardedVideoOverlay() {
		mCurrentScreen = Screen.RewardedVideoOverlay;
		SetupAppleTVNavigationDependingOnActiveScreen(mCurrentScreen);

		// Runs after mCurrentScreen is set and before instantiation, dropping any previous
		// overlay's subscriptions.
		CleanRewardedVideoOverlay();
		RewardedVideoController rewardedVideoController = Instantiate(rewardedVideoOverlayPrefab, canvas.transform);
		rewardedVideoController.OnPlayerDidCancel += OnRewardedVideoOverlayDidCancel;
		rewardedVideoController.OnPlayerDidConfirm += OnRewardedVideoOverlayDidConfirm;
		mRewardedVideoController = rewardedVideoController;
		mRewardedVideoController.Show();
	}
		

	void CleanRewardedVideoOverlay() {
		if (mRewardedVideoController != null) {
			mRewardedVideoController.OnPlayerDidCancel -= OnRewardedVideoOverlayDidCancel;
			mRewardedVideoController.OnPlayerDidConfirm -= OnRewardedVideoOverlayDidConfirm;
		}
		mRewardedVideoController = null;
	}


	/// <summary>
	/// Refusing the offer, or letting its countdown run out, ends the game with the status saved at
	/// timeout.
	/// </summary>
	void OnRewardedVideoOverlayDidCancel() {
		GameAnalytics.SendEventVideoRefused();
		GameEventTrigger.GameOver(mLastGameStatus);
	}

	void OnRewardedVideoOverlayDidConfirm() {
		mCurrentScreen = Screen.Game;
		SetupAppleTVNavigationDependingOnActiveScreen(mCurrentScreen);
		GameAnalytics.SendEventVideoAccepted();
		// The game resumes right away. Because mCurrentScreen is now Game,
		// ProceedAfterRewardedVideo later resumes the game again or ends it, depending on
		// mRewardedVideoUsed.
		AdsManager.Instance.ShowRewardBasedVideo();
		GameEventTrigger.GameResume();
	}

	//////////////////////////////////////////////////////////////
	///// OVERLAY GAME OVER EVENTS

	void DisplayGameOverOverlay(GameStatus status) {
		// Releases the previous game-over overlay before a new one is created for this status.
		CleanGameOverOverlay();

		GameOverController gameOverController = Instantiate(gameOverOverlayPrefab, canvas.transform);
		gameOverController.OnOverlayDidHide += OnGameOverOverlayDidHide;
		gameOverController.OnGameOverRequestHighscorePanelDisplay += OnGameOverOverlayRequestHighscorePanelDisplay;
		gameOverController.OnGameOverRequestAudienceFlashesDisplay += OnGameOverOverlayRequestAudienceFlashesDisplay;
		mGameOverController = gameOverController;
		mGameOverController.Show(status);
	}

	void CleanGameOverOverlay() {
		if (mGameOverController != null) {
			mGameOverController.OnGameOverRequestAudienceFlashesDisplay -= OnGameOverOverlayRequestAudienceFlashesDisplay;
			mGameOverController.OnGameOverRequestHighscorePanelDisplay -= OnGameOverOverlayRequestHighscorePanelDisplay;
			mGameOverController.OnOverlayDidHide -= OnGameOverOverlayDidHide;
		}
		mGameOverController = null;
	}

	void OnGameOverOverlayDidHide() {
		CleanGameOverOverlay();
		// The reset event reaches OnGameReset through the GameEventTrigger subscription, which
		// returns to home.
		GameEventTrigger.GameReset();
	}


	void OnGameOverOverlayRequestHighscorePanelDisplay() {
		RefreshHighScore();
		highscoreAnimator.SetBool("displayed", true);

		// The replay button appears only when a recorded preview is ready.
		if (ReplayManager.Instance.HasReadyPreview()) {
			replayButton.SetActive(true);
		}
	}


	void OnGameOverOverlayRequestAudienceFlashesDisplay() {
		audienceFlashes.StartFlashes(5f);
	}


	//////////////////////////////////////////////////////////////
	///// APPLE TV specific

	void SetupAppleTVNavigationDependingOnActiveScreen(Screen screen) {
	}

	void HandleAppleTVMenuButton() {
	}


}
