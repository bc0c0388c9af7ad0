using Xunit;

namespace Tests
{
    /// <summary>The start: example/'s scene builders open each scene as the program loads it.</summary>
    public class StartTests
    {
        [Fact]
        public void StartOpensTheGameForANewPlayerAndHomeOnceTheTutorialIsSeen()
        {
            Play.NewPlayer();
            Assert.StartsWith("scene Game", Play.Start("screen"));

            var home = Play.AtHome();
            Assert.StartsWith("scene Home", home);
            Assert.StartsWith("scene Missions", Play.Run("click MissionsButton", "wait 1", "screen"));
            Assert.StartsWith("scene Home", Play.Run("click BackButton", "wait 1", "screen"));
            Assert.StartsWith("scene Balls", Play.Run("click BallsButton", "wait 1", "screen"));
            Assert.StartsWith("scene Home", Play.Run("click BackButton", "wait 1", "screen"));
            Assert.StartsWith("scene Game", Play.Run("click SoloplayerButton", "wait 1", "screen"));
            Assert.DoesNotContain("Exception", Play.Printed);
        }
    }
}
