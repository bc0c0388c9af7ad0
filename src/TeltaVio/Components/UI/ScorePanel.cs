/*
 * Shows an integer score that can count up or down to a new value with a LeanTween value tween, or
 * jump to it at once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace TeltaVio.Components.UI {
    public class ScorePanel : MonoBehaviour {
        public TextMeshProUGUI scoreLabel;
        public float animationDuration;

        int mCurrentScore;

        public void SetColor (Color color) {
            scoreLabel.color = color;
        }

        public void SetScore (int score, bool animated = true, Action onComplete = null) {
            if (animated) {
                // Cancelling tweens on the label object first stops an earlier count from
                // overwriting the text of this one.
                LeanTween.cancel(scoreLabel.gameObject);
                LeanTween.value(
                    scoreLabel.gameObject, 
                    mCurrentScore,
                    score,
                    animationDuration
                )
                .setOnUpdate((float value) => {
                    // The cast truncates the float, so the label shows whole numbers only, for
                    // example 12.9 shows as 12.
                    scoreLabel.text = ((int)value).ToString();
                })
                .setOnComplete(onComplete);
            } else {
                scoreLabel.text = score.ToString();
            }

            // This is set at once, not when the tween ends, so the next animated call starts from
            // this target even if the count is still running. onComplete is only called on the
            // animated path.
            mCurrentScore = score;
        }
    }
}
