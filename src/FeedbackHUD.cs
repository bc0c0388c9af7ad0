/*
 * Keeps one persistent HUD canvas that shows banner notifications one at a time and relays each
 * banner's show, hide and click callbacks as its own events. PushNotification builds a hidden
 * banner under the canvas and queues it. DisplayNextAvailableNotification moves the head of the
 * queue into the single display slot, subscribes to it and shows it. When that banner reports it
 * has hidden, CleanNotification unsubscribes it, empties the slot and destroys it, and then the
 * next queued banner is shown, so banners appear in push order. The loader handlers follow the
 * same relay pattern around mLoader.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FeedbackHUD : MonoBehaviour {

	/// <summary>
	/// Set by the first FeedbackHUD to wake and reachable from anywhere after that.
	/// </summary>
	public static FeedbackHUD Instance;

	// Scene references
	public LoaderBanner loaderPrefab;
	public NotificationBanner notificationPrefab;

	// events
	public delegate void NoArgEvent();
	public event NoArgEvent OnLoaderWillShow;
	public event NoArgEvent OnLoaderDidShow;
	public event NoArgEvent OnLoaderWillHide;
	public event NoArgEvent OnLoaderDidHide;
	public event NoArgEvent OnLoaderDidClick;
	public delegate void NotificationEvent(NotificationBanner notification);
	public event NotificationEvent OnNotificationWillShow;
	public event NotificationEvent OnNotificationDidShow;
	public event NotificationEvent OnNotificationWillHide;
	public event NotificationEvent OnNotificationDidHide;
	public event NotificationEvent OnNotificationDidClick;

	// INTERNAL
	private Canvas mCanvas;
	/// <summary>
	/// Reset to zero when the loader banner finishes hiding.
	/// </summary>
	private int mLoaderPushCount;
	private LoaderBanner mLoader;
	/// <summary>
	/// The banner currently on screen; null means the slot is free and the queue may advance.
	/// </summary>
	private NotificationBanner mDisplayingNotification;
	/// <summary>
	/// First-in, first-out list of banners that are already instantiated and inactive, waiting for
	/// the display slot.
	/// </summary>
	private Queue<NotificationBanner> mNotificationQueue;

	//////////////////////////////////////////////////////////////
	///// LIFECYLE
	void Awake() {
		// Create singleton
		if (Instance == null) {
			Instance = this;
			// Keeps this HUD and its canvas alive across scene loads; any later copy destroys its
			// own object.
			DontDestroyOnLoad(gameObject);
		} else if (Instance != this) {
			// Destroy self
			Destroy(gameObject);
		}

		// Banners are parented to this canvas, so the object needs a Canvas component.
		mCanvas = GetComponent<Canvas>();
		mNotificationQueue = new Queue<NotificationBanner>();
	}


	//////////////////////////////////////////////////////////////
	///// EXTERNAL API

	public void PushLoader(string message, Color tintColor, bool animated = true) {}


	public void PopLoader() {}


	public void DismissLoader() {
		// Does nothing until a loader banner exists.
		if (mLoader == null) return;
		mLoader.Hide();
	}


	public void PushNotification(string message, Sprite icon, Color tintColor, bool skippable = true, float waitingTime = 2f) {
		NotificationBanner notification = Instantiate(notificationPrefab, mCanvas.transform);
		notification.Setup(message, icon, tintColor, skippable, waitingTime);
		// Queued banners stay inactive, so they remain invisible while they wait. Example: pushing
		// A, B and C while nothing is showing displays A at once and leaves B and then C in the
		// queue.
		notification.gameObject.SetActive(false);
		mNotificationQueue.Enqueue(notification);
		DisplayNextAvailableNotification();
	}


	//////////////////////////////////////////////////////////////
	///// INTERNAL

	void DisplayNextAvailableNotification() {
		// Return if something already display
		if (mDisplayingNotification != null) return;

		// Return if queue is empty
		if (mNotificationQueue.Count <= 0) return;

		// Dequeue topmost notif
		NotificationBanner next = mNotificationQueue.Dequeue();
		next.gameObject.SetActive(true);
		next.OnBannerWillShow += OnNotificationBannerWillShow;
		next.OnBannerDidShow += OnNotificationBannerDidShow;
		next.OnBannerWillHide += OnNotificationBannerWillHide;
		next.OnBannerDidHide += OnNotificationBannerDidHide;
		next.OnBannerDidClick += OnNotificationBannerDidClick;
		// The slot is claimed before Show, so a push made from a show callback is queued instead
		// of drawn on top.
		mDisplayingNotification = next;
		next.Show();
	}


	void CleanNotification(NotificationBanner notif) {
		notif.OnBannerWillShow -= OnNotificationBannerWillShow;
		notif.OnBannerDidShow -= OnNotificationBannerDidShow;
		notif.OnBannerWillHide -= OnNotificationBannerWillHide;
		notif.OnBannerDidHide -= OnNotificationBannerDidHide;
		notif.OnBannerDidClick -= OnNotificationBannerDidClick;
		// Clearing the slot is what lets the queue advance. Unity defers object destruction to the
		// end of the frame, so listeners still receive a usable banner.
		mDisplayingNotification = null;
		Destroy(notif.gameObject);
	}

	//////////////////////////////////////////////////////////////
	///// USER EVENTS

	//----- loader
	void OnLoaderBannerWillShow(NotificationBanner loader) {
		if (OnLoaderWillShow != null) OnLoaderWillShow();
	}

	void OnLoaderBannerDidShow(NotificationBanner loader) {
		if (OnLoaderDidShow != null) OnLoaderDidShow();
	}

	void OnLoaderBannerWillHide(NotificationBanner loader) {
		if (OnLoaderWillHide != null) OnLoaderWillHide();
	}

	void OnLoaderBannerDidHide(NotificationBanner loader) {
		mLoaderPushCount = 0;
		// A hidden loader is deactivated and stays in the scene; it is not destroyed.
		mLoader.gameObject.SetActive (false);
		if (OnLoaderDidHide != null) OnLoaderDidHide();
	}

	void OnLoaderBannerDidClick(NotificationBanner loader) {
		if (OnLoaderDidClick != null) OnLoaderDidClick();
	}

	//----- notification

	void OnNotificationBannerWillShow(NotificationBanner notif) {
		if (OnNotificationWillShow != null) OnNotificationWillShow(notif);
	}

	void OnNotificationBannerDidShow(NotificationBanner notif) {
		if (OnNotificationDidShow != null) OnNotificationDidShow(notif);
	}

	void OnNotificationBannerWillHide(NotificationBanner notif) {
		if (OnNotificationWillHide != null) OnNotificationWillHide(notif);
	}

	void OnNotificationBannerDidHide(NotificationBanner notif) {
		// Cleanup runs first so DidHide listeners already see a free slot, then the next banner is
		// shown.
		CleanNotification(notif);
		if (OnNotificationDidHide != null) OnNotificationDidHide(notif);
		DisplayNextAvailableNotification();
	}

	void OnNotificationBannerDidClick(NotificationBanner notif) {
		if (OnNotificationDidClick != null) OnNotificationDidClick(notif);
	}

}
