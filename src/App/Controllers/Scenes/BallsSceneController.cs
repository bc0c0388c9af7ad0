/*
 * Shows the ball skin collection in a scroll view and lets the player select an unlocked skin or
 * start a purchase for a locked one. The index reported by the scroll view is stored in
 * mCurrentIndex and later used to look up an identifier in BallsManager's skin list. The view is
 * rebuilt from that list on start, after a selection, and whenever a ball is unlocked or the
 * player's XP changes. Escape loads Home, as the back button does.
 */
using App.Appendix;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace App.Controllers.Scenes
{
    /// <summary>
    /// Controls behaviour of the Balls scene
    /// </summary>
    public class BallsSceneController : MonoBehaviour
    {
        // Inspector
        public Button backButton;        
        public BallScrollview ballScrollView;

        // Members
        int mCurrentIndex = 0;

        // Lifecycle
        void Start()
        {
            GameAnalytics.TrackScreen("Balls");
            RefreshCollection();
            SetupAppleTVNavigation();
        }

        void Update()
        {
            HandleBackTouchAndroid();
            HandleAppleTVButtons();
        }

        void OnEnable()
        {
            // These are static events, so the handlers are removed in OnDisable to keep a closed
            // scene from being refreshed.
            BallsManager.OnBallUnlocked += OnBallUnlocked;
            Player.OnXPDidChange += OnPlayerXPDidChange;
        }

        void OnDisable()
        {
            BallsManager.OnBallUnlocked -= OnBallUnlocked;
            Player.OnXPDidChange -= OnPlayerXPDidChange;
        }

        // User actions
        public void OnBackButtonDidClick()
        {
            SceneManager.LoadScene("Home");
        }
        public void OnItemSelected(int index)
        {
            mCurrentIndex = index;
        }

        public void OnSelectButtonDidClick()
        {
            Singleton<SoundManager>.Instance.Play("click", 1f);
            // ElementAt throws if mCurrentIndex is outside the list, so the index must come from
            // the same list the scroll view was filled with.
            string identifier = Singleton<BallsManager>.Instance.ballSkinList.list.ElementAt(mCurrentIndex).identifier;
            Singleton<BallsManager>.Instance.SelectBall(identifier);
            // The view is rebuilt so the newly selected skin is shown as selected.
            RefreshCollection();
        }

        public void OnBuyButtonDidClick()
        {
            Singleton<SoundManager>.Instance.Play("click", 1f);
            string identifier = Singleton<BallsManager>.Instance.ballSkinList.list.ElementAt(mCurrentIndex).identifier;
            bool didPurchase = Singleton<StoreManager>.Instance.Purchase(identifier);
            // A true result only means the purchase started, so a pending loader is shown; the
            // unlock later arrives through OnBallUnlocked, which refreshes the view.
            if (didPurchase)
            {
                AppHelpers.DisplayLoader(Localizer.String("feedback.purchase.pending"));
            }
            else
            {
                AppHelpers.NotifyError(Localizer.String("feedback.purchase.unavailable"));
            }
        }

        public void OnBallImageDidClick()
        {
            string identifier = Singleton<BallsManager>.Instance.ballSkinList.list.ElementAt(mCurrentIndex).identifier;
            // One tap on the ball image does what fits its state: it selects an unlocked skin and
            // starts a purchase for a locked one.
            if (Singleton<BallsManager>.Instance.BallIsUnlocked(identifier))
            {
                OnSelectButtonDidClick();
            }
            else
            {
                OnBuyButtonDidClick();
            }
        }

        void OnBallUnlocked(string identifier)
        {
            RefreshCollection();
        }

        void OnPlayerXPDidChange(int xp)            
        {
            RefreshCollection();
        }

        // Utils
        void RefreshCollection()
        {
            ballScrollView.UpdateData(Singleton<BallsManager>.Instance.ballSkinList.list);
        }

        void HandleBackTouchAndroid()
        {
            if (!Input.GetKeyDown(KeyCode.Escape))
                return;

            OnBackButtonDidClick();
        }

        void SetupAppleTVNavigation()
        {                                         
                
        }

        void HandleAppleTVButtons()
        {            
                            
        }
    }
}
