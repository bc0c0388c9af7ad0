using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Dunkz;

public class GameOverController : MonoBehaviour {
	public TextMeshProUGUI  scoreLabel				    = null;
	public GameObject		newHighscoreLabel			= null;

	// XP
	public GameObject		xpLabels					= null;
	public GameObject		currentXPLabel				= null;
	public GameObject		thresholdXPLabel			= null;
	public GameObject		progressbar					= null;
	public GameObject		staticProgressBar			= null;
	public GameObject		dynamicProgressBar			= null;
	public GameObject		previousBall				= null;
	public GameObject		nextBall					= null;
	public GameObject		newBallUnlockedLabel		= null;
	public GameObject		doubleXPButton				= null;
	public GameObject		selectBallButton			= null;

	public TextMeshProUGUI  missionResultLabel		    = null;
	public bool				autodestroy					= false;
	public bool				autoDismiss					= false;

	private Animator  mAnimator							= null;

	// XP
	private TextMeshProUGUI mCurrentXPLabelTMP			= null;
	private TextMeshProUGUI mThresholdXPLabelTMP		= null;
	private RectTransform   mStaticProgressBarTransform = null;
	private RectTransform   mDynamicProgressBarTransform= null;
	private Image			mDynamicProgressBarImage	= null;
	private Image			mPreviousBallImage			= null;
	private Image			mNextBallImage				= null;
	private DoubleXPButton	mDoubleXPButtonScript		= null;
	private SelectBallButton mSelectBallButtonScript	= null;

	private bool			mHasNewHighscore			= false;

	private bool			mUserInteractionEnabled		= false;

	// XP
	// Progressbar animation
	private float			mCurrentXP					= 0;
	private float			mThresholdXP				= 0;
	private float			mCountXPToAdd				= 0;
	private float			mCountXPAdded				= 0;

	private BallSkin		mBallSkinUnlocked			= null;

	private float			mTimeStep					= 0.01f;

	// XP
	private bool			mCanDisplayXP				= false;
	private bool			mDoubleXPUsed				= false;

	// XP
	// Events
	public delegate void GameOverEvent();
	public event GameOverEvent OnOverlayDidHide;
	public event GameOverEvent OnGameOverRequestHighscorePanelDisplay;
	public event GameOverEvent OnGameOverRequestAudienceFlashesDisplay;

	// ---------------------------------------------------------------------------------- //
	//                                Methods - Monobehaviour
	// ---------------------------------------------------------------------------------- //

	// Use this for initialization
	void Awake () {
		mAnimator					= GetComponent<Animator>();

		// XP
		mCurrentXPLabelTMP			= currentXPLabel.GetComponent<TextMeshProUGUI>();
		mThresholdXPLabelTMP		= thresholdXPLabel.GetComponent<TextMeshProUGUI>();
		mStaticProgressBarTransform = staticProgressBar.GetComponent<RectTransform>();
		mDynamicProgressBarTransform= dynamicProgressBar.GetComponent<RectTransform>();
		mDynamicProgressBarImage	= dynamicProgressBar.GetComponent<Image>();
		mPreviousBallImage			= previousBall.GetComponent<Image>();
		mNextBallImage			    = nextBall.GetComponent<Image>();
		mDoubleXPButtonScript		= doubleXPButton.GetComponent<DoubleXPButton>();
		mSelectBallButtonScript		= selectBallButton.GetComponent<SelectBallButton>();
	}

	void Update () {
		// ---
		HandleUserInteraction();
	}

	// XP
	public void Show(App.Models.GameResult result) {
		if (result.Mode == App.Models.GameConfig.GameMode.Mission) {
			missionResultLabel.gameObject.SetActive(true);
			scoreLabel.gameObject.SetActive(false);

			missionResultLabel.text			= result.SucceededGoal ? Localizer.Shared.Localize("gameover.mission.succeeded") : Localizer.Shared.Localize("gameover.mission.failed");
			missionResultLabel.color		= result.SucceededGoal ? new Color(48.0f / 255.0f, 1.0f, 114.0f / 255.0f) : new Color(1.0f, 107.0f / 255.0f, 0.0f);

			LeanTween.scale (missionResultLabel.gameObject, new Vector3(1.0f, 1.0f), 0.5f);
		}

		// ---
		mHasNewHighscore			  = result.IsNewHighscore;

		// ---
		scoreLabel.text				  = result.Score.ToString();

		// ---
		mAnimator.SetTrigger("ShowScore");

		// XP
		mCanDisplayXP				  = !BallsManager.Instance.AllBallsIsUnlocked();
		if (mCanDisplayXP) { // If not, means all balls are unlocked	
			mCountXPToAdd			   = Player.Instance.GetXPFromScore(result);
			SetProgressbar();
		}
	}

	#region Animations/Transitions

	private void AnimationShowScoreDidFinish() {
		if (mHasNewHighscore) {
			newHighscoreLabel.SetActive (true);

			mAnimator.SetTrigger("ShowNewHighscore");

			// AUDIO
			AudioEventTrigger.Applause();
		}
		else {
			ShowXP();
		}
	}

	private void AnimationShowNewHighscoreDidFinish() {
		scoreLabel.color = new Color(1.0f, 195.0f / 255.0f, 0);

		// XP
		ShowXP();
	}

	// XP
	private void AnimationShowXPStart() {
		xpLabels.SetActive(true);
		progressbar.SetActive(true);
		previousBall.SetActive(true);
		nextBall.SetActive(true);
	}

	// XP
	private void ShowXP() {
		if (!mCanDisplayXP) {
			EnableWaitingTimer();
			return;
		}

		mAnimator.SetTrigger("ShowXP");		
	}

	// XP
	private void AnimationShowXPDidFinish() {
		InvokeRepeating("IncrementXP", 0.0f, mTimeStep);
	}

	// XP
	private void IncrementXP() {
		// Set amount of XP to be added
		float increment			       = mThresholdXP * mTimeStep / 1.0f;

		// Check if change has to be done
		if ((mCountXPAdded + increment) > mCountXPToAdd) {
			increment			       = (mCountXPToAdd - mCountXPAdded);
		}
		if ((mCurrentXP + increment) > mThresholdXP) {
			increment			       = (mThresholdXP - mCurrentXP);
		}

		// ---
		// Do it
		mCurrentXP						+= increment;
		mCountXPAdded					+= increment;

		// ---
		// Update progressbar UI
		mCurrentXPLabelTMP.text			= Mathf.RoundToInt (mCurrentXP).ToString ();
		mDynamicProgressBarTransform.sizeDelta = new Vector2((mCurrentXP / mThresholdXP) * 250, mDynamicProgressBarTransform.sizeDelta.y);

		// ---

		// End
		if ((mCountXPAdded == mCountXPToAdd) || (mCurrentXP == mThresholdXP)) {
			// ---
			CancelInvoke("IncrementXP");

			// ---
			Player.Instance.AddXP(Mathf.RoundToInt(mCountXPAdded));
			mCountXPToAdd				   -= mCountXPAdded;
			mCountXPAdded				     = 0;

			// ---
			if (Mathf.RoundToInt(mCurrentXP) == Mathf.RoundToInt(mThresholdXP)) {
				mBallSkinUnlocked			= BallsManager.Instance.UnlockBallSkinsIfNecessary();
			}

			// ---
			if (BallsManager.Instance.GetNextBallSkinToUnlock() == null) {
				// Reset data
				mCountXPToAdd				= 0;
				mCountXPAdded				= 0;
			}

			// ---
			// Because need to check if current xp got a next value to increment or not
			if (mCountXPToAdd > mCountXPAdded) {
				// Show new progessbar
				mAnimator.SetTrigger("ShowNewProgressBar");
			}
			else {
				if (mBallSkinUnlocked == null) {
					if (!mDoubleXPUsed && AdsManager.Instance.RewardBasedVideoIsLoaded()) {
						mAnimator.SetTrigger ("ShowDoubleXP");
						doubleXPButton.SetActive (true);
					}

					// Enable user interaction
					EnableWaitingTimer();
				}
				else if (mBallSkinUnlocked != null) {
					// Update UI
					mSelectBallButtonScript.SetColor(mBallSkinUnlocked);

					mAnimator.SetTrigger ("ShowNewBallUnlocked");

					// AUDIO
					AudioEventTrigger.UnlockedBall();

					// Enable user interaction
					EnableWaitingTimer();
				}
			}
		}
	}

	// XP
	private void SetProgressbar () {
		// Get current and next ball
		BallSkin previousBallSkin		   = BallsManager.Instance.GetLastBallSkinUnlocked();
		BallSkin nextBallSkin			   = BallsManager.Instance.GetNextBallSkinToUnlock();

		// Get data
		mCurrentXP						   = Player.Instance.XPCount;
		mThresholdXP					   = BallsManager.Instance.GetXPNeededToUnlockNextBallSkin(BallsManager.Instance.GetIndexNextBallSkinToUnlock());

		// Initial setup
		// -
		// UI
		mPreviousBallImage.sprite		   = previousBallSkin.ballNormal;
		mNextBallImage.sprite			   = nextBallSkin.ballNormal;

		// ---
		// UI - Label
		mCurrentXPLabelTMP.text			   = mCurrentXP.ToString ();
		mCurrentXPLabelTMP.color		   = nextBallSkin.tintColor; 
		mThresholdXPLabelTMP.text		   = string.Format("{0}<font=\"LCDPHONE SDF\"><size=28%>xp", mThresholdXP.ToString());

		// UI - Progressbar		
		mStaticProgressBarTransform.sizeDelta = new Vector2((mCurrentXP / mThresholdXP) * 250, mStaticProgressBarTransform.sizeDelta.y);
		mDynamicProgressBarTransform.sizeDelta = new Vector2((mCurrentXP / mThresholdXP) * 250, mDynamicProgressBarTransform.sizeDelta.y);
		mDynamicProgressBarImage.color	   = nextBallSkin.tintColor;

		// DoubleXPButton
		mDoubleXPButtonScript.SetColor(nextBallSkin.tintColor);
	}

	// XP
	public void DoubleXP() {
		mCountXPToAdd					   = RemoteSettings.GetInt(RemoteSettingsKeys.kRewardedVideoXPWin, Constants.kRewardedVideoDefaultXPWin);
		mDoubleXPUsed					   = true;

		doubleXPButton.SetActive		   (false);
		SetProgressbar					   ();	// Reset

		InvokeRepeating					   ("IncrementXP", 1.0f, mTimeStep);
	}

	// ---
	private void AnimationDidRequestHighscorePanelDisplay() {
		if (OnGameOverRequestHighscorePanelDisplay != null) {
			OnGameOverRequestHighscorePanelDisplay();
		}
	}

	private void AnimationDidRequestAudienceFlashesDisplay() {
		if (OnGameOverRequestAudienceFlashesDisplay != null) {
			OnGameOverRequestAudienceFlashesDisplay();
		}
	}

	private void AnimationHideDidFinish() {
		if (OnOverlayDidHide != null) {
			OnOverlayDidHide();
		}

		if (autodestroy) {
			Destroy(this.gameObject);
		}
	}

	#endregion

    // ---------------------------------------------------------------------------------- //
    //                              Methods - User Interaction
    // ---------------------------------------------------------------------------------- //
    
	private void EnableWaitingTimer() {
		// ---
		AdsManager.Instance.ShowInterstitiel ();

		// ---
		mUserInteractionEnabled = true;

		// ---
		if (autoDismiss) {
			// ---
			float timeRemaining = RemoteSettings.GetFloat(RemoteSettingsKeys.kGameOverWaitingTime, Constants.kGameOverDefaultWaitingTime);

			// ---
			Invoke("CloseOverlay", timeRemaining);
		}
	}

	private void HandleUserInteraction() {
		// Control
		if (!mUserInteractionEnabled) {
			return;
		}

		#if UNITY_IOS
		// iphone
		if (PRUtils.DetectUIClick()) {
			return;
		}	
		if (Input.touchCount > 0) {
			if (Input.GetTouch(0).phase == TouchPhase.Ended) {
				CloseOverlay();
			}
		}
		#else
		// all else
		if (PRUtils.DetectUIClick()) {
			return;
		}
		if (Input.GetMouseButtonDown(0)) {
			CloseOverlay();
		}
		#endif
	}

	public void CloseOverlay() {
		// ---
		CancelInvoke("CloseOverlay");

		// ---
		mUserInteractionEnabled = false;

		// ---
		mAnimator.SetTrigger("Hide");
	}

	// XP
	public void OnClickDoubleXP() {
		AdsManager.Instance.ShowRewardBasedVideo();
	}

	// XP
	public void OnClickSelectBall() {
		// Select it
		BallsManager.Instance.SelectBall(BallsManager.Instance.GetLastBallSkinUnlocked().identifier);
		Invoke("CloseOverlay", 0.5f);
	}
}
