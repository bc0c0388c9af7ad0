/*
 * Plays games through the same Play script commands and checks scores, scenes, overlays and
 * printed lines. Score reads the score label from a screen dump. RimHits fakes three rim
 * collisions. LastBannerLine finds the latest banner line in the log. NewGame opens an endless
 * game from Home and takes the first shot. The timings the tests rely on include: no shot clock
 * before the first basket, then about 10 s per shot at low scores, and a shorter clock above 150
 * points. A chance overlay counts down from 5 before the game over.
 */
using System.Linq;
using App.Components.UI;
using App.Controllers.Logic;
using App.Models;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>The play jobs: tutorial, endless game, pause, chance, game over, challenge, back key, replay kit.</summary>
    public class PlayTests
    {
        private static string Score(string screen)
        {
            // Takes the text after the first ':' on the first ScoreLabel line, e.g. "label
            // ScoreLabel: 6" gives "6". First throws if the screen has no score label.
            return screen.Split('\n').First(line => line.Contains("label ScoreLabel:")).Split(':')[1].Trim();
        }

        /// <summary>The ball hits the rim three times: its next basket scores 1.</summary>
        private static void RimHits()
        {
            // SendMessage calls OnCollisionEnter2D on every component of the ball's GameObject
            // that has one, so three sends count as three rim hits without any physics.
            var ball = Play.Find<Ball>();
            for (var i = 0; i < 3; i++)
                ball.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(null, ball.GetComponent<Collider2D>()));
        }

        private static string LastBannerLine()
        {
            // Last throws if no banner line has been printed yet.
            return Play.Printed.Split('\n').Last(line => line.StartsWith("[Ads] banner"));
        }

        /// <summary>From Home: a new endless game with its first shot.</summary>
        private static void NewGame()
        {
            Play.AtHome();
            Play.Run("click SoloplayerButton", "wait 1", "tap");
        }

        [Fact]
        public void TheTutorialShowsOnTheFirstRunAndEndsWithAGameOfFivePoints()
        {
            Play.NewPlayer();
            // With a new player the first screen is the tutorial hint, and the first tap hides it.
            Assert.Contains("label TutoLabel(Clone): Tap", Play.Start("screen"));
            Assert.DoesNotContain("TutoLabel", Play.Run("tap", "screen"));

            // Two points are not enough; the game over goes Home.
            Play.Run("hoop", "ground", "wait 11", "wait 10");
            Assert.False(Player.Instance.TutoSeen);
            Assert.StartsWith("scene Home", Play.Run("screen"));

            // A clean basket for 2, one after three rim hits for 1, a clean one for 2.
            Play.Run("click SoloplayerButton", "wait 1", "tap", "hoop", "wait 0.5");
            RimHits();
            Play.Run("hoop", "wait 0.5", "tap", "hoop", "wait 0.5");
            // 2 for the clean basket, 1 for the basket after the rim hits and 2 for the next clean
            // one: 5.
            Assert.Equal("5", Score(Play.Screen()));
            Play.Run("ground", "wait 11", "click SkipButton");
            Assert.StartsWith("scene GameOver", Play.Run("wait 1", "screen"));
            Assert.True(Player.Instance.TutoSeen);
            EngineHost.Reset();
            // With TutoSeen now true, a restart opens on Home.
            Assert.StartsWith("scene Home", Play.Start("screen"));
        }

        [Fact]
        public void BasketsScoreTwoFourEightThenEightAndOneAfterThreeRimHits()
        {
            NewGame();
            var scores = new[] { "hoop", "hoop", "hoop", "hoop" }.Select(hoop => Score(Play.Run(hoop, "wait 0.5", "screen"))).ToArray();
            // Each basket doubles its points up to a cap of 8: 2, +4 = 6, +8 = 14, +8 = 22. From
            // then on the ball is in fire mode.
            Assert.Equal(new[] { "2", "6", "14", "22" }, scores);
            Assert.Equal(Ball.Mode.Fire, Play.Find<Ball>().BallMode);

            RimHits();
            // The rim hits drop the next basket to 1 point (22 + 1 = 23) and end fire mode.
            Assert.Equal("23", Score(Play.Run("hoop", "wait 0.5", "screen")));
            Assert.Equal(Ball.Mode.Normal, Play.Find<Ball>().BallMode);
        }

        [Fact]
        public void TheClockRunsAfterTheFirstBasketAndTheEndKeepsTheBestScore()
        {
            NewGame();
            // No clock before the first basket.
            Assert.StartsWith("scene Game", Play.Run("ground", "wait 30", "screen"));
            // 10 s a shot at a low score.
            Play.Run("hoop", "hoop", "ground", "wait 9.5");
            Assert.DoesNotContain("SkipButton", Play.Run("screen"));
            // The clock starts at the last basket. The skip button is absent at 9.5 s and present
            // at 10.5 s, so a shot has about 10 s.
            Assert.Contains("button SkipButton", Play.Run("wait 1", "screen"));
            Play.Run("click SkipButton", "wait 1");
            Assert.Equal(6, Player.Instance.GetBestScore());
            Assert.Equal(1, Player.Instance.EndlessGamesCount);
            // Two baskets (2 + 4) give the best score of 6, also sent with the game-over event.
            Assert.Contains("game:gameover score=6", Play.Printed);
        }

        [Fact]
        public void ABasketInBuzzerTimeCountsAndTheLandingAfterTheClockEndsTheGame()
        {
            NewGame();
            // The clock ends with the ball in the air: buzzer time.
            Play.Run("hoop", "wait 11");
            // The basket made after the clock ran out still counts: 2 + 4 = 6.
            Assert.Equal("6", Score(Play.Run("hoop", "wait 0.5", "screen")));
            Assert.StartsWith("scene Game", Play.Run("wait 5", "screen"));
            // The ball is still in the air, so the game goes on until it lands.
            Play.Run("wait 6", "ground");
            Assert.Contains("button SkipButton", Play.Run("wait 1", "screen"));
        }

        [Fact]
        public void TheBasketChangesSideAndItsClockAndMovementFollowTheScore()
        {
            NewGame();
            var game = Play.Find<GameController>();
            var sides = Enumerable.Range(0, 21).Select(i =>
            {
                Play.Run("hoop", "wait 0.5");
                return game.leftBallDetector.GetComponent<Collider2D>().enabled;
            }).ToArray();
            // Twenty-one baskets alternate sides, starting on the left. Index 0 has the left
            // detector's collider enabled.
            Assert.Equal(Enumerable.Range(0, 21).Select(i => i % 2 == 0), sides);
            // 2 + 4 + 8 for the first three baskets, plus 18 × 8 for the rest: 14 + 144 = 158.
            Assert.Equal("158", Score(Play.Screen()));

            // From 150 points the basket always moves.
            var basket = sides[20] ? game.leftBasket : game.rightBasket;
            var height = basket.transform.position.y;
            Play.Run("wait 0.5");
            Assert.NotEqual(height, basket.transform.position.y);

            // 2.5 s a shot above 150 points.
            Play.Run("ground", "wait 1");
            Assert.DoesNotContain("SkipButton", Play.Screen());
            Assert.Contains("button SkipButton", Play.Run("wait 1", "screen"));
        }

        [Fact]
        public void PauseStopsTheClockPlayResumesItAndExitCancelsTheGame()
        {
            NewGame();
            // Before the first basket there is no clock to resume.
            Play.Run("ground", "click PauseButton", "click PlayButton", "wait 15");
            Assert.StartsWith("scene Game", Play.Screen());
            Assert.DoesNotContain("SkipButton", Play.Screen());

            Play.Run("tap", "hoop", "ground", "click PauseButton", "wait 20");
            // 20 s of pause is longer than a 10 s shot, yet the game has not ended. The pause
            // overlay with its exit button is still up.
            Assert.Contains("button ExitButton", Play.Run("screen"));
            Assert.DoesNotContain("ExitButton", Play.Run("click PlayButton", "wait 1", "screen"));
            // Still in the game 6 s after resuming, so the clock kept the time left at the pause.
            Assert.StartsWith("scene Game", Play.Run("wait 5", "screen"));

            Play.Run("click PauseButton", "wait 1", "click ExitButton", "wait 1");
            Assert.StartsWith("scene Home", Play.Run("screen"));
            // Exiting from the pause overlay logs the game as cancelled by the user.
            Assert.Contains("cancelled_by_user=True", Play.Printed);
        }

        [Fact]
        public void AChanceResumesTheGameWithItsScoreOnlyOnce()
        {
            NewGame();
            var overlay = Play.Run("hoop", "ground", "wait 11", "screen");
            // When the clock ends, the chance overlay opens with its countdown at 5.
            Assert.Contains("label CountdownLabel: 5", overlay);
            var resumed = Play.Run("click ChanceButton", "wait 1", "screen");
            Assert.DoesNotContain("ChanceButton", resumed);
            // The chance keeps the score of 2 and removes the chance button.
            Assert.Equal("2", Score(resumed));
            Assert.Contains("UsedChance", Play.Printed);

            Play.Run("tap", "hoop", "ground", "wait 11");
            // The second time the clock ends, no chance is offered and the game goes straight to
            // the game over.
            Assert.StartsWith("scene GameOver", Play.Run("wait 1", "screen"));
        }

        [Fact]
        public void TheChanceCountdownEndsInTheGameOver()
        {
            NewGame();
            Play.Run("hoop", "ground", "wait 11");
            // Two seconds into the countdown it shows 3. After 6 s in all it has passed 0 and the
            // game over is shown.
            Assert.Contains("label CountdownLabel: 3", Play.Run("wait 2", "screen"));
            Assert.StartsWith("scene GameOver", Play.Run("wait 4", "screen"));
        }

        [Fact]
        public void TheGameOverShowsTheScoreAndXPAndOffersDoubleXPThenGoesHome()
        {
            NewGame();
            Assert.Equal("[Ads] banner hidden", LastBannerLine());
            // The last interstitial is moved an hour into the past, so the game over may show one.
            Player.Instance.LastInterstitialTimestamp = PRUtils.GetUnixTimestamp() - 3600;
            Play.Run("hoop", "hoop", "ground", "wait 11", "click SkipButton", "wait 4");
            Assert.Equal("[Ads] banner shown", LastBannerLine());
            var screen = Play.Run("screen");
            Assert.Contains("label ScoreLabel: 6", screen);
            // The score of 6 is also the XP earned.
            Assert.Contains("label CurrentXPLabel: 6", screen);
            Assert.Contains("label NewHighscoreLabel", screen);
            Assert.Contains("[Ads] interstitial shown", Play.Printed);
            Assert.Equal(6, Player.Instance.XPCount);

            Play.Run("click DoubleXPButton", "wait 3");
            // The double-XP button adds 75 XP on top of the 6.
            Assert.Equal(6 + 75, Player.Instance.XPCount);
            Assert.StartsWith("scene Home", Play.Run("tap", "wait 2", "screen"));
        }

        [Fact]
        public void XPThatReachesASkinOffersItAndTheInterstitialKeepsItsSpacing()
        {
            NewGame();
            // One XP short of the 500 skin: the bar's last step stops at the threshold.
            Player.Instance.AddXP(499);
            BallsManager.Instance.UnlockBallSkinsIfNecessary();
            Play.Run("hoop", "ground", "wait 11", "click SkipButton", "wait 5");
            var skin = BallsManager.Instance.GetLastBallSkinUnlocked();
            Assert.Equal(500, skin.xpThreshold);
            Assert.Contains("button SelectBallButton", Play.Run("screen"));
            Play.Run("click SelectBallButton", "wait 2");
            Assert.Equal(skin, BallsManager.Instance.GetSelectedBall());
            // The last interstitial was shown less than the remote spacing ago.
            Assert.DoesNotContain("interstitial shown", Play.Printed);
        }

        [Fact]
        public void TheRatingPromptNeedsEnoughGamesAndAScoreNearTheBest()
        {
            Play.AtHome();
            // 24 games are recorded, the first scoring 40, so 40 is the best score.
            for (var i = 0; i < 24; i++)
                Player.Instance.TrackPlayedGame(new GameConfig(), Play.Result(new GameConfig(), i == 0 ? 40 : 1));
            AppHelpers.RequestReview(40);
            Player.Instance.TrackPlayedGame(new GameConfig(), Play.Result(new GameConfig(), 1));
            AppHelpers.RequestReview(29);
            // Printed is the whole log, so this one check covers both calls. With 24 games a score
            // of 40 prompts nothing. With 25 games a score of 29 prompts nothing.
            Assert.DoesNotContain("requestReview", Play.Printed);
            AppHelpers.RequestReview(30);
            // 30 does prompt. Against a best of 40, 30 is three quarters of it and 29 is below
            // that.
            Assert.Contains("requestReview", Play.Printed);
        }

        [Fact]
        public void AChallengeConfigPlaysAThirtySecondGame()
        {
            Play.AtHome();
            var config = new GameConfig { Mode = GameConfig.GameMode.Challenge };
            config.Metadata[GameConfig.MetadataKey.Challenge] = new Challenge("Player", "Opponent");
            // The config is handed over before the Game scene is loaded, which then plays a
            // challenge.
            Bridge<GameConfig>.TransferTo(Transition.HomeToGame, config);
            SceneManager.LoadScene("Game");
            Play.Run("wait 1", "tap", "hoop");
            Assert.Contains("label PlayerScoreLabel: 2", Play.Run("wait 0.5", "screen"));
            // 2 against 0: the bar is all the player's.
            Assert.Equal(1f, Play.Find<ChallengeScoreBar>().sliderImage.fillAmount);
            // About 30.5 s after the scene loads the game is still running, and 2 s later the game
            // over follows.
            Play.Run("ground", "wait 28.5");
            Assert.StartsWith("scene Game", Play.Run("screen"));
            Play.Run("wait 2");
            Assert.StartsWith("scene GameOver", Play.Run("wait 1", "screen"));
            // The challenge mode is printed as its number, 1.
            Assert.Contains("game:start game_mode=1", Play.Printed);
        }

        [Fact]
        public void TheBackKeyLeavesTheGameAndAnswersTheOverlays()
        {
            Play.AtHome();
            Play.Run("click SoloplayerButton", "wait 1");
            // Back on a game not yet started goes Home.
            Assert.StartsWith("scene Home", Play.Run("back", "wait 1", "screen"));
            // A Game scene that was handed no game goes back Home.
            SceneManager.LoadScene("Game");
            Assert.StartsWith("scene Home", Play.Run("wait 1", "screen"));

            Play.Run("click SoloplayerButton", "wait 1", "tap", "ground", "click PauseButton", "wait 1");
            // Back on the pause overlay plays on, with no clock before the first basket.
            Assert.DoesNotContain("ExitButton", Play.Run("back", "wait 1", "screen"));
            Assert.DoesNotContain("SkipButton", Play.Run("wait 15", "screen"));
            Play.Run("tap", "hoop", "ground", "wait 11");
            // Back on the chance overlay skips it.
            Assert.StartsWith("scene GameOver", Play.Run("back", "wait 1", "screen"));

            Play.Run("wait 10", "click SoloplayerButton", "wait 1", "tap", "hoop", "back", "wait 1");
            Assert.StartsWith("scene Home", Play.Run("screen"));
            // Back during a game leaves it and logs it as cancelled by the user.
            Assert.Contains("cancelled_by_user=True", Play.Printed);

            // Missions and Balls go Home; Home quits.
            Assert.StartsWith("scene Home", Play.Run("click MissionsButton", "wait 1", "back", "wait 1", "screen"));
            Assert.StartsWith("scene Home", Play.Run("click BallsButton", "wait 1", "back", "wait 1", "screen"));
            // Leaving Missions and Balls with back does not quit. Only back on Home sets
            // QuitRequested.
            Assert.False(EngineHost.QuitRequested);
            Play.Run("back");
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void WithReplayKitOnTheGameIsRecordedAndGameOverOffersItsPreview()
        {
            Play.AtHome();
            // Turns on the replay-kit setting, so the game is recorded and the game over offers a
            // preview.
            Player.Instance.ToggleReplayKit();
            Play.Run("click SoloplayerButton", "wait 1", "tap", "hoop", "ground", "wait 11", "click SkipButton", "wait 1");
            Assert.Contains("[ReplayKit] recording started", Play.Printed);
            Assert.Contains("button ReplayButton", Play.Run("screen"));
            Play.Run("click ReplayButton");
            Assert.Contains("[ReplayKit] preview shown", Play.Printed);
        }
    }
}
