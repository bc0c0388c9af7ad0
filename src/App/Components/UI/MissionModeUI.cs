/*
 * Mission-mode game UI. Setup pulls the Mission from the config metadata, keeps its goal type,
 * prepares the header and sets the counter caption. Refresh then picks the GameResult value that
 * matches that goal and shows it in the counter, and RefreshCountdown forwards the time to the
 * header. Refresh is only goal-specific after Setup has run with a mission config; otherwise it
 * switches on the enum's default value.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

using TeltaVio.Components.UI;
using TeltaVio.Utilities;
using App.Appendix;
using App.Models;

namespace App.Components.UI
{
    public class MissionModeUI : MonoBehaviour, GameModeUI
    {
        public ScorePanel countLabel;
        public MissionHeaderPanel header;

        public TextMeshProUGUI countDescriptionLabel;

        /// <summary>
        /// Set in Setup and read by every Refresh.
        /// </summary>
        private Goal.Type mMissionGoalType;

        #region Public Methods

        public void Setup(GameConfig config)
        {
            // Check mode
            if (config.Mode != GameConfig.GameMode.Mission)
            {
                // Other modes return here and leave the counter, the caption and the header as
                // they were.
                return;
            }

            // Setup mission
            if (config.Metadata.ContainsKey(GameConfig.MetadataKey.Mission))
            {
                var mission = config.Metadata[GameConfig.MetadataKey.Mission] as Mission;
                mMissionGoalType = mission.goal.type;

                header.Setup(mission);

                SetupCountLabels(mission);
            }
        }

        #endregion

        #region GameModeUI Template

        public void Refresh(GameResult result, bool animated)
        {
            // Stays 0 for HitGoldenRing and for any goal type without a case, so the counter then
            // shows 0.
            var count = 0;

            switch (mMissionGoalType)
            {
                case Goal.Type.ScoredShoots:
                    count = result.GetMetric(GameResult.Metric.Shoots, 0);
                    break;

                case Goal.Type.ScoredPoints:
                    // Points goals use the total score rather than a metric.
                    count = result.Score;
                    break;

                case Goal.Type.ScoredFireShootsInARow:
                    // The in-a-row goal reads the StraightFireShoots metric, which is separate
                    // from the FireShoots total used by the next case.
                    count = result.GetMetric(GameResult.Metric.StraightFireShoots, 0);
                    break;

                case Goal.Type.ScoredFireShoots:
                    count = result.GetMetric(GameResult.Metric.FireShoots, 0);
                    break;

                case Goal.Type.ScoredBuzzerShoots:
                    count = result.GetMetric(GameResult.Metric.BuzzerShoots, 0);
                    break;

                case Goal.Type.ScoredSwishShoots:
                    count = result.GetMetric(GameResult.Metric.SwishShoots, 0);
                    break;

                case Goal.Type.HitGoldenRing:
                    break;
            }

            countLabel.SetScore(count, animated);
        }

        public void RefreshCountdown(float remainingTime, float totalTime, bool animated = true)
        {
            // Only the time values reach the header; no completion callback is passed to the time
            // bar.
            header.RefreshTime(remainingTime, totalTime);
        }

        #endregion

        #region Private Methods

        void SetupCountLabels(Mission mission)
        {
            // The counter is set to 0 without animation, so it shows 0 at once instead of tweening
            // from an earlier value.
            countLabel.SetScore(0, animated: false);

            // Scored, buzzer and swish shoot goals share the shoots caption key.
            switch (mission.goal.type)
            {
                case Goal.Type.ScoredShoots:
                    countDescriptionLabel.text = Localizer.String("lbl.mission.count.shoots");
                    break;

                case Goal.Type.ScoredPoints:
                    countDescriptionLabel.text = Localizer.String("lbl.mission.count.points");
                    break;

                case Goal.Type.ScoredFireShootsInARow:
                    countDescriptionLabel.text = Localizer.String("lbl.mission.count.fireshoots.inarow");
                    break;

                case Goal.Type.ScoredFireShoots:
                    countDescriptionLabel.text = Localizer.String("lbl.mission.count.fireshoots.inarow");
                    break;

                case Goal.Type.ScoredBuzzerShoots:
                    countDescriptionLabel.text = Localizer.String("lbl.mission.count.shoots");
                    break;

                case Goal.Type.ScoredSwishShoots:
                    countDescriptionLabel.text = Localizer.String("lbl.mission.count.shoots");
                    break;

                // HitGoldenRing sets no caption, so the label keeps its previous text.
                case Goal.Type.HitGoldenRing:
                    break;
            }
        }

        #endregion
    }
}
