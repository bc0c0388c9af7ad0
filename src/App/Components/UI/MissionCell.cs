/*
 * Grid cell for one mission. Setup stores the mission and draws it. Refresh asks the MissionLoader
 * singleton for the mission's index and achieved state and restyles the cell to match. A button
 * click is raised again as OnCellDidClick with the mission and this cell, and the click listener
 * is held only while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

using App.Models;
using App.Appendix;

namespace App.Components.UI
{
    [RequireComponent(typeof(Button))]
    public class MissionCell : MonoBehaviour
    {
        public enum Status
        {
            Normal,
            Achieved
        }

        public delegate void MissionEvent(Mission mission, MissionCell cell);
        public event MissionEvent OnCellDidClick;

        public Image cellBordersImage;
        public Image cellBackgroundImage;

        public TextMeshProUGUI indexLabel;
        public TextMeshProUGUI bannerLabel;

        public Image bannerBackgroundImage;

        private Button mButton;
        private Mission mMission;

        void Awake()
        {
            mButton = GetComponent<Button>();
        }

        void OnEnable()
        {
            mButton.onClick.AddListener(OnButtonDidClick);
        }

        void OnDisable()
        {
            mButton.onClick.RemoveListener(OnButtonDidClick);
        }

        public void Setup(Mission mission)
        {
            // Refresh and the click event read mMission, so Setup must run before either.
            mMission = mission;

            Refresh();
        }

        public void Refresh()
        {
            var index = Singleton<MissionLoader>.Instance.GetIndex(mMission);
            // A missing index (null) is shown as 0.
            indexLabel.text = (index ?? 0).ToString();

            switch (GetStatus(mMission))
            {
                case Status.Normal:
                    indexLabel.color = mMission.tintColor;
                    cellBordersImage.color = mMission.tintColor;
                    cellBackgroundImage.color = mMission.tintColor;
                    bannerBackgroundImage.color = mMission.tintColor;

                    // Unachieved missions show only the tinted border, with the filled background
                    // hidden.
                    cellBordersImage.enabled = true;
                    cellBackgroundImage.enabled = false;

                    // Only coin rewards set the banner text; other reward types leave the text the
                    // banner already had.
                    switch (mMission.reward.type)
                    {
                        case Reward.RewardType.Coins:
                            // The rich-text size tag shrinks the suffix, so a quantity of 50
                            // renders as 50 followed by a smaller XP.
                            bannerLabel.text = string.Format("{0}<size=8>XP", mMission.reward.quantity);
                            break;
                    }
                    break;

                case Status.Achieved:
                    indexLabel.color = ColorProvider.GameCameraNormalColor;
                    cellBordersImage.color = mMission.tintColor;
                    cellBackgroundImage.color = mMission.tintColor;
                    bannerBackgroundImage.color = mMission.tintColor;

                    // Achieved missions swap to the filled background with no border, and the
                    // index takes a fixed color from ColorProvider.
                    cellBordersImage.enabled = false;
                    cellBackgroundImage.enabled = true;

                    bannerLabel.text = Localizer.String("lbl.mission.succeeded");
                    break;
            }
        }

        void OnButtonDidClick()
        {
            // The null check skips raising the event when no listener is attached.
            if (OnCellDidClick != null)
            {
                OnCellDidClick(mMission, this);
            }
        }

        Status GetStatus(Mission mission)
        {
            // Status is queried again on each Refresh rather than stored, so calling Refresh after
            // a mission is achieved updates the cell.
            if (Singleton<MissionLoader>.Instance.HasBeenAchieved(mission))
            {
                return Status.Achieved;
            }

            return Status.Normal;
        }
    }
}
