/*
 * Connects the game to Google Play Games through Unity's Social API for sign-in, leaderboards,
 * score posting and achievements. The achievement helpers turn gameplay counts into percent
 * progress for each tier and pass it to TrackAchievementProgression. That method skips any
 * achievement already flagged as unlocked in PlayerPrefs-backed storage. Progress is reported only
 * while the local user is authenticated, and an achievement is flagged locally only after a
 * successful report at 100 percent. The flags are written to disk only when the application
 * pauses.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class SocialManager : Singleton<SocialManager>
{
    private IDataStorage mStorage = new PlayerPrefsStorage();

    public bool ShowHighscoresLeaderboard()
    {
        var leaderboardID = "GPGS_LEADERBOARD_HIGHSCORES";
        return ShowLeaderboard(leaderboardID, TimeScope.AllTime);
    }

    public void PublishHighscore(long score, Action<bool> callback = null)
    {
        var leaderboardID = "GPGS_LEADERBOARD_HIGHSCORES";
        PublishScore(score, leaderboardID, callback);
    }

    /// <summary>
    /// The tiers are independent checks, not else-if, so a score of 250 reports the 50, 100 and 200
    /// tiers at the default 100 percent. Tiers already flagged as unlocked are skipped.
    /// </summary>
    public void UnlockAchievement_Score(int score)
    {
        if (score >= 50)
        {
            TrackAchievementProgression(
                "GPGS_ACHIEVEMENT_SCORE_TIER1",
                GameCenterIds.achievement_score__50_points);
        }

        if (score >= 100)
        {
            TrackAchievementProgression(
                "GPGS_ACHIEVEMENT_SCORE_TIER2",
                GameCenterIds.achievement_score__100_points);
        }

        if (score >= 200)
        {
            TrackAchievementProgression(
                "GPGS_ACHIEVEMENT_SCORE_TIER3",
                GameCenterIds.achievement_score__200_points);
        }

        if (score >= 300)
        {
            TrackAchievementProgression(
                "GPGS_ACHIEVEMENT_SCORE_TIER4",
                GameCenterIds.achievement_score__300_points);
        }

        if (score >= 400)
        {
            TrackAchievementProgression(
                "GPGS_ACHIEVEMENT_SCORE_TIER5",
                GameCenterIds.achievement_score__400_points);
        }
    }

    public void UnlockAchievement_FireShoots(int shoots)
    {
        // A count of zero or less returns before any report, so zero progress is never sent.
        if (shoots <= 0)
        {
            return;
        }

        // Progress is the count as a percentage of each tier's target, clamped to 0–100. For
        // example, 15 fire shots give 100 for the 10 tier, 60 for 25, 30 for 50, 15 for 100 and 6
        // for 250.
        var progress1 = Mathf.Clamp(shoots / 10f * 100f, 0f, 100f);
        TrackAchievementProgression(
            "GPGS_ACHIEVEMENT_FIRE_SHOOTS_TIER1",
            GameCenterIds.achievement_10_fire_shoots,
            progress1);

        var progress2 = Mathf.Clamp(shoots / 25f * 100f, 0f, 100f);
        TrackAchievementProgression(
            "GPGS_ACHIEVEMENT_FIRE_SHOOTS_TIER2",
            GameCenterIds.achievement_25_fire_shoots,
            progress2);

        var progress3 = Mathf.Clamp(shoots / 50f * 100f, 0f, 100f);
        TrackAchievementProgression(
            "GPGS_ACHIEVEMENT_FIRE_SHOOTS_TIER3",
            GameCenterIds.achievement_50_fire_shoots,
            progress3);

        var progress4 = Mathf.Clamp(shoots / 100f * 100f, 0f, 100f);
        TrackAchievementProgression(
            "GPGS_ACHIEVEMENT_FIRE_SHOOTS_TIER4",
            GameCenterIds.achievement_100_fire_shoots,
            progress4);

        var progress5 = Mathf.Clamp(shoots / 250f * 100f, 0f, 100f);
        TrackAchievementProgression(
            "GPGS_ACHIEVEMENT_FIRE_SHOOTS_TIER5",
            GameCenterIds.achievement_250_fire_shoots,
            progress5);
    }

    public void UnlockAchievement_StraightFireShoots(int shoots)
    {
        // Reported outright at 10 or more in a row; lower counts send nothing rather than partial
        // progress.
        if (shoots >= 10)
        {
            TrackAchievementProgression(
                "GPGS_ACHIEVEMENT_STRAIGHT_FIRE_SHOOTS_TIER1",
                GameCenterIds.achievement_10_fire_shoots_in_a_row);
        }
    }

    /// <summary>
    /// Has no condition of its own; the caller decides when the best score was beaten.
    /// </summary>
    public void UnlockAchievement_BeatHighscore()
    {
        TrackAchievementProgression(
            "GPGS_ACHIEVEMENT_BEAT_HIGHSCORE",
            GameCenterIds.achievement_beat_it);
    }

    public void UnlockAchievement_BuzzerShoots(int shoots)
    {
        if (shoots <= 0)
        {
            return;
        }

        // A target of 15 buzzer shots, so 6 shots report 40 percent.
        var progress1 = Mathf.Clamp(shoots / 15f * 100f, 0f, 100f);
        TrackAchievementProgression(
            "GPGS_ACHIEVEMENT_BUZZER_SHOOTS_TIER1",
            GameCenterIds.achievement_15_buzzer_shoots,
            progress1);
    }

    public void UnlockAchievement_Swish(int shoots)
    {
        if (shoots <= 0)
        {
            return;
        }

        // A target of 20 swishes, so 5 report 25 percent.
        var progress1 = Mathf.Clamp(shoots / 20f * 100f, 0f, 100f);
        TrackAchievementProgression(
            "GPGS_ACHIEVEMENT_SWISH_TIER1",
            GameCenterIds.achievement_20_swish,
            progress1);
    }

    public void UnlockAchievement_SecondChance(int chances)
    {
        if (chances <= 0)
        {
            return;
        }

        // With a target of 1, any positive count completes the first tier; 3 chances give 100, 60
        // and 30.
        var progress1 = Mathf.Clamp(chances / 1f * 100f, 0f, 100f);
        TrackAchievementProgression(
            "GPGS_ACHIEVEMENT_CHANCES_TIER1",
            GameCenterIds.achievement_1_second_chance,
            progress1);

        var progress2 = Mathf.Clamp(chances / 5f * 100f, 0f, 100f);
        TrackAchievementProgression(
            "GPGS_ACHIEVEMENT_CHANCES_TIER2",
            GameCenterIds.achievement_5_second_chances,
            progress2);

        var progress3 = Mathf.Clamp(chances / 10f * 100f, 0f, 100f);
        TrackAchievementProgression(
            "GPGS_ACHIEVEMENT_CHANCES_TIER3",
            GameCenterIds.achievement_10_second_chances,
            progress3);
    }

    public void UnlockAchievement_Dribbles(int dribbles)
    {
        if (dribbles <= 0)
        {
            return;
        }

        // 1500 dribbles give 100, 75 and 50 percent across the three tiers.
        var progress1 = Mathf.Clamp(dribbles / 1000f * 100f, 0f, 100f);
        TrackAchievementProgression(
            "GPGS_ACHIEVEMENT_DRIBBLES_TIER1",
            GameCenterIds.achievement_1000_dribbles,
            progress1);

        var progress2 = Mathf.Clamp(dribbles / 2000f * 100f, 0f, 100f);
        TrackAchievementProgression(
            "GPGS_ACHIEVEMENT_DRIBBLES_TIER2",
            GameCenterIds.achievement_2000_dribbles,
            progress2);

        var progress3 = Mathf.Clamp(dribbles / 3000f * 100f, 0f, 100f);
        TrackAchievementProgression(
            "GPGS_ACHIEVEMENT_DRIBBLES_TIER3",
            GameCenterIds.achievement_3000_dribbles,
            progress3);
    }

    public void UnlockAchievement_Shoots(int shoots)
    {
        if (shoots <= 0)
        {
            return;
        }

        // 750 shots give 100, 75 and 37.5 percent across the three tiers.
        var progress1 = Mathf.Clamp(shoots / 500f * 100f, 0f, 100f);
        TrackAchievementProgression(
            "GPGS_ACHIEVEMENT_SHOOTS_TIER1",
            GameCenterIds.achievement_500_shoots,
            progress1);

        var progress2 = Mathf.Clamp(shoots / 1000f * 100f, 0f, 100f);
        TrackAchievementProgression(
            "GPGS_ACHIEVEMENT_SHOOTS_TIER2",
            GameCenterIds.achievement_1000_shoots,
            progress2);

        var progress3 = Mathf.Clamp(shoots / 2000f * 100f, 0f, 100f);
        TrackAchievementProgression(
            "GPGS_ACHIEVEMENT_SHOOTS_TIER3",
            GameCenterIds.achievement_2000_shoots,
            progress3);
    }

    public void UnlockAchievement_Games(int games)
    {
        if (games <= 0)
        {
            return;
        }

        // 45 games give 100, 100, 75 and 45 percent across the four tiers.
        var progress1 = Mathf.Clamp(games / 10f * 100f, 0f, 100f);
        TrackAchievementProgression(
            "GPGS_ACHIEVEMENT_GAMES_TIER1",
            GameCenterIds.achievement_10_games,
            progress1);

        var progress2 = Mathf.Clamp(games / 30f * 100f, 0f, 100f);
        TrackAchievementProgression(
            "GPGS_ACHIEVEMENT_GAMES_TIER2",
            GameCenterIds.achievement_30_games,
            progress2);

        var progress3 = Mathf.Clamp(games / 60f * 100f, 0f, 100f);
        TrackAchievementProgression(
            "GPGS_ACHIEVEMENT_GAMES_TIER3",
            GameCenterIds.achievement_60_games,
            progress3);

        var progress4 = Mathf.Clamp(games / 100f * 100f, 0f, 100f);
        TrackAchievementProgression(
            "GPGS_ACHIEVEMENT_GAMES_TIER4",
            GameCenterIds.achievement_100_games,
            progress4);

    }

    /// <summary>
    /// The achievement is checked and reported by its androidAchievementID. Once the local flag is
    /// set, later calls return without contacting the service. Partial progress leaves the flag
    /// unset, so it is reported again on every call until it reaches 100.
    /// </summary>
    private void TrackAchievementProgression(string androidAchievementID, string iOSAchievementID, double progress = 100, Action<bool> callback = null)
    {
        if (HasUnlockedAchievement(androidAchievementID))
        {
            return;
        }
        UnlockAchievement(androidAchievementID, progress, callback);
    }

    public void Authenticate(Action<bool> callback = null)
    {
        // Already signed in: the callback gets true at once, and the platform is not set up again.
        if (Social.localUser.authenticated)
        {
            if (callback != null)
            {
                callback(true);
            }
            return;
        }

        // Play Games is configured and activated before signing in, so the Social calls below
        // route to it.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        // The callback receives the sign-in result when one is given.
        Social.localUser.Authenticate(success =>
        {
            if (callback != null)
            {
                callback(success);
            }
        });
    }

    public bool ShowLeaderboards()
    {
        // Returns false without opening any UI when not signed in; the same applies to
        // ShowLeaderboard and ShowAchievements.
        if (!Social.localUser.authenticated)
        {
            return false;
        }
        Social.ShowLeaderboardUI();
        return true;
    }

    public bool ShowLeaderboard(string leaderboardID, TimeScope scope = TimeScope.AllTime)
    {
        if (!Social.localUser.authenticated)
        {
            return false;
        }

        // Calls PlayGamesPlatform directly to open one leaderboard by its ID.
        PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardID);
        return true;
    }

    public bool ShowAchievements()
    {
        if (!Social.localUser.authenticated)
        {
            return false;
        }
        Social.ShowAchievementsUI();
        return true;
    }

    public void PublishScore(long score, string leaderboardID, Action<bool> callback = null)
    {
        // When not signed in, the callback gets false and no score is sent.
        if (!Social.localUser.authenticated)
        {
            if (callback != null)
            {
                callback(false);
            }
            return;
        }
        Social.ReportScore(score, leaderboardID, callback);
    }

    public bool HasUnlockedAchievement(string achievementID)
    {
        var key = GetAchievementStorageKey(achievementID);
        // Reads the flag stored under "social.achievements." plus the ID.
        return mStorage.GetBool(key);
    }

    public void UnlockAchievement(string achievementID, double progress = 100, Action<bool> callback = null)
    {
        if (!Social.localUser.authenticated)
        {
            if (callback != null)
            {
                callback(false);
            }
            return;
        }

        // Only a successful report at 100 percent flags the achievement locally.
        Social.ReportProgress(achievementID, progress, (success) =>
        {
            if (success && progress >= 100.0)
            {
                TrackUnlockedAchievement(achievementID);
            }

            if (callback != null)
            {
                callback(success);
            }
        });
    }

    private string GetAchievementStorageKey(string achievementID)
    {
        // An ID of "GPGS_ACHIEVEMENT_GAMES_TIER1" gives the key
        // "social.achievements.GPGS_ACHIEVEMENT_GAMES_TIER1".
        return "social.achievements." + achievementID;
    }

    private void TrackUnlockedAchievement(string achievementID)
    {
        var key = GetAchievementStorageKey(achievementID);
        // Sets the flag without saving; OnApplicationPause writes it out.
        mStorage.SetBool(key, true);
    }

    void OnApplicationPause()
    {
        // Persists the unlocked-achievement flags set since the last save.
        mStorage.Save();
    }
}
