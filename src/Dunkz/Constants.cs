/*
 * Compile-time tuning values for chances, countdown warnings, the game-over wait, rewarded video,
 * review prompts and XP, plus the app product identifier; const fields are inlined into callers
 * when they compile.
 */
using UnityEngine;

namespace Dunkz {
  public static class Constants {

    public const int ChanceRewardedSeconds = 10;
    public const float ChallengeCountdownWarningThreshold = 5f;
    public const float kGameOverDefaultWaitingTime = 5f;
    public const int kRewardedVideoDefaultSelectionCountdown = 5;
    public const int kReviewGamesDefaultThreshold = 25;
    public const float kReviewHighscoreReachDefaultPercentage = 0.75f;
    public const int kRewardedVideoDefaultXPWin = 75;
    public const string kAppProductID = "io.teltavio.dunkz";

  }
}
