/*
 * Shows an animated pause overlay. Show and Hide set Animator triggers and store callbacks, which
 * the animation-finish methods then run, and finishing the hide also destroys the overlay. The
 * Exit button, the Play button and the Escape key are each turned into an Action and passed to the
 * handler given to Show. When autoHide is set, that handler only runs after the hide animation
 * completes. Button listeners exist only while the component is enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace App.Controllers.Overlays
{
	/// <summary>
	/// Controls behaviour of a pause overlay instance
	/// </summary>
	public class PauseOverlayController : MonoBehaviour
	{
		// User actions
		public enum Action
		{
			Exit,
			Play,
			None
		}

		// Inspector
		public Button exitButton;
		public Button playButton;
		public bool autoHide;

		// Members
		Animator mAnimator;
		/// <summary>
		/// Completion callbacks are kept until the matching animation-finish method runs, so
		/// calling Show or Hide again first replaces the pending one.
		/// </summary>
		System.Action mDidShowHandler;
		System.Action mDidHideHandler;
		Action<Action> mOnUserActionHandler;

		// Lifecycle
		void Awake ()
		{
			mAnimator = GetComponent<Animator> ();
		}

		void Start ()
		{
			App.Appendix.GameAnalytics.TrackScreen ("Pause");
		}

		void Update ()
		{
			HandleBackTouchIfNeeded ();
		}

		void OnEnable ()
		{
			exitButton.onClick.AddListener (OnExitButtonDidClick);
			playButton.onClick.AddListener (OnPlayButtonDidClick);
		}

		void OnDisable ()
		{
			exitButton.onClick.RemoveListener (OnExitButtonDidClick);
			playButton.onClick.RemoveListener (OnPlayButtonDidClick);
		}

		// Main methods
		public void Show(System.Action onComplete = null, Action<Action> onUserAction = null)
		{
			mDidShowHandler = onComplete;
			mOnUserActionHandler = onUserAction;
			Singleton<SoundManager>.Instance.Play("overlay_show", 1f);
			mAnimator.SetTrigger ("Show");
		}

		public void Hide(System.Action onComplete = null)
		{
			mDidHideHandler = onComplete;
			mAnimator.SetTrigger ("Hide");
			Singleton<SoundManager>.Instance.Play("overlay_show", 1f);
		}			

		public void OnExitButtonDidClick()
		{
			HandleAction (Action.Exit);
		}
			
		public void OnPlayButtonDidClick()
		{
			HandleAction (Action.Play);
		}

		// Animations
		void AnimationShowDidFinish()
		{
			if (mDidShowHandler != null)
				mDidShowHandler();
		}

		void AnimationHideDidFinish()
		{
			if (mDidHideHandler != null)
				mDidHideHandler();

			// The overlay destroys itself after running the hide callback, so each instance is
			// single-use and a new one must be instantiated for the next pause.
			Destroy (gameObject);
		}

		// Utils
		void HandleAction(Action action)
		{
			// With autoHide the action is passed on only from the hide callback, after the overlay
			// is gone; without it the handler runs at once and the overlay stays until the caller
			// hides it.
			if (autoHide) {
				Hide (() => {
					if (mOnUserActionHandler != null)
						mOnUserActionHandler (action);
				});
			} else {
				if (mOnUserActionHandler != null)
					mOnUserActionHandler (action);
			}
		}

		void HandleBackTouchIfNeeded()
		{
			// Escape, which is also the Android back key, counts as Play, so backing out of the
			// pause overlay resumes the game.
			if (Input.GetKeyDown (KeyCode.Escape)) {
				HandleAction (Action.Play);
			}
		}
	}
}
