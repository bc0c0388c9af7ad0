/*
 * Accessor contract for per-player statistics: session counts, days since last play and purchase
 * counts as ints, and average session length, probabilities, percentiles and the 28-day spend
 * estimate as floats.
 */
using UnityEngine;
using GooglePlayGames.BasicApi;

using GooglePlayGames;
using GooglePlayGames.BasicApi.Nearby;

using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

using Providers.Log;
using Providers.Status;

namespace Com.Google.Android.Gms.Games.Stats {
  public interface PlayerStats {

    float getAverageSessionLength();
    float getChurnProbability();
    int getDaysSinceLastPlayed();
    int getNumberOfPurchases();
    int getNumberOfSessions();
    float getSessionPercentile();
    float getSpendPercentile();
    float getSpendProbability();
    float getHighSpenderProbability();
    float getTotalSpendNext28Days();
  }
}
