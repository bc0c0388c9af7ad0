/*
 * Animated pause overlay that plays its show and hide animations with a sound and reports the
 * player's cancel or confirm choice through events. Each button raises its event first and then
 * starts the hide animation. Once that animation reports it has finished, OnOverlayDidHide fires,
 * and the object destroys itself when autodestroy is set.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using GoogleMobileAds.Api;

public class PauseController : MonoBehaviour {

	// BINDINGS
	public bool autodestroy;

	// EVENTS
	public delegate void OverlayEvent();
	public event OverlayEvent OnPlayerDidCancel;
	public event OverlayEvent OnPlayerDidConfirm;
	public event OverlayEvent OnOverlayDidShow;
	public event OverlayEvent OnOverlayDidHide;

	// PRIVATE
	private Animator mAnimator;
	private AudioSource mAudioSource;


	//////////////////////////////////////////////////////////////
	///// LIFECYCLE
	void Awake() {
		// Init
		mAnimator = GetComponent<Animator>();
		mAudioSource = GetComponent<AudioSource>();
		SetupAppleTVNavigation();
	}


	//////////////////////////////////////////////////////////////
	///// PUBLIC API

	public void Show() {
		mAnimator.SetTrigger("Show");
		mAudioSource.Play();
	}


	//////////////////////////////////////////////////////////////
	///// ACTIONS
	public void OnCancelButtonDidClick() {
		if (OnPlayerDidCancel != null) OnPlayerDidCancel();
		// Listeners run before the hide animation is triggered.
		CloseOverlay();
	}

	public void OnConfirmButtonDidClick() {
		if (OnPlayerDidConfirm != null) OnPlayerDidConfirm();
		CloseOverlay();
	}

	//////////////////////////////////////////////////////////////
	///// ANIMATION METHODS

	void AnimationShowDidFinish() {
		if (OnOverlayDidShow != null) OnOverlayDidShow();
	}

	/// <summary>
	/// Has no caller in this class; Unity can call it by name, as an animation event does.
	/// </summary>
	void AnimationHideDidFinish() {
		if (OnOverlayDidHide != null) OnOverlayDidHide();
		// Without autodestroy, the hidden overlay stays in the scene.
		if (autodestroy) {
			Destroy(gameObject);
		}
	}

	//////////////////////////////////////////////////////////////
	///// UTILITY

	public void CloseOverlay() {
		// Animate hide
		mAnimator.SetTrigger("Hide");
		mAudioSource.Play();
	}

	//////////////////////////////////////////////////////////////
	///// APPLE TV specific

	void SetupAppleTVNavigation() {
	}

}
