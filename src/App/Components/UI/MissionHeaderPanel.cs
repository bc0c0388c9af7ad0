/*
 * Mission header panel. Setup shows the mission's icon and instruction text, resets the time bar,
 * and hides the bar for timeless missions. RefreshTime forwards time updates to the bar. At Start,
 * when Device.OniPhoneX is set, the right panel is top-centred and moved down past the top of the
 * safe area.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using TeltaVio.Utilities;
using App.Appendix;
using App.Models;

namespace App.Components.UI
{
    public class MissionHeaderPanel : MonoBehaviour
    {
        public MissionTimeBar timeBar;
        public MissionIconView iconView;

        public RectTransform rightPanelRect;
        public TextMeshProUGUI instructionsLabel;

        public VerticalLayoutGroup mRightLayoutGroup;

        private void Start()
        {
            // The panel's y becomes the top inset in canvas units negated, plus 10: screen height
            // 2436, safe top 2392 and scale 3 give -(44 / 3) + 10, about -4.7.
            if (Device.OniPhoneX)
            {
                mRightLayoutGroup.childAlignment = TextAnchor.UpperCenter;

                var canvas = GetComponentInParent<Canvas>();
                var scaleFactor = canvas != null ? canvas.scaleFactor : 1.0f;

                // The safe area is in screen pixels from the bottom, so the notch is the height
                // above it, divided by the canvas scale to get canvas units.
                rightPanelRect.anchoredPosition = new Vector2(rightPanelRect.anchoredPosition.x, -((Screen.height - Screen.safeArea.yMax) / scaleFactor) + 10.0f);
            }
        }

        public void Setup(Mission mission)
        {
            var index = Singleton<MissionLoader>.Instance.GetIndex(mission);
            // A mission with no index shows 0.
            iconView.Setup(index ?? 0, mission.tintColor);

            // Reset runs before the time mode is applied, so a reused header starts from a fresh
            // bar.
            timeBar.Reset();

            instructionsLabel.text = mission.LocalizedInstruction;

            // Global and EveryShoot both show the bar; any other type value leaves its active
            // state as it was.
            switch (mission.timeMode.type)
            {
                case TimeMode.Type.Timeless:
                    timeBar.gameObject.SetActive(false);
                    break;

                case TimeMode.Type.Global:
                case TimeMode.Type.EveryShoot:
                    timeBar.gameObject.SetActive(true);
                    break;
            }
        }

        public void RefreshTime(float remainingTime, float totalTime, Action onComplete = null)
        {
            timeBar.Refresh(remainingTime, totalTime, onComplete);
        }
    }
}
