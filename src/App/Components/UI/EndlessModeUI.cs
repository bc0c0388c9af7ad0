/*
 * Endless-mode game UI. Setup fills the time gauge, zeroes the score without animation and sets
 * the displayed flag on both animators. Refresh shows the score and fires the scored trigger only
 * when animated, and RefreshCountdown maps the remaining time to gauge progress.
 */
using UnityEngine;

using TeltaVio.Components.UI;
using TeltaVio.Utilities;
using App.Appendix;
using App.Models;

namespace App.Components.UI
{
    public class EndlessModeUI : MonoBehaviour, GameModeUI
    {
        public TimeGauge timeGauge;
        public ScorePanel scoreLabel;

        public Animator timeGaugeAnimator;
        public Animator scoreLabelAnimator;

        public void Setup(GameConfig config)
        {
            timeGauge.SetProgress(1.0f);
            scoreLabel.SetScore(0, animated: false);

            timeGaugeAnimator.SetBool("displayed", true);
            scoreLabelAnimator.SetBool("displayed", true);
        }

        #region GameModeUI Template

        public void Refresh(GameResult result, bool animated)
        {
            scoreLabel.SetScore(result.Score, animated);
            if (animated)
            {
                scoreLabelAnimator.SetTrigger("scored");
            }
        }

        public void RefreshCountdown(float remainingTime, float totalTime, bool animated = true)
        {
            // Progress is the remaining fraction, so 15 of 60 seconds gives 0.25.
            timeGauge.SetProgress(remainingTime / totalTime);
        }

        #endregion
    }
}
