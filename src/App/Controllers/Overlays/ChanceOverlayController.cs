using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using TMPro;
using Facebook.Unity;
using App.Appendix;
using Dunkz;

namespace App.Controllers.Overlays
{
	public class ChanceOverlayController : MonoBehaviour
    {
        public enum Action
        {
            Skip,
            Chance,
            None
        }

        public Button skipButton;
        public Button chanceButton;
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI countdownLabel;

        public bool autoHide;

        // State

        private Animator mAnimator;
        private Coroutine mCountdownCoroutine;

        // Callbacks

        private System.Action mDidShowHandler;
        private System.Action mDidHideHandler;
        private Action<Action> mOnUserActionHandler;

        /*
         * Events
         * */

        private void Awake()
        {
            mAnimator = this.GetComponent<Animator>();
        }

        private void Start()
        {
            GameAnalytics.TrackScreen("Chance");

            this.SetupAppleTVNavigation();

            titleLabel.text = string.Format("{0} <font=\"Blocks SDF\"><size=55>?</size></font>", Localizer.String("video.overlay.title"));
        }

        private void Update()
        {
            this.HandleBackTouchIfNeeded();
            this.HandleAppleTVMenuButton();
        }

        private void OnEnable()
        {
            skipButton.onClick.AddListener(OnSkipButtonDidClick);
            chanceButton.onClick.AddListener(OnChanceButtonDidClick);
        }

        private void OnDisable()
        {
            skipButton.onClick.RemoveListener(OnSkipButtonDidClick);
            chanceButton.onClick.RemoveListener(OnChanceButtonDidClick);
        }

        /*
         * Public API
         * */

        public void Show(System.Action onComplete = null, Action<Action> onUserAction = null)
        {
            mDidShowHandler = onComplete;
            mOnUserActionHandler = onUserAction;

            SoundManager.Instance.Play("overlay_show", 1);
            mAnimator.SetTrigger("Show");
        }

        public void Hide(System.Action onComplete = null)
        {
            mDidHideHandler = onComplete;
            mAnimator.SetTrigger("Hide");

            SoundManager.Instance.Play("overlay_show", 1);
        }

        /*
         * Actions
         * */

        public void OnSkipButtonDidClick()
        {
            HandleAction(Action.Skip);
        }

        public void OnChanceButtonDidClick()
        {
            HandleAction(Action.Chance);
        }

        /*
         * Commands
         * */

        private void AnimationShowDidFinish()
        {
            if (mDidShowHandler != null)
                mDidShowHandler();

            int countdown = RemoteSettings.GetInt(RemoteSettingsKeys.kRewardedVideoSelectionCountdown, Constants.kRewardedVideoDefaultSelectionCountdown);
            StartCountdown(countdown);
        }

        private void AnimationHideDidFinish()
        {
            if (mDidHideHandler != null)
                mDidHideHandler();

            Destroy(this.gameObject);
        }

        private void RefreshCountdownLabel(int count)
        {
            this.countdownLabel.text = count.ToString();
        }

        private void HandleAction(Action action)
        {
            StopCountdown();

            if (autoHide)
            {
                this.Hide(() => {
                    if (mOnUserActionHandler != null)
                        mOnUserActionHandler(action);
                });
            }
            else if (mOnUserActionHandler != null)
            {
                mOnUserActionHandler(action);
            }
        }

        private void HandleBackTouchIfNeeded()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
                this.HandleAction(Action.Skip);
        }

        /*
         * Countdown
         * */

        private void StartCountdown(int countdown)
        {
            this.StopCountdown();

            mCountdownCoroutine = this.StartCoroutine(CountdownHandler(countdown));
        }

        private void StopCountdown()
        {
            if (mCountdownCoroutine != null)
            {
                this.StopCoroutine(mCountdownCoroutine);
                mCountdownCoroutine = null;
            }
        }

        /*
         * Coroutines
         * */

        private IEnumerator CountdownHandler(int countdown)
        {
            var remainingCount = countdown;

            while (remainingCount > 0)
            {
                this.RefreshCountdownLabel(remainingCount);

                yield return new WaitForSecondsRealtime(1f);

                remainingCount -= 1;
            }

            this.RefreshCountdownLabel(remainingCount);

            this.HandleAction(Action.Skip);
        }

        /*
       * Apple TV
       * */

        private void SetupAppleTVNavigation()
        {
#if UNITY_TVOS
            this.chanceButton.navigation = new Navigation() {
                mode = Navigation.Mode.Explicit,
                selectOnDown = this.chanceButton
            };
            this.chanceButton.OnSelect(new UnityEngine.EventSystems.BaseEventData(UnityEngine.EventSystems.EventSystem.current));

            this.skipButton.navigation = Navigation.defaultNavigation;
#endif
        }

        private void HandleAppleTVMenuButton()
        {
#if UNITY_TVOS
            var menuDidPress = Input.GetKeyDown(KeyCode.Menu) || Input.GetKeyDown(KeyCode.Joystick1Button12);

            if (menuDidPress)
                this.HandleAction(Action.Skip);
#endif
        }
    }
}
