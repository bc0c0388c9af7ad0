using System;
using App.Models;
using BriteTix;
using UnityEngine;

/// <summary>
/// The player's data and settings, kept in player prefs. Progress keys (best score, XP, endless
/// games, tutorial) are also kept in the cloud key-value store.
/// </summary>
public class Player : Singleton<Player>
{
    // -------------------------------------------------------------
    // MARK: - Attributes

    private const string kPrefsTutoSeenKey = "player.tuto.seen";
    private const string kPrefsNoAdsKey = "player.noads";
    private const string kPrefsChristmasGiftKey = "player.christmas.gift";
    private const string kPrefsBestScoreKey = "player.highscore";
    private const string kPrefsEndlessGamesCountKey = "player.endless.games.count";
    private const string kPrefsXPCountKey = "player.xp";
    private const string kPrefsLastInterstitialTimestampKey = "player.interstitial.timestamp";
    private const string kPrefsVibrateKey = "settings.vibrate";
    private const string kPrefsReplayKitKey = "settings.replaykit";

    /// <summary>
    /// Totals over every game played, for the achievements counted across games.
    /// </summary>
    private const string kPrefsTotalMetricKeyFormat = "player.totals.{0}";
    private const string kPrefsTotalChancesKey = "player.totals.chances";

    private static readonly string[] kCloudIntKeys = { kPrefsBestScoreKey, kPrefsXPCountKey, kPrefsEndlessGamesCountKey };
    private static readonly string[] kCloudBoolKeys = { kPrefsTutoSeenKey };

    public delegate void NoArgEvent();
    public delegate void IntEvent(int value);
    public delegate void BoolEvent(bool value);

    public static event NoArgEvent OnNoAdsActivated;
    public static event IntEvent OnXPDidChange;
    public static event BoolEvent OnVibrateSettingDidChange;
    public static event BoolEvent OnReplayKitSettingDidChange;

    private IDataStorage mStorage = new PlayerPrefsStorage();

    protected Player() {}

    // -------------------------------------------------------------
    // MARK: - Properties

    public bool TutoSeen
    {
        get { return mStorage.GetBool(kPrefsTutoSeenKey, false); }
        set { SetBool(kPrefsTutoSeenKey, value); }
    }

    public bool NoAdsEnabled
    {
        get { return mStorage.GetBool(kPrefsNoAdsKey, false); }
    }

    /// <summary>
    /// On until the player turns it off.
    /// </summary>
    public bool VibrateOn
    {
        get { return mStorage.GetBool(kPrefsVibrateKey, true); }
    }

    /// <summary>
    /// Off until the player turns it on.
    /// </summary>
    public bool ReplayKitOn
    {
        get { return mStorage.GetBool(kPrefsReplayKitKey, false); }
    }

    public bool AlreadyHaveChristmasGift
    {
        get { return mStorage.GetBool(kPrefsChristmasGiftKey, false); }
        set { SetBool(kPrefsChristmasGiftKey, value); }
    }

    public int EndlessGamesCount
    {
        get { return mStorage.GetInt(kPrefsEndlessGamesCountKey, 0); }
    }

    /// <summary>
    /// Unix time in seconds of the last interstitial shown; 0 before the first.
    /// </summary>
    public double LastInterstitialTimestamp
    {
        get { return mStorage.GetDouble(kPrefsLastInterstitialTimestampKey, 0d); }
        set
        {
            mStorage.SetDouble(kPrefsLastInterstitialTimestampKey, value);
            mStorage.Save();
        }
    }

    /// <summary>
    /// All the XP ever won; ball skins unlock when it reaches their threshold.
    /// </summary>
    public int XPCount
    {
        get { return mStorage.GetInt(kPrefsXPCountKey, 0); }
    }

    // -------------------------------------------------------------
    // MARK: - Engine Lifecycle

    private void Awake()
    {
        // Registered before the first cloud sync (Startup), so the values it brings are merged.
        CloudKVStorage.OnIntKeyUpdated += OnCloudIntKeyUpdated;
        CloudKVStorage.OnBoolKeyUpdated += OnCloudBoolKeyUpdated;
        CloudKVStorage.Startup();
    }

    // -------------------------------------------------------------
    // MARK: - Methods

    public void Warmup()
    {
        // Reading Instance is what loads the player.
    }

    /// <summary>
    /// Each progress key keeps the larger of its local and cloud values (true over false), and the
    /// merged value goes back to the cloud.
    /// </summary>
    public void SynchronizeCloudData()
    {
        foreach (var key in kCloudIntKeys)
        {
            OnCloudIntKeyUpdated(CloudKVStorage.GetInteger(key), key);
            CloudKVStorage.SetInteger(mStorage.GetInt(key, 0), key);
        }

        foreach (var key in kCloudBoolKeys)
        {
            OnCloudBoolKeyUpdated(CloudKVStorage.GetBool(key), key);
            CloudKVStorage.SetBool(mStorage.GetBool(key, false), key);
        }

        CloudKVStorage.Synchronize();
        mStorage.Save();
    }

    public void ActivateNoAds()
    {
        SetBool(kPrefsNoAdsKey, true);

        if (OnNoAdsActivated != null)
            OnNoAdsActivated();
    }

    public void ToggleVibrate()
    {
        bool vibrate = !VibrateOn;
        SetBool(kPrefsVibrateKey, vibrate);

        if (OnVibrateSettingDidChange != null)
            OnVibrateSettingDidChange(vibrate);
    }

    public void ToggleReplayKit()
    {
        bool replayKit = !ReplayKitOn;
        SetBool(kPrefsReplayKitKey, replayKit);

        if (OnReplayKitSettingDidChange != null)
            OnReplayKitSettingDidChange(replayKit);
    }

    /// <summary>
    /// The best score of all the games.
    /// </summary>
    public int GetBestScore()
    {
        return mStorage.GetInt(kPrefsBestScoreKey, 0);
    }

    public void AddXP(int amount)
    {
        int xp = XPCount + amount;
        mStorage.SetInt(kPrefsXPCountKey, xp);
        mStorage.Save();

        if (OnXPDidChange != null)
            OnXPDidChange(xp);
    }

    /// <summary>
    /// A mission pays its reward (GameController sets it only on a first success); other games pay
    /// their score.
    /// </summary>
    public int GetXPFromScore(GameResult result)
    {
        if (result.Mode == GameConfig.GameMode.Mission)
        {
            return result.XPReward;
        }

        return result.Score;
    }

    /// <summary>
    /// Runs before the game over is sent to analytics, which read the best score and the endless
    /// games count it updates. Every game may set the best score and adds to the totals behind the
    /// achievements; only endless games count as games and reach the leaderboard.
    /// </summary>
    public void TrackPlayedGame(GameConfig config, GameResult result)
    {
        var social = SocialManager.Instance;

        if (result.Score > GetBestScore())
        {
            mStorage.SetInt(kPrefsBestScoreKey, result.Score);
        }

        if (config.Mode == GameConfig.GameMode.Endless)
        {
            mStorage.SetInt(kPrefsEndlessGamesCountKey, EndlessGamesCount + 1);

            social.PublishHighscore(result.Score);
            social.UnlockAchievement_Score(result.Score);
            social.UnlockAchievement_Games(EndlessGamesCount);

            // As in the endless coordinator, beating the best needs a best to beat.
            if (result.IsNewHighscore && result.PreviousHighscore != 0)
            {
                social.UnlockAchievement_BeatHighscore();
            }
        }

        social.UnlockAchievement_Shoots(AddToTotal(result, GameResult.Metric.Shoots));
        social.UnlockAchievement_FireShoots(AddToTotal(result, GameResult.Metric.FireShoots));
        social.UnlockAchievement_BuzzerShoots(AddToTotal(result, GameResult.Metric.BuzzerShoots));
        social.UnlockAchievement_Swish(AddToTotal(result, GameResult.Metric.SwishShoots));
        social.UnlockAchievement_Dribbles(AddToTotal(result, GameResult.Metric.Dribbles));

        int chances = mStorage.GetInt(kPrefsTotalChancesKey, 0) + (result.UsedChance ? 1 : 0);
        mStorage.SetInt(kPrefsTotalChancesKey, chances);
        social.UnlockAchievement_SecondChance(chances);

        // The longest fire streak counts within one game.
        social.UnlockAchievement_StraightFireShoots(result.GetMetric(GameResult.Metric.StraightFireShoots));

        mStorage.Save();
    }

    // -------------------------------------------------------------
    // MARK: - Inner Methods

    private void SetBool(string key, bool value)
    {
        mStorage.SetBool(key, value);
        mStorage.Save();
    }

    private int AddToTotal(GameResult result, GameResult.Metric metric)
    {
        var key = string.Format(kPrefsTotalMetricKeyFormat, metric);
        int total = mStorage.GetInt(key, 0) + result.GetMetric(metric);
        mStorage.SetInt(key, total);
        return total;
    }

    private void OnCloudIntKeyUpdated(int value, string key)
    {
        if (Array.IndexOf(kCloudIntKeys, key) < 0 || value <= mStorage.GetInt(key, 0))
        {
            return;
        }

        mStorage.SetInt(key, value);

        if (key == kPrefsXPCountKey && OnXPDidChange != null)
            OnXPDidChange(value);
    }

    private void OnCloudBoolKeyUpdated(bool value, string key)
    {
        if (Array.IndexOf(kCloudBoolKeys, key) < 0 || !value || mStorage.GetBool(key, false))
        {
            return;
        }

        SetBool(key, true);
    }
}
