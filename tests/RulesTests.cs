/*
 * Checks the game rules by calling the game's singletons directly. xUnit builds a new RulesTests
 * for each fact, so every test starts from the fresh player that Play.NewPlayer creates.
 * EngineHost.Reset stands for a second launch, which must read back what the first one saved. The
 * Localizer test clears a private static cache by reflection and restores it in a finally block.
 */
using System.Reflection;
using App.Appendix;
using App.Models;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The rules the jobs rest on, through the classes as the program uses them.</summary>
    public class RulesTests
    {
        public RulesTests()
        {
            // Gives each fact empty player data and a fresh capture of printed output, so no state
            // leaks from one test to the next.
            Play.NewPlayer();
        }

        [Fact]
        public void PlayerKeepsTheBestScoreOfEveryGameAndCountsEndlessGamesOnly()
        {
            var player = Player.Instance;
            player.TrackPlayedGame(new GameConfig(), Play.Result(new GameConfig(), 12));
            // This second game scores 7 against a previous best of 12, and the best must stay 12,
            // so the best score is the highest game and not the last one.
            player.TrackPlayedGame(new GameConfig(), Play.Result(new GameConfig(), 7, 12));
            Assert.Equal(12, player.GetBestScore());
            var mission = MissionLoader.Instance.GetMission(0);
            player.TrackPlayedGame(new GameConfig(mission), Play.Result(new GameConfig(mission), 40, 12));

            // The mission game raises the best to 40, but the endless count stays 2, the two
            // GameConfig() games, and no leaderboard report for 40 is printed.
            Assert.Equal(40, player.GetBestScore());
            Assert.Equal(2, player.EndlessGamesCount);
            Assert.DoesNotContain("ReportScore GPGS_LEADERBOARD_HIGHSCORES 40", Play.Printed);

            // A second start reads what the first saved.
            EngineHost.Reset();
            // After the reset, the new Player instance must load 40 from the saved prefs.
            Assert.Equal(40, Player.Instance.GetBestScore());
        }

        [Fact]
        public void XPUnlocksTheSkinsWhoseThresholdItReaches()
        {
            var balls = BallsManager.Instance;
            var next = balls.GetNextBallSkinToUnlock();
            // With no XP added yet, no skin unlocks.
            Assert.Null(balls.UnlockBallSkinsIfNecessary());

            // Adding exactly the threshold must be enough, so the threshold is inclusive.
            Player.Instance.AddXP(next.xpThreshold);
            Assert.Equal(next, balls.UnlockBallSkinsIfNecessary());
            Assert.True(balls.BallIsUnlocked(next.identifier));
            Assert.Equal(next, balls.GetLastBallSkinUnlocked());
            Assert.NotEqual(next, balls.GetNextBallSkinToUnlock());
            // The gift skin needs no XP and is never earned.
            Assert.False(balls.BallIsUnlocked(balls.GetFreeBallSkin().identifier));
            // A new skin shows the badge until it is used.
            Assert.True(balls.HaveBallsUnused());
            // Selecting the new skin is what clears the unused badge.
            balls.SelectBall(next.identifier);
            Assert.False(balls.HaveBallsUnused());
            Assert.Equal(next, balls.GetSelectedBall());
        }

        [Fact]
        public void AResultTakesNoPointsAfterItsEndUntilItsOneChance()
        {
            // The previous highscore is 10, which decides IsNewHighscore below.
            var result = new GameResult(new GameConfig(), 10);
            Assert.False(result.HasStarted);
            result.TickStart();
            result.IncrementScore(8);
            result.IncrementScore(-3);
            result.IncrementMetric(GameResult.Metric.Shoots);
            result.IncrementMetric(GameResult.Metric.Shoots);
            result.FlagGameOver(false);
            result.IncrementScore(4);
            // The score is 8 after 8, then -3, then 4 after game over, so neither the negative
            // step nor the late points changed it. 8 is below 10, so this is no new highscore yet.
            Assert.Equal(8, result.Score);
            Assert.False(result.IsNewHighscore);

            result.FlagChance();
            result.IncrementScore(4);
            // After the chance, 8 + 4 = 12, which beats 10.
            Assert.Equal(12, result.Score);
            Assert.True(result.IsNewHighscore && result.UsedChance && result.HasStarted);
            Assert.Equal(2, result.GetMetric(GameResult.Metric.Shoots));
            // A metric never recorded returns the given default, -1.
            Assert.Equal(-1, result.GetMetric(GameResult.Metric.FireShoots, -1));
        }

        [Fact]
        public void GoalsAreInclusiveAndInstructionsCarryTheLimitOfTimedMissions()
        {
            var goal = new Goal { thresholdType = Goal.ThresholdType.Min, threshold = 10 };
            // Min and Max goals both accept the threshold itself: with a threshold of 10, Min
            // takes 10 but not 9, and Max takes 10 but not 11.
            Assert.True(goal.IsFulfilled(10));
            Assert.False(goal.IsFulfilled(9));
            goal.thresholdType = Goal.ThresholdType.Max;
            Assert.True(goal.IsFulfilled(10));
            Assert.False(goal.IsFulfilled(11));

            foreach (var mission in MissionLoader.Instance.AvailableMissions)
            {
                var instruction = mission.LocalizedInstruction;
                Assert.Contains(mission.goal.threshold.ToString(), instruction);
                // The limit is cast to int first, so a limit of 30.5 must show as "30".
                if (mission.timeMode.type != TimeMode.Type.Timeless)
                    Assert.Contains(((int)mission.timeMode.limit).ToString(), instruction);
            }
        }

        [Fact]
        public void MissionsAreAchievedOnceAndKeptByIdentifier()
        {
            var loader = MissionLoader.Instance;
            var missions = loader.AvailableMissions;
            // GetIndex is one-based, while GetMission takes a zero-based index and returns null
            // past the end.
            Assert.Equal(1, loader.GetIndex(missions[0]));
            Assert.Null(loader.GetMission(missions.Length));
            Assert.False(loader.HasBeenAchieved(missions[2]));
            loader.Achieve(missions[2]);

            // The achievement must survive a restart for mission 2 only, and not spill onto
            // mission 1.
            EngineHost.Reset();
            var reloaded = MissionLoader.Instance.AvailableMissions;
            Assert.True(MissionLoader.Instance.HasBeenAchieved(reloaded[2]));
            Assert.False(MissionLoader.Instance.HasBeenAchieved(reloaded[1]));
        }

        [Fact]
        public void StringsFallBackToEnglishThenToTheKey()
        {
            // mShared caches Localizer.Shared; setting it to null makes the next access rebuild it
            // and read GAME_LANGUAGE.
            var shared = typeof(Localizer).GetField("mShared", BindingFlags.NonPublic | BindingFlags.Static);
            try
            {
                System.Environment.SetEnvironmentVariable("GAME_LANGUAGE", "French");
                shared.SetValue(null, null);
                // French is requested, but the locale must fall back to English.
                Assert.Equal("English", Localizer.Shared.CurrentLocale);
                Assert.NotEqual("common.highscore", Localizer.String("common.highscore"));
                // A key that has no string comes back unchanged.
                Assert.Equal("no.such.key", Localizer.String("no.such.key"));
            }
            finally
            {
                // This runs in finally, so later tests get the default locale even if an assert
                // above fails.
                System.Environment.SetEnvironmentVariable("GAME_LANGUAGE", null);
                shared.SetValue(null, null);
            }
        }
    }
}
