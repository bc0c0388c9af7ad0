/*
 * Drives the menus and service hooks with Play's script commands ("click", "wait", "tap", "hoop",
 * "ground", "background", "screen"), then checks either the text dump of the current screen or
 * Play.Printed, the log of printed lines. Most tests start from Play.AtHome. Those that need a
 * prepared player call Play.NewPlayer, edit Player.Instance, then call EngineHost.Reset and
 * Play.Start to rebuild the app with it. State lives in singletons such as Player.Instance,
 * BallsManager.Instance and SoundManager.Instance. The log keeps growing, so some tests count a
 * line before and after an action instead of only looking for it.
 */
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using App.Appendix;
using App.Components.UI;
using App.Models;
using TeltaVio.Components.UX;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    /// <summary>The menu and service jobs: home, missions, balls, gift, settings, no-ads, social, ads, analytics, cloud, notices, sound.</summary>
    public class MenuTests
    {
        /// <summary>
        /// Regex.Escape makes part literal. Without it, "[Ads] banner shown" would be read as a
        /// character class matching a single A, d or s. Matches do not overlap.
        /// </summary>
        private static int Count(string text, string part)
        {
            return Regex.Matches(text, Regex.Escape(part)).Count;
        }

        [Fact]
        public void HomeShowsTheBestScoreTheBallsBadgeAndTheNoAdsButtonUntilNoAdsIsOn()
        {
            // With a new player the first screen is the tutorial, so TutoSeen is set to reach
            // Home.
            Play.NewPlayer();
            Player.Instance.TutoSeen = true;
            // No gift on this Home: it would unlock a skin.
            Player.Instance.AlreadyHaveChristmasGift = true;
            // One recorded game scoring 12 becomes the best score shown in the label below. The
            // Reset and Start that follow rebuild Home so it reads this player.
            Player.Instance.TrackPlayedGame(new GameConfig(), Play.Result(new GameConfig(), 12));
            EngineHost.Reset();
            var home = Play.Start("wait 1", "screen");
            // The label text holds the rich-text tags around the number, so the whole string must
            // match.
            Assert.Contains("label HighscoreLabel: Best <font=\"Blocks SDF\"><size=30><color=#FFFFFF>12", home);
            foreach (var button in new[] { "SoloplayerButton", "MissionsButton", "BallsButton", "LeaderboardsButton", "AchievementsButton", "NoAdsButton", "SettingsButton" })
                Assert.Contains("button " + button, home);
            Assert.Contains("[Ads] banner shown", Play.Printed);

            // A skin not used yet shows the badge.
            Assert.DoesNotContain("BallsBadgeLabel", home);
            // Skin index 1 is unlocked without being selected, and the badge appears in the next
            // screen dump.
            BallsManager.Instance.UnlockBall(BallsManager.Instance.ballSkinList.list[1].identifier, false);
            Assert.Contains("label BallsBadgeLabel", Play.Screen());

            // Turning no-ads on both removes the button from Home and destroys the banner.
            Player.Instance.ActivateNoAds();
            Assert.DoesNotContain("NoAdsButton", Play.Screen());
            Assert.Contains("[Ads] banner destroyed", Play.Printed);
        }

        [Fact]
        public void AMissionPlaysInItsEnvironmentAndPaysItsRewardOnce()
        {
            Play.AtHome();
            // Counted beforehand so the check below proves that opening Missions showed the banner
            // once more.
            var banners = Count(Play.Printed, "[Ads] banner shown");
            Play.Run("click MissionsButton", "wait 1");
            Assert.Equal(banners + 1, Count(Play.Printed, "[Ads] banner shown"));
            // MissionCell#4 is the mission that GetMission(3) returns below. The upside-down
            // mission runs at half time scale with gravity pointing up.
            var game = Play.Run("click MissionCell#4", "wait 1", "screen");
            Assert.Contains("label InstructionsLabel: Score 3 swish shots in 40 seconds, upside down.", game);
            Assert.Equal(0.5f, Time.timeScale);
            Assert.True(Physics2D.gravity.y > 0f);

            Play.Run("tap", "hoop", "hoop", "hoop", "wait 1");
            Assert.Contains("label MissionResultLabel: Mission complete!", Play.Screen());
            // After the result, time scale and gravity are back to normal.
            Assert.Equal(1f, Time.timeScale);
            Assert.True(Physics2D.gravity.y < 0f);
            Play.Run("wait 15");
            Assert.Contains("label BannerLabel: Done", Play.Screen());
            var mission = MissionLoader.Instance.GetMission(3);
            Assert.True(MissionLoader.Instance.HasBeenAchieved(mission));
            Assert.Equal(mission.reward.quantity, Player.Instance.XPCount);
            // Three baskets in a row score 2, 4 and 8, so 14.
            Assert.Equal(14, Player.Instance.GetBestScore());

            // Played again, it pays nothing.
            Play.Run("click MissionCell#4", "wait 1", "tap", "hoop", "hoop", "hoop", "wait 15");
            // XP still equals a single reward, so the second completion added nothing.
            Assert.Equal(mission.reward.quantity, Player.Instance.XPCount);
        }

        [Fact]
        public void AMissionFailsOnItsConstraintsAndPaysNothing()
        {
            Play.AtHome();
            // Fire shots without touching the ground: a landing fails it.
            Play.Run("click MissionsButton", "wait 1", "click MissionCell#3", "wait 1", "tap", "hoop", "ground", "wait 1");
            Assert.Contains("label MissionResultLabel: Mission failed", Play.Screen());
            Play.Run("wait 15");
            // After the 15 s wait the failed mission returns to the Missions scene.
            Assert.StartsWith("scene Missions", Play.Screen());
            Assert.Equal(0, Player.Instance.XPCount);

            // Landing between baskets: two baskets in the air fail it. The time bar blinks each
            // time the clock of a shot nears its end.
            Play.Run("click MissionCell#2", "wait 1", "tap", "wait 4.2", "hoop", "ground", "wait 4.2");
            var timeBar = Play.Find<MissionTimeBar>();
            Assert.NotEqual(timeBar.normalColor, timeBar.sliderImage.color);
            // After hoop, ground, hoop the last basket is still in the air. The test checks the
            // game is still running, so the next hoop makes the second basket without a landing.
            Play.Run("hoop", "ground", "hoop", "wait 1");
            Assert.StartsWith("scene Game", Play.Screen());
            Play.Run("hoop", "wait 1");
            Assert.Contains("label MissionResultLabel: Mission failed", Play.Screen());
        }

        [Fact]
        public void BallsSelectsAnUnlockedSkinForTheNextGameAndAPurchaseIsUnpaid()
        {
            Play.AtHome();
            var skins = BallsManager.Instance.ballSkinList.list;
            // The first skin won by XP that looks unlike the default ball.
            var other = skins.FindIndex(skin => skin.xpThreshold > 0 && skin.ballPrefab != skins[0].ballPrefab);
            Player.Instance.AddXP(skins[other].xpThreshold);
            BallsManager.Instance.UnlockBallSkinsIfNecessary();
            var balls = Play.Run("click BallsButton", "wait 1", "screen");
            Assert.Contains("label StateLabel: " + Localizer.String("common.selected"), balls);

            // Cells are numbered from 1, so BallCell#(other + 1) is skins[other].
            Play.Run("click BallCell#" + (other + 1), "click SelectButton");
            Assert.Equal(skins[other], BallsManager.Instance.GetSelectedBall());

            // Cell other + 2 is the skin after it. The loader shows at 0.5 s, and the failure
            // notice follows one second later.
            Play.Run("click BallCell#" + (other + 2), "click BuyButton", "wait 0.5");
            Assert.Contains("label LoaderLabel", Play.Screen());
            Play.Run("wait 1");
            Assert.Contains("label NotificationLabel: Purchase failed.", Play.Screen());
            Assert.False(BallsManager.Instance.BallIsUnlocked(skins[other + 1].identifier));

            Play.Run("click BackButton", "wait 1", "click SoloplayerButton", "wait 1");
            // Unity names an instantiated copy after its prefab with "(Clone)" added, so the name
            // shows which skin the game used.
            Assert.Equal(skins[other].ballPrefab.name + "(Clone)", Play.Find<Ball>().name);
        }

        [Fact]
        public void TheChristmasGiftGivesTheFreeSkinInTheChristmasPeriodOnly()
        {
            Play.AtHome();
            var gift = BallsManager.Instance.GetFreeBallSkin();
            Assert.Equal("io.teltavio.dunkz.products.balls.santa.claus", gift.identifier);
            // The outcome depends on today's date. Outside the Christmas period only the missing
            // button is checked.
            if (!PRUtils.IsChristmasTime())
            {
                Assert.DoesNotContain("GetButton", Play.Screen());
                return;
            }
            // The gift skin is already unlocked before GetButton is clicked. Clicking only records
            // the gift and selects the skin.
            Assert.True(BallsManager.Instance.BallIsUnlocked(gift.identifier));
            Play.Run("click GetButton");
            Assert.True(Player.Instance.AlreadyHaveChristmasGift);
            Assert.Equal(gift, BallsManager.Instance.GetSelectedBall());

            // Not again.
            EngineHost.Reset();
            Assert.DoesNotContain("GetButton", Play.Start("wait 1", "screen"));
        }

        [Fact]
        public void SettingsAreSavedAndARestoreWithNothingToRestoreDropsTheLoader()
        {
            Play.AtHome();
            Play.Run("click SettingsButton", "wait 1", "click SoundOption", "click VibrateOption", "click ReplayKitOption");
            Assert.True(SoundManager.Instance.IsMute);
            Assert.False(Player.Instance.VibrateOn);
            Assert.True(Player.Instance.ReplayKitOn);

            Play.Run("click RestoreOption", "wait 0.5");
            // The pending-restore loader is checked at 0.5 s. It is gone by 2 s, once the store
            // has reported nothing to restore.
            Assert.Contains("label LoaderLabel: " + Localizer.String("feedback.purchase.restore.pending"), Play.Screen());
            Play.Run("wait 1.5");
            Assert.DoesNotContain("LoaderLabel", Play.Screen());
            Assert.Contains("[Purchasing] restore found nothing", Play.Printed);

            // After a restart the mute setting is reloaded and the audio listener volume is 0.
            EngineHost.Reset();
            Play.Start("wait 1");
            Assert.True(SoundManager.Instance.IsMute);
            Assert.Equal(0f, AudioListener.volume);
        }

        [Fact]
        public void NoAdsUnpaidShowsTheFailureAndAPaidReceiptIsRefused()
        {
            Play.AtHome();
            Play.Run("click NoAdsButton", "wait 2");
            Assert.Contains("label NotificationLabel: Purchase failed.", Play.Screen());
            Assert.False(Player.Instance.NoAdsEnabled);

            // The next purchase is paid with this receipt. The receipt is then refused, so no-ads
            // stays off and its button stays on Home.
            StandInStore.PayNextPurchase("a receipt");
            Play.Run("wait 3", "click NoAdsButton", "wait 2");
            Assert.Contains("[Purchasing] receipt refused", Play.Printed);
            Assert.False(Player.Instance.NoAdsEnabled);
            Assert.Contains("button NoAdsButton", Play.Screen());
        }

        [Fact]
        public void LeaderboardsAndAchievementsShowWhatTheGameReported()
        {
            Play.AtHome();
            // Two baskets score 2 + 4 = 6, which is the score reported below.
            Play.Run("click SoloplayerButton", "wait 1", "tap", "hoop", "hoop", "back", "wait 1");
            Play.Run("click LeaderboardsButton", "click AchievementsButton");
            Assert.Contains("[Social] ReportScore GPGS_LEADERBOARD_HIGHSCORES 6", Play.Printed);
            // This line comes from the single-board ShowLeaderboardUI(board), which prints the
            // stored best or "no score"; the pattern needs a number.
            Assert.Matches("leaderboard GPGS_LEADERBOARD_HIGHSCORES: [0-9]+", Play.Printed);
            Assert.Contains("[Social] achievements", Play.Printed);
        }

        [Fact]
        public void AnalyticsGetTheScreensGamesAndUnlockedSkins()
        {
            Play.AtHome();
            Play.Run("click SoloplayerButton", "wait 1", "tap", "hoop", "back", "wait 1");
            BallsManager.Instance.UnlockBall(BallsManager.Instance.ballSkinList.list[1].identifier, true);
            var printed = Play.Printed;
            Assert.Contains("[Firebase] SetCurrentScreen Home", printed);
            Assert.Contains("[Firebase] SetCurrentScreen Game", printed);
            Assert.Contains("[UnityAnalytics] CustomEvent game:start", printed);
            Assert.Contains("[Firebase] LogEvent game_gameover", printed);
            Assert.Contains("[GameAnalytics] NewDesignEvent ball:unlocked:", printed);
        }

        [Fact]
        public void GoingToTheBackgroundSynchronisesTheCloudData()
        {
            Play.AtHome();
            var before = Count(Play.Printed, "[CloudKVStorage] Editor not supported: synchronize");
            Play.Run("background");
            // One trip to the background prints the synchronize line twice.
            Assert.Equal(before + 2, Count(Play.Printed, "[CloudKVStorage] Editor not supported: synchronize"));
            Assert.Contains("[Facebook] ActivateApp", Play.Printed);

            // What the cloud reports: the progress keys are merged, no-ads only comes from the store.
            var cloud = typeof(BriteTix.CloudKVStorage);
            // Private static callbacks are reached by reflection and given (value, key). If a name
            // were not found, GetMethod would give null and Invoke would throw a
            // NullReferenceException.
            cloud.GetMethod("HandleIntCallback", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { 50, "player.highscore" });
            cloud.GetMethod("HandleBoolCallback", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { true, "player.noads" });
            Assert.Equal(50, Player.Instance.GetBestScore());
            // The cloud's no-ads value is not applied; only the highscore key is merged.
            Assert.False(Player.Instance.NoAdsEnabled);
        }

        [Fact]
        public void NoticesQueueOneAtATime()
        {
            Play.AtHome();
            AppHelpers.NotifyInfo("first");
            AppHelpers.NotifyInfo("second");
            // At 0.5 s only the first notice is shown. The second is shown at 3 s, and none is
            // left at 6 s.
            var screen = Play.Run("wait 0.5", "screen");
            Assert.Contains("label NotificationLabel: first", screen);
            Assert.DoesNotContain("second", screen);
            Assert.Contains("label NotificationLabel: second", Play.Run("wait 2.5", "screen"));
            Assert.DoesNotContain("NotificationLabel", Play.Run("wait 3", "screen"));
        }

        [Fact]
        public void SoundsPlayUnlessMutedAndTheGameCuesReachTheAmbientSound()
        {
            Play.AtHome();
            // Home starts the crowd loop on the ambient sound.
            Assert.Contains("[Audio] Crowd play crowd", Play.Printed);
            SoundManager.Instance.Play("click");
            // The first click plays before this toggle and the second after it. So the
            // next-to-last "play one shot" line is audible and the last is marked silent.
            SoundManager.Instance.ToggleMute(false);
            SoundManager.Instance.Play("click");
            var plays = Play.Printed.Split('\n').Where(line => line.Contains("play one shot")).ToArray();
            Assert.DoesNotContain("(silent)", plays[plays.Length - 2]);
            Assert.Contains("(silent)", plays[plays.Length - 1]);
            // A second toggle, so the game part below runs with mute toggled back.
            SoundManager.Instance.ToggleMute(false);

            Play.Run("click SoloplayerButton", "wait 1", "tap", "hoop", "hoop", "hoop");
            var ambient = AmbientSound.Instance;
            // Three baskets in a row switch the ambient cue to a fireball clip.
            Assert.StartsWith("fireball", ambient.miscellaneousSource.clip.name);
            Assert.True(ambient.miscellaneousSource.isPlaying);
            Play.Run("wait 11");
            // After 11 s the shot clock has run out and the buzzer clip is on. The next basket
            // stops it.
            Assert.Equal(ambient.buzzerClip, ambient.miscellaneousSource.clip);
            Play.Run("hoop");
            Assert.Contains("[Audio] Miscellaneous stop buzzer", Play.Printed);
        }
    }
}
