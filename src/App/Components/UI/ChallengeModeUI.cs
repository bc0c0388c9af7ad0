/*
 * Challenge-mode game UI. Setup reads the Challenge from the config metadata to prepare the
 * header. Refresh pushes the player's latest score to the header. RefreshCountdown shows whole
 * seconds left and switches the countdown color once time reaches the warning threshold.
 */
#region Using Directives

using UnityEngine;

using TeltaVio.Components.UI;
using TeltaVio.Utilities;
using App.Appendix;
using App.Models;
using Dunkz;

#endregion

namespace App.Components.UI
{
    public class ChallengeModeUI : MonoBehaviour, GameModeUI
    {
        #region Protected Fields

        public ScorePanel countdownLabel;
        public ChallengeHeaderPanel header;

        /// <summary>
        /// Last scores sent to the header; Refresh overwrites only the player value, and the
        /// opponent value is passed along as stored.
        /// </summary>
        private int mPlayerCachedScore = 0;
        private int mOpponentCachedScore = 0;

        #endregion

        #region Public Methods

        public void Setup(GameConfig config)
        {
            // Check mode
            if (config.Mode != GameConfig.GameMode.Challenge)
            {
                // Configs for other modes return here and leave the header as it was.
                return;
            }

            // Setup challenge
            if (config.Metadata.ContainsKey(GameConfig.MetadataKey.Challenge))
            {
                var challenge = config.Metadata[GameConfig.MetadataKey.Challenge] as Challenge;

                header.Setup(challenge.Player, challenge.Opponent);
            }
        }

        public void Refresh(GameResult result, bool animated)
        {
            mPlayerCachedScore = result.Score;
            header.RefreshScores(mPlayerCachedScore, mOpponentCachedScore);
        }

        public void RefreshCountdown(float remainingTime, float totalTime, bool animated = true)
        {
            // The cast truncates toward zero, so 4.9 seconds left shows as 4.
            countdownLabel.SetScore((int)remainingTime, animated);

            // Nothing here sets the color back, so once switched it stays until other code changes
            // it.
            if (remainingTime <= Constants.ChallengeCountdownWarningThreshold)
            {
                countdownLabel.SetColor(ColorProvider.TimeWarningColor);
            }
        }

        #endregion
    }
}
