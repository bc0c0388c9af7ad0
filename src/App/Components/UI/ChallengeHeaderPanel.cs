/*
 * Forwards challenge-header work to its score bar. Setup tints the bar with the fixed player and
 * opponent colors, and RefreshScores passes the scores and the completion callback straight
 * through.
 */
#region Using Directives

using System;
using App.Appendix;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace App.Components.UI
{
    public class ChallengeHeaderPanel : MonoBehaviour
    {
        #region Protected Fields

        public ChallengeScoreBar scoreBar;

        #endregion

        #region Public Methods

        /// <summary>
        /// Both arguments are ignored; only the color tint is applied, so calling with no arguments
        /// gives the same result.
        /// </summary>
        public void Setup(object player = null, object opponent = null)
        {
            scoreBar.SetTintColors(ColorProvider.GameChallengePlayerColor, ColorProvider.GameChallengeOpponentColor);
        }

        public void RefreshScores(int playerScore, int opponentScore, Action onComplete = null)
        {
            scoreBar.RefreshScores(playerScore, opponentScore, onComplete);
        }

        #endregion
    }
}
