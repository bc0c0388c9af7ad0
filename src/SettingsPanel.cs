/*
 * Drives an animated settings menu with sound and recording toggles and a purchase-restore action.
 * Opening schedules an automatic close after three seconds, and each toggle click restarts that
 * timer at two seconds. The mIsOpen flag guards Open and Close, so animator triggers and the click
 * sound fire only when the state actually changes. Dismiss hides the whole panel and clears
 * pending timers and triggers, and Show displays it again.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SettingsPanel : MonoBehaviour
{
	public Button restoreButton;
	public Button settingsButton;
	public Button replayKitButton;
	public Image soundButtonImage;
	public Image replayKitButtonImage;

	private bool mIsOpen;
	private Animator mAnimator;
	private AudioSource mAudioSource;

	private void Awake()
	{
		mAnimator = GetComponent<Animator>();
		mAudioSource = GetComponent<AudioSource>();

		// These two buttons start hidden, and nothing in this class shows them again.
		restoreButton.gameObject.SetActive(false);
		replayKitButton.gameObject.SetActive(false);
	}

	private void Start()
	{
		RefreshSoundButton();
		RefreshReplayKitButton();
	}

	private void Close()
	{
		if (!mIsOpen) return;

		// A manual close also removes the pending auto-close timer.
		CancelInvoke("Close");

		mAnimator.SetTrigger("close");
		mIsOpen = false;

		mAudioSource.Play();
	}

	private void Open()
	{
		if (mIsOpen) return;

		mAnimator.SetTrigger("open");
		mIsOpen = true;

		mAudioSource.Play();

		Invoke("Close", 3f);
	}

	private void RestartCloseInvoke()
	{
		CancelInvoke("Close");
		Invoke("Close", 2f);
	}

	private void RefreshSoundButton()
	{
		if (Singleton<SoundManager>.Instance.IsMute)
		{
			soundButtonImage.sprite = SpriteLoader.GetSprite(UIRuntimeElement.ButtonSoundOff);
		}
		else
		{
			soundButtonImage.sprite = SpriteLoader.GetSprite(UIRuntimeElement.ButtonSoundOn);
		}
	}

	private void RefreshReplayKitButton()
	{
		if (Singleton<Player>.Instance.ReplayKitOn)
		{
			replayKitButtonImage.sprite = SpriteLoader.GetSprite(UIRuntimeElement.ButtonReplayKitOn);
		}
		else
		{
			replayKitButtonImage.sprite = SpriteLoader.GetSprite(UIRuntimeElement.ButtonReplayKitOff);
		}
	}

	public void OnClickSettings()
	{
		if (mIsOpen) Close();
		else Open();
	}

	public void OnClickSound()
	{
		RestartCloseInvoke();

		Singleton<SoundManager>.Instance.ToggleMute();
		RefreshSoundButton();
	}

	public void OnClickRestore()
	{
		AppHelpers.DisplayPurchaseLoader(Localizer.String("feedback.purchase.restore.pending"), true);
		// The callback pops the loader shown above, then shows a success or failure notice for two
		// seconds.
		Singleton<StoreManager>.Instance.RestoreTransactions(result =>
		{
			FeedbackHUD.Instance.PopLoader();
			if (result) AppHelpers.NotifySuccess(Localizer.String("feedback.purchase.restore.success"), true, 2);
			else AppHelpers.NotifyError(Localizer.String("feedback.purchase.restore.failure"), true, 2);
		});
	}

	public void OnClickRecord()
	{
		RestartCloseInvoke();

		Singleton<Player>.Instance.ReplayKitOn = !Singleton<Player>.Instance.ReplayKitOn;
		RefreshReplayKitButton();
	}

	public void Dismiss()
	{
		mAnimator.SetBool("displayed", false);
		mIsOpen = false;

		CancelInvoke("Close");
		// Clearing both triggers keeps a queued open or close animation from playing after the
		// panel is hidden.
		mAnimator.ResetTrigger("close");
		mAnimator.ResetTrigger("open");
	}

	public void Show()
	{
		mAnimator.SetBool("displayed", true);
	}
}
