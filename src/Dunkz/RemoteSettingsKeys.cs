/*
 * String keys for remote settings entries; several share a name stem with a default in Constants,
 * such as kGameOverWaitingTime and kGameOverDefaultWaitingTime, but that pairing exists only by
 * name and is not enforced here.
 */
using UnityEngine;

namespace Dunkz {
  public static class RemoteSettingsKeys {
    public const string kTimeInSecondBetweenInterstitials = "time.between.interstitials";
    public const string kBestScoreBeforeInterstitials = "highscore.before.interstitials";
    public const string kGameOverWaitingTime = "gameover.waiting.time";
    public const string kRewardedVideoSelectionCountdown = "rewarded.video.selection.countdown";
    public const string kReviewGamesThreshold = "review.games.threshold";
    public const string kReviewHighscoreReachPercentage = "review.highscore.reach.percentage";
    public const string kRewardedVideoXPWin = "rewarded.video.xp.win";
  }
}
