using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;
using App.Models;
using App.Appendix;
using TMPro;

namespace App.Controllers.Scenes
{
    /// <summary>
    /// Missions list screen; tapping a mission starts the Game scene with that mission's config.
    /// </summary>
    public class MissionsSceneController : MonoBehaviour
    {
        // -------------------------------------------------------------
        // MARK: - Inspector values

        public Button backButton;
        public TextMeshProUGUI titleLabel;
        public Components.UI.MissionCollectionView collectionView;

        // -------------------------------------------------------------
        // MARK: - Controller Lifecycle

        private void Start()
        {
            // Track screen
            GameAnalytics.TrackScreen("Missions");

            // Configure UI
            this.PrepareUI();

            // Request advertising
            this.PrepareAdvertising();

            // AppleTV setup
            this.SetupAppleTVNavigation();
        }

        private void Update()
        {
            // Handle back touch to quit under Android
            this.HandleBackTouchAndroid();

            // Handle AppleTV events depending on selected UI element
            this.HandleAppleTVButtons();
        }

        private void OnEnable()
        {
            // Mission events
            this.collectionView.OnCellDidClick += this.OnCellHasBeenClicked;
        }

        private void OnDisable()
        {
            // Mission events
            this.collectionView.OnCellDidClick -= this.OnCellHasBeenClicked;
        }

        // -------------------------------------------------------------
        // MARK: - Extern Methods (Delegates & Utils)

        public void OnBackButtonDidClick()
        {
            SceneManager.LoadScene("Home", LoadSceneMode.Single);
        }

        /// <summary>
        /// Mission games reuse the HomeToGame transition, so the Game scene receives them the same
        /// way as solo games.
        /// </summary>
        private void OnCellHasBeenClicked(Mission mission, Components.UI.MissionCell cell)
        {
            var config = new GameConfig(mission);
            Bridge<GameConfig>.TransferTo(Transition.HomeToGame, config);
            SceneManager.LoadScene("Game");
        }

        // -------------------------------------------------------------
        // MARK: - Inner Methods (Fragments & Utils)

        private void HandleBackTouchAndroid()
        {
            if (!Input.GetKeyDown(KeyCode.Escape))
            {
                return;
            }

            // On this screen back returns to Home instead of quitting.
            this.OnBackButtonDidClick();
        }

        private void PrepareUI()
        {
            Mission[] missions = MissionLoader.Instance.AvailableMissions;

            this.collectionView.LoadMissions(missions);

            Canvas titleCanvas = this.titleLabel.GetComponentInParent<Canvas>();
            // The top inset is the height above the safe area, in screen pixels while
            // anchoredPosition is in canvas units, so divide by the canvas scale. Example: a 44 px
            // inset at scale 2 gives 22 units.
            float scaleCanvas = (titleCanvas != null) ? titleCanvas.scaleFactor : 1f;
            RectTransform titleLabelRT = this.titleLabel.rectTransform;
            titleLabelRT.anchoredPosition = new Vector2(titleLabelRT.anchoredPosition.x, -((Screen.height - Screen.safeArea.yMax) / scaleCanvas));

            this.collectionView.SetTopPadding((Screen.height - Screen.safeArea.yMax) / scaleCanvas);
        }

        private void PrepareAdvertising()
        {
            AdsManager.Instance.ShowBanner();
        }

        private void SetupAppleTVNavigation()
        {
        }

        private void HandleAppleTVButtons()
        {
        }
    }
}
