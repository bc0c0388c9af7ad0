/*
 * Two-sided score bar: the slider image's fill shows the player's share of the combined score over
 * the opponent-colored background. Each refresh updates both labels, then tweens the fill from its
 * current value to the new share over animationDuration, and calls the optional callback when the
 * tween ends.
 */
#region Using Directives

using System;
using UnityEngine;
using UnityEngine.UI;

using TeltaVio.Components.UI;

#endregion

namespace App.Components.UI
{
    public class ChallengeScoreBar : MonoBehaviour
    {
        #region Protected Fields

        public Image sliderImage;
        public Image backgroundImage;
        public ScorePanel playerScoreLabel;
        public ScorePanel opponentScoreLabel;

        public float animationDuration;

        #endregion

        #region Public Methods

        public void SetTintColors(Color playerColor, Color opponentColor)
        {
            sliderImage.color = playerColor;
            backgroundImage.color = opponentColor;

            playerScoreLabel.SetColor(playerColor);
            opponentScoreLabel.SetColor(opponentColor);
        }

        public void RefreshScores(int playerScore, int opponentScore, Action onComplete = null)
        {
            playerScoreLabel.SetScore(playerScore);
            opponentScoreLabel.SetScore(opponentScore);

            // The bar stays at half until a side has scored; with 0 against 3 it shows 0.
            var toValue = 0.5f;

            var toPlayerScore = (float)playerScore;
            var toOpponentScore = (float)opponentScore;

            if (toPlayerScore + toOpponentScore > 0)
            {
                // Player share of the total: 3 against 1 gives 3 / 4 = 0.75 fill. Clamp01 keeps
                // negative scores inside 0 to 1, so -1 against 3 gives 0.
                toValue = Mathf.Clamp01(toPlayerScore / (toPlayerScore + toOpponentScore));
            }

            // Cancelling tweens on this object first keeps an earlier unfinished refresh from
            // driving fillAmount alongside the new one.
            LeanTween.cancel(gameObject);
            // Starting from the current fillAmount lets a refresh that arrives mid-animation
            // continue from where the bar is.
            LeanTween.value(gameObject, sliderImage.fillAmount, toValue, animationDuration)
                .setOnUpdate((value) =>
                {
                    sliderImage.fillAmount = value;
                })
                .setOnComplete(onComplete);
        }

        #endregion
    }
}
