/*
 * Overlay that offers a rewarded video with a countdown and reports accept or refuse through
 * events. Awake reads the countdown length from remote settings, falling back to a constant, and
 * displays it. The countdown starts only once the show animation finishes, and running out counts
 * as a cancel. Either choice stops the countdown, fires its event and starts the hide animation,
 * after which the object may destroy itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using GoogleMobileAds.Api;
using Dunkz;


public class RewardedVideoController : MonoBehaviour {

	// BINDINGS
	public bool autodestroy;
	public TextMeshProUGUI titleLabel;
	public TextMeshProUGUI countdownLabel;
	public Button confirmButton;

	// EVENTS
	public delegate void OverlayEvent();
	public event OverlayEvent OnPlayerDidCancel;
	public event OverlayEvent OnPlayerDidConfirm;
	public event OverlayEvent OnOverlayDidShow;
	public event OverlayEvent OnOverlayDidHide;

	// PRIVATE
	private Animator mAnimator;
	private AudioSource mAudioSource;
	/// <summary>
	/// Seconds the player has to decide.
	/// </summary>
	private int mSelectionCountdown;
	private Coroutine mCountdownCoroutine;


	//////////////////////////////////////////////////////////////
	///// LIFECYCLE
	void Awake() {
		// Init
		mAnimator = GetComponent<Animator>();
		mAudioSource = GetComponent<AudioSource>();
		titleLabel.text = string.Format("{0} <font=\"Blocks SDF\"><size=55>?</size></font>", Localizer.String("video.overlay.title"));
		mSelectionCountdown = RemoteSettings.GetInt(RemoteSettingsKeys.kRewardedVideoSelectionCountdown, Constants.kRewardedVideoDefaultSelectionCountdown);
		RefreshCountdownLabel(mSelectionCountdown);
		SetupAppleTVNavigation();
	}

	//////////////////////////////////////////////////////////////
	///// PUBLIC API

	public void Show() {
		mAnimator.SetTrigger("Show");
		mAudioSource.Play();
	}

	//////////////////////////////////////////////////////////////
	///// PRIVATE
	private void StartCountdown() {
		// Stopping any running countdown first keeps only one countdown active.
		StopCountdown();
		mCountdownCoroutine = StartCoroutine(CountdownHandler(mSelectionCountdown));
	}

	private void StopCountdown() {
		if (mCountdownCoroutine != null) {
			StopCoroutine(mCountdownCoroutine);
			mCountdownCoroutine = null;
		}
	}

	private IEnumerator CountdownHandler(int countdown) {
		int remainingCount = countdown;
		while (remainingCount > 0) {
			RefreshCountdownLabel(remainingCount);
			// Uses real time, so the countdown still advances when Time.timeScale is 0. Example: a
			// countdown of 3 shows 3, 2 and 1 for a second each, then 0, and cancels.
			yield return new WaitForSecondsRealtime(1f);
			remainingCount--;
		}

		// A countdown of zero or less skips the loop, shows that value and cancels at once.
		RefreshCountdownLabel(remainingCount);
		OnCancelButtonDidClick();
	}
		


	//////////////////////////////////////////////////////////////
	///// ACTIONS
	public void OnCancelButtonDidClick() {
		StopCountdown();
		if (OnPlayerDidCancel != null) OnPlayerDidCancel();
		CloseOverlay();
	}

	public void OnConfirmButtonDidClick() {
		StopCountdown();
		if (OnPlayerDidConfirm != null) OnPlayerDidConfirm();
		CloseOverlay();
	}

	//////////////////////////////////////////////////////////////
	///// ANIMATION METHODS

	void AnimationShowDidFinish() {
		if (OnOverlayDidShow != null) OnOverlayDidShow();
		// The countdown starts only after the show animation finishes.
		StartCountdown();
	}

	void AnimationHideDidFinish() {
		if (OnOverlayDidHide != null) OnOverlayDidHide();
		if (autodestroy) {
			Destroy(gameObject);
		}
	}

	//////////////////////////////////////////////////////////////
	///// UTILITY

	void RefreshCountdownLabel(int count) {
		countdownLabel.text = count.ToString();
	}

	public void CloseOverlay() {
		// Both components are checked before use.
		if (mAnimator != null) {
			mAnimator.SetTrigger("Hide");
		}
		if (mAudioSource != null) {
			mAudioSource.Play();
		}
	}


	//////////////////////////////////////////////////////////////
	///// APPLE TV specific

	void SetupAppleTVNavigation() {
	}

}
