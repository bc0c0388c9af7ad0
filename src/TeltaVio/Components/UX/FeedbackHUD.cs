/*
 * Keeps one persistent overlay that shows a reusable loader banner and a queue of notification
 * banners, one at a time, under rootTransform. The loader is created on the first push and reused.
 * A push count lets nested PushLoader/PopLoader pairs keep it visible until the last pop, and
 * finishing its hide resets the count and deactivates it. Each notification is instantiated,
 * queued inactive, and shown only when none is displaying. When it finishes hiding it is
 * unsubscribed and destroyed, and the next queued one is shown. Banner callbacks are relayed to
 * the HUD's own events, and the loader ones drop the banner argument.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TeltaVio.Components.UX
{
    /// <summary>
    /// Container for globaly displaying messages (loading, notification)
    /// Only one instance per application should exists
    /// </summary>
    public class FeedbackHUD : MonoBehaviour
    {
        /// <summary>
        /// Set by the first instance whose Awake runs. Later copies destroy their GameObject, but
        /// they still create their own queue in the rest of Awake.
        /// </summary>
        public static FeedbackHUD Instance;

        public LoaderBanner loaderPrefab;
        public NotificationBanner notificationPrefab;

        /// <summary>
        /// Parent of every instantiated banner. It must be assigned before the first push.
        /// </summary>
        public RectTransform rootTransform;

        #region Events

        //---------------------------------------------------------------------
        // Events
        //-----

        public delegate void VoidEvent();
        /// <summary>
        /// Notification events pass along the banner that raised the underlying callback.
        /// </summary>
        public delegate void NotificationEvent(NotificationBanner notification);


        // Loader Events
        public event VoidEvent OnLoaderWillShow;            // Called when the loader will be shown
        public event VoidEvent OnLoaderDidShow;             // Called when the loader is visible on screen
        public event VoidEvent OnLoaderWillHide;            // Called when the loader will be hidden
        public event VoidEvent OnLoaderDidHide;             // Called when the loader is no more visible on screen
        public event VoidEvent OnLoaderDidClick;            // Called when the loader is hided by the user

        // Notification Events
        public event NotificationEvent OnNotificationWillShow;      // Called when the notification will be shown
        public event NotificationEvent OnNotificationDidShow;       // Called when the notification is visible on screen
        public event NotificationEvent OnNotificationWillHide;      // Called when the notification will be hidden
        public event NotificationEvent OnNotificationDidHide;       // Called when the notification is no more visible on screen
        public event NotificationEvent OnNotificationDidClick;      // Called when the notification is hided by the user

        #endregion

        // Delcarations
        //---------------------------------------------------------------------

        private int mLoaderPushCount = 0;
        /// <summary>
        /// Created on the first PushLoader and kept from then on. When hidden it is deactivated,
        /// not destroyed.
        /// </summary>
        private LoaderBanner mLoader;
        /// <summary>
        /// Non-null from the moment a notification is shown until its hide completes. While set,
        /// the queue does not advance.
        /// </summary>
        private NotificationBanner mDisplayingNotification;
        /// <summary>
        /// Notifications that are instantiated but not yet shown, in push order.
        /// </summary>
        private Queue<NotificationBanner> mNotificationQueue;


        // Monobehaviour Methods
        //---------------------------------------------------------------------

        private void Awake()
        {
            // Static rules
            if (Instance == null)
            {
                Instance = this;
                // Keeps the HUD, its loader and any queued banners across scene loads.
                DontDestroyOnLoad(gameObject);
            }
            else if (Instance != this)
            {
                // Removes duplicates so only the registered Instance handles banners.
                Destroy(gameObject);
            }

            // Initialize notification queue
            mNotificationQueue = new Queue<NotificationBanner>();
        }

        // Loader Management
        //---------------------------------------------------------------------

        public void PushLoader(string message, Color tintColor, bool animated = true)
        {
            // Subscriptions are added only when the loader is created, so repeated pushes never
            // attach handlers twice.
            if (mLoader == null)
            {
                mLoader = Instantiate(loaderPrefab, rootTransform);
                mLoader.OnBannerWillShow += OnLoaderBannerWillShow;
                mLoader.OnBannerDidShow += OnLoaderBannerDidShow;
                mLoader.OnBannerWillHide += OnLoaderBannerWillHide;
                mLoader.OnBannerDidHide += OnLoaderBannerDidHide;
                mLoader.OnBannerDidClick += OnLoaderBannerDidClick;
            }

            // Each push overwrites the single loader's message and tint, so the latest call's text
            // is shown. The loader is never skippable and gets the default waiting time of 0.
            mLoader.Setup(message, null, tintColor, animated, false);
            mLoader.gameObject.SetActive(true);
            mLoader.Show();
            // For example, two pushes bring the count to 2. The first PopLoader leaves 1 and the
            // loader stays, and the second reaches 0 and hides it.
            mLoaderPushCount++;
        }

        public void PopLoader()
        {
            // An extra pop takes the count below zero and still hides. The count only goes back to
            // zero once the hide completes.
            mLoaderPushCount--;
            if (mLoaderPushCount <= 0)
            {
                DismissLoader();
            }
        }

        /// <summary>
        /// Hides whatever the push count is. The count is cleared later, in OnLoaderBannerDidHide.
        /// </summary>
        public void DismissLoader()
        {
            if (mLoader == null)
            {
                return;
            }

            mLoader.Hide();
        }

        // Notification Management
        //---------------------------------------------------------------------

        public void PushNotification(string message, Sprite icon, Color tintColor, bool skippable = true, float waitingTime = 2)
        {
            // Created inactive so it stays hidden while it waits in the queue.
            NotificationBanner notif = Instantiate(notificationPrefab, rootTransform);
            notif.Setup(message, icon, tintColor, skippable, waitingTime);
            notif.gameObject.SetActive(false);

            mNotificationQueue.Enqueue(notif);
            // Shows it at once only if no other notification is displaying.
            DisplayNextAvailableNotification();
        }

        /// <summary>
        /// Once the banner reports its hide as done, OnNotificationBannerDidHide destroys it and
        /// shows the next one.
        /// </summary>
        public void DismissCurrentNotification()
        {
            if (mDisplayingNotification == null)
            {
                return;
            }

            mDisplayingNotification.Hide();
        }

        private void DisplayNextAvailableNotification()
        {
            // Only one notification is on screen at a time. The rest wait until the current one's
            // hide completes.
            if (mDisplayingNotification != null)
            {
                return;
            }

            if (mNotificationQueue.Count <= 0)
            {
                return;
            }

            NotificationBanner notification = mNotificationQueue.Dequeue();

            notification.gameObject.SetActive(true);
            // Handlers are attached only when dequeued, so queued banners raise nothing through
            // the HUD.
            notification.OnBannerWillShow += OnNotificationBannerWillShow;
            notification.OnBannerDidShow += OnNotificationBannerDidShow;
            notification.OnBannerWillHide += OnNotificationBannerWillHide;
            notification.OnBannerDidHide += OnNotificationBannerDidHide;
            notification.OnBannerDidClick += OnNotificationBannerDidClick;

            mDisplayingNotification = notification;
            notification.Show();

            // The haptic warning plays for each notification shown, but only when the player's
            // vibration setting is on.
            if (Player.Instance.VibrateOn)
            {
                TapticPlugin.TapticManager.Notification(TapticPlugin.NotificationFeedback.Warning);
            }
        }

        /// <summary>
        /// Clears mDisplayingNotification so that the following DisplayNextAvailableNotification
        /// call can advance the queue.
        /// </summary>
        private void CleanNotification(NotificationBanner notif)
        {
            notif.OnBannerWillShow -= OnNotificationBannerWillShow;
            notif.OnBannerDidShow -= OnNotificationBannerDidShow;
            notif.OnBannerWillHide -= OnNotificationBannerWillHide;
            notif.OnBannerDidHide -= OnNotificationBannerDidHide;
            notif.OnBannerDidClick -= OnNotificationBannerDidClick;

            mDisplayingNotification = null;
            Destroy(notif.gameObject);
        }

        // Delegate Methods
        //---------------------------------------------------------------------

        private void OnLoaderBannerWillShow(NotificationBanner loader)
        {
            if (OnLoaderWillShow != null)
            {
                OnLoaderWillShow();
            }
        }

        private void OnLoaderBannerDidShow(NotificationBanner loader)
        {
            if (OnLoaderDidShow != null)
            {
                OnLoaderDidShow();
            }
        }

        private void OnLoaderBannerWillHide(NotificationBanner loader)
        {
            if (OnLoaderWillHide != null)
            {
                OnLoaderWillHide();
            }
        }

        private void OnLoaderBannerDidHide(NotificationBanner loader)
        {
            // Forces the count to zero, so a hide from DismissLoader or a click leaves no stale
            // pushes. The next PushLoader then starts counting from 1.
            mLoaderPushCount = 0; // Ensure reset
            mLoader.gameObject.SetActive(false);

            if (OnLoaderDidHide != null)
            {
                OnLoaderDidHide();
            }
        }

        private void OnLoaderBannerDidClick(NotificationBanner loader)
        {
            if (OnLoaderDidClick != null)
            {
                OnLoaderDidClick();
            }
        }


        private void OnNotificationBannerWillShow(NotificationBanner notif)
        {
            if (OnNotificationWillShow != null)
            {
                OnNotificationWillShow(notif);
            }
        }

        private void OnNotificationBannerDidShow(NotificationBanner notif)
        {
            if (OnNotificationDidShow != null)
            {
                OnNotificationDidShow(notif);
            }
        }

        private void OnNotificationBannerWillHide(NotificationBanner notif)
        {
            if (OnNotificationWillHide != null)
            {
                OnNotificationWillHide(notif);
            }
        }

        private void OnNotificationBannerDidHide(NotificationBanner notif)
        {
            // Cleanup runs first, so OnNotificationDidHide subscribers receive a banner whose
            // GameObject is already marked for destruction. Unity destroys it after the current
            // update.
            CleanNotification(notif);

            if (OnNotificationDidHide != null)
            {
                OnNotificationDidHide(notif);
            }

            // Chains the queue: each completed hide brings in the next waiting notification, if
            // there is one.
            DisplayNextAvailableNotification();
        }

        private void OnNotificationBannerDidClick(NotificationBanner notif)
        {
            if (OnNotificationDidClick != null)
            {
                OnNotificationDidClick(notif);
            }
        }

    }
}
