using App.Appendix;
using UnityEngine;

/// <summary>
/// The ball skins (Resources "Bundles/Balls"): which are unlocked, which is selected, and the XP
/// progression. XP unlocks any skin whose threshold it reaches; IAP skins can also be bought. The
/// default skin is unlocked and selected from the start; a skin that needs no XP and is not the
/// default one is free: it is given (the Christmas gift) or bought, never earned.
/// </summary>
public class BallsManager : Singleton<BallsManager>
{
    // -------------------------------------------------------------
    // MARK: - Attributes

    private const string kPrefsSelectedBallKey = "balls.selected";
    private const string kPrefsLastUnlockedBallKey = "balls.last.unlocked";
    private const string kPrefsUnlockedBallKeyFormat = "balls.{0}.unlocked";
    /// <summary>
    /// Set when a skin is selected; an unlocked skin never selected is shown as new.
    /// </summary>
    private const string kPrefsUsedBallKeyFormat = "balls.{0}.used";

    public delegate void BallEvent(string identifier);
    public static event BallEvent OnBallUnlocked;

    public BallSkinList ballSkinList;

    private IDataStorage mStorage = new PlayerPrefsStorage();

    protected BallsManager() {}

    // -------------------------------------------------------------
    // MARK: - Engine Lifecycle

    private void Awake()
    {
        ballSkinList = Resources.Load<BallSkinList>("Bundles/Balls");
    }

    // -------------------------------------------------------------
    // MARK: - Selection

    public BallSkin GetSelectedBall()
    {
        var ballSkin = GetBallSkin(mStorage.GetString(kPrefsSelectedBallKey, null));
        return ballSkin != null ? ballSkin : GetDefaultBallSkin();
    }

    public void SelectBall(string identifier)
    {
        mStorage.SetString(kPrefsSelectedBallKey, identifier);
        mStorage.SetBool(string.Format(kPrefsUsedBallKeyFormat, identifier), true);
        mStorage.Save();
    }

    /// <summary>
    /// True while an unlocked skin has never been selected. The default skin is in use from the start.
    /// </summary>
    public bool HaveBallsUnused()
    {
        var defaultBallSkin = GetDefaultBallSkin();
        foreach (var ballSkin in ballSkinList.list)
        {
            if (ballSkin != defaultBallSkin && BallIsUnlocked(ballSkin.identifier) &&
                !mStorage.GetBool(string.Format(kPrefsUsedBallKeyFormat, ballSkin.identifier), false))
            {
                return true;
            }
        }
        return false;
    }

    // -------------------------------------------------------------
    // MARK: - Unlocking

    public bool BallIsUnlocked(string identifier)
    {
        var defaultBallSkin = GetDefaultBallSkin();
        if (defaultBallSkin != null && defaultBallSkin.identifier == identifier)
        {
            return true;
        }
        return mStorage.GetBool(string.Format(kPrefsUnlockedBallKeyFormat, identifier), false);
    }

    /// <summary>
    /// A skin already unlocked stays as it is: no event, no analytics.
    /// </summary>
    public void UnlockBall(string identifier, bool purchased)
    {
        if (BallIsUnlocked(identifier))
        {
            return;
        }

        mStorage.SetBool(string.Format(kPrefsUnlockedBallKeyFormat, identifier), true);
        mStorage.SetString(kPrefsLastUnlockedBallKey, identifier);
        mStorage.Save();

        GameAnalytics.TrackUnlockedBall(identifier, purchased);

        if (OnBallUnlocked != null)
            OnBallUnlocked(identifier);
    }

    /// <summary>
    /// Unlocks every locked skin whose XP threshold the player's XP has reached, and returns the
    /// last one unlocked, or null when none was.
    /// </summary>
    public BallSkin UnlockBallSkinsIfNecessary()
    {
        int xp = Player.Instance.XPCount;
        BallSkin lastUnlocked = null;

        foreach (var ballSkin in ballSkinList.list)
        {
            if (!BallIsUnlocked(ballSkin.identifier) && ballSkin.xpThreshold > 0 && ballSkin.xpThreshold <= xp)
            {
                UnlockBall(ballSkin.identifier, false);
                lastUnlocked = ballSkin;
            }
        }
        return lastUnlocked;
    }

    public bool AllBallsIsUnlocked()
    {
        return GetIndexNextBallSkinToUnlock() < 0;
    }

    // -------------------------------------------------------------
    // MARK: - XP progression

    /// <summary>
    /// The index in the list of the locked skin with the lowest XP threshold (the first of equals),
    /// or -1 when every skin that XP unlocks is unlocked.
    /// </summary>
    public int GetIndexNextBallSkinToUnlock()
    {
        int index = -1;
        for (int i = 0; i < ballSkinList.list.Count; i++)
        {
            var ballSkin = ballSkinList.list[i];
            if (!BallIsUnlocked(ballSkin.identifier) && ballSkin.xpThreshold > 0 &&
                (index < 0 || ballSkin.xpThreshold < ballSkinList.list[index].xpThreshold))
            {
                index = i;
            }
        }
        return index;
    }

    public BallSkin GetNextBallSkinToUnlock()
    {
        int index = GetIndexNextBallSkinToUnlock();
        return index < 0 ? null : ballSkinList.list[index];
    }

    /// <summary>
    /// The total XP the skin at this index needs (thresholds count all the XP ever won).
    /// </summary>
    public int GetXPNeededToUnlockNextBallSkin(int index)
    {
        return ballSkinList.list[index].xpThreshold;
    }

    /// <summary>
    /// The skin unlocked last, by XP or purchase; the default skin before any.
    /// </summary>
    public BallSkin GetLastBallSkinUnlocked()
    {
        var ballSkin = GetBallSkin(mStorage.GetString(kPrefsLastUnlockedBallKey, null));
        return ballSkin != null ? ballSkin : GetDefaultBallSkin();
    }

    /// <summary>
    /// The first skin that needs no XP other than the default one: the gift skin.
    /// </summary>
    public BallSkin GetFreeBallSkin()
    {
        var defaultBallSkin = GetDefaultBallSkin();
        return ballSkinList.list.Find((ballSkin) => ballSkin.xpThreshold == 0 && ballSkin != defaultBallSkin);
    }

    // -------------------------------------------------------------
    // MARK: - Inner Methods

    /// <summary>
    /// The first skin that needs no XP and is not sold.
    /// </summary>
    private BallSkin GetDefaultBallSkin()
    {
        return ballSkinList.list.Find((ballSkin) =>
            ballSkin.xpThreshold == 0 && ballSkin.alternativeDelivery == BallSkin.AlternativeDelivery.None);
    }

    private BallSkin GetBallSkin(string identifier)
    {
        return ballSkinList.list.Find((ballSkin) => ballSkin.identifier == identifier);
    }
}
