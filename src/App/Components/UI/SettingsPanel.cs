/*
 * Drives a collapsible settings menu. The settings button toggles it between expanded and
 * dismissed, animating the vertical layout's spacing and each option's alpha. Option clicks go to
 * one optional callback along with the option's index. Start hides unavailable options and snaps
 * the panel closed. When automatic dismiss is on, expanding or clicking an option restarts a timer
 * that closes the panel, and mExpanded is the state Toggle chooses from.
 */
#region Namespaces

using System;

using UnityEngine;
using UnityEngine.UI;

#endregion

namespace App.Components.UI
{
	public class SettingsPanel : MonoBehaviour
	{
		#region Fields

		public Button settingsButton;
		/// <summary>
		/// The array order sets the index passed to the click callback.
		/// </summary>
		public SettingsPanelOption[] options;

		/// <summary>
		/// Layout spacing when expanded; dismissing uses minus the settings button's height
		/// instead.
		/// </summary>
		public float spacing;

		public float animationDuration;

		public bool automaticDismiss;

		[Range(0f, 60f)]
		public float delayBeforeAutomaticDismiss;

		public string slideSoundKey;

		private bool mExpanded;

		private VerticalLayoutGroup mLayoutGroup;

		#endregion

		#region Properties

		/// <summary>
		/// Holds a single subscriber, and setting a new one replaces the old.
		/// </summary>
		private Action<int, Button> mOnButtonDidClick { get; set; }

		#endregion

		#region Methods

		private void Start()
		{
			mLayoutGroup = GetComponent<VerticalLayoutGroup>();

			RefreshOptions();

			// Snaps closed with no animation or sound, so the panel starts collapsed.
			Dismiss(false);
		}

		private void OnEnable()
		{
			settingsButton.onClick.AddListener(OnSettingsButtonDidClick);

			for(int i = 0; i < options.Length; ++i)
			{
				// Per-iteration copies, so each listener captures its own index and button, not
				// the loop's final values.
				int index = i;
				Button optionButton = options[i].Button;
				optionButton.onClick.AddListener(() => OnOptionButtonDidClick(index, optionButton));
			}
		}

		private void OnDisable()
		{
			settingsButton.onClick.RemoveListener(OnSettingsButtonDidClick);

			for(int i = 0; i < options.Length; ++i)
			{
				// The OnEnable lambdas have no stored reference, so all listeners on each option
				// button are cleared.
				options[i].Button.onClick.RemoveAllListeners();
			}
		}

		public void RefreshOptions()
		{
			for(int i = 0; i < options.Length; ++i)
			{
				SettingsPanelOption option = options[i];
				option.gameObject.SetActive(option.Available);
			}
		}

		public void SetOnButtonDidClickCallback(Action<int, Button> action)
		{
			mOnButtonDidClick = action;
		}

		public void RemoveOnButtonDidClickCallback()
		{
			mOnButtonDidClick = null;
		}

		public void Toggle(bool animated = true)
		{
			if(mExpanded)
			{
				Dismiss(animated);
			}
			else
			{
				Expand(animated);
			}
		}

		public void Expand(bool animated = true)
		{
			if(animated)
			{
				LeanTween.cancel(gameObject);
				LeanTween.value(gameObject, mLayoutGroup.spacing, spacing, animationDuration).setOnUpdate((value) =>
				{
					mLayoutGroup.spacing = value;
				}).setEaseOutBack();

				for(int i = 0; i < options.Length; ++i)
				{
					CanvasGroup group = options[i].CanvasGroup;
					LeanTween.cancel(group.gameObject);
					// An option becomes clickable only when its fade-in finishes, in half the
					// spacing animation's time.
					LeanTween.alphaCanvas(group, 1f, animationDuration / 2f).setEaseOutBack().setOnComplete(() =>
					{
						group.interactable = true;
						group.blocksRaycasts = true;
					});
				}

				Singleton<SoundManager>.Instance.Play(slideSoundKey, 1f);
			}
			else
			{
				mLayoutGroup.spacing = spacing;

				for(int i = 0; i < options.Length; ++i)
				{
					CanvasGroup group = options[i].CanvasGroup;
					group.alpha = 1f;
					group.interactable = true;
					group.blocksRaycasts = true;
				}
			}

			mExpanded = true;

			if(automaticDismiss)
			{
				// Cancelling first restarts the timer rather than stacking a second one.
				CancelInvoke("AutomaticDismiss");
				Invoke("AutomaticDismiss", delayBeforeAutomaticDismiss);
			}
		}

		public void Dismiss(bool animated = true)
		{
			// Dismissing by any path cancels a pending automatic dismiss.
			CancelInvoke("AutomaticDismiss");

			RectTransform buttonRectTransform = settingsButton.transform as RectTransform;
			// Negative spacing equal to the button's height overlaps the options instead of
			// spreading them; for example, a 100-high button gives -100.
			float to = -buttonRectTransform.sizeDelta.y;

			if(animated)
			{
				LeanTween.cancel(gameObject);
				LeanTween.value(gameObject, mLayoutGroup.spacing, to, animationDuration).setOnUpdate((value) =>
				{
					mLayoutGroup.spacing = value;
				}).setEaseInBack();

				for(int i = options.Length - 1; i >= 0; --i)
				{
					CanvasGroup group = options[i].CanvasGroup;
					// Input is cut before the fade, so a fading option can't be clicked.
					group.interactable = false;
					group.blocksRaycasts = false;
					LeanTween.cancel(group.gameObject);
					LeanTween.alphaCanvas(group, 0f, animationDuration).setEaseInBack();
				}

				Singleton<SoundManager>.Instance.Play(slideSoundKey, 1f);
			}
			else
			{
				mLayoutGroup.spacing = to;

				for(int i = 0; i < options.Length; ++i)
				{
					CanvasGroup group = options[i].CanvasGroup;
					group.alpha = 0f;
					group.interactable = false;
					group.blocksRaycasts = false;
				}
			}

			mExpanded = false;
		}

		private void OnSettingsButtonDidClick()
		{
			Toggle(true);
		}

		private void OnOptionButtonDidClick(int index, Button button)
		{
			// Any option click keeps an open panel alive for another full delay.
			if(automaticDismiss)
			{
				CancelInvoke("AutomaticDismiss");
				Invoke("AutomaticDismiss", delayBeforeAutomaticDismiss);
			}

			if(mOnButtonDidClick == null)
				return;

			mOnButtonDidClick(index, button);
		}

		private void AutomaticDismiss()
		{
			Dismiss(true);
		}

		#endregion
	}
}
