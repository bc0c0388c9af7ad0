/*
 * Supplies the game rules for a mission read from the config's mission metadata. Buzzer time is
 * allowed and second chances are not. The time mode, environment, countdown length and basket
 * movement all come from the mission, and hoop passes need no extra handling.
 */
using App.Models;

namespace App.Controllers.Logic
{
    public class MissionModeCoordinator : GameModeCoordinator
    {
        private Mission mission;

        public MissionModeCoordinator(GameConfig config)
        {
            mission = config.Metadata[GameConfig.MetadataKey.Mission] as Mission;
        }

        public bool AllowBuzzerTime()
        {
            return true;
        }

        public bool AllowChance()
        {
            return false;
        }

        public TimeMode.Type GetTimeMode()
        {
            return mission.timeMode.type;
        }

        public Environment GetEnvironment()
        {
            return mission.environment;
        }

        public float GetCountdownTime(GameResult result)
        {
            float countdownTime = 0f;

            // A Global limit is multiplied by the same factor GameController applies to
            // Time.timeScale, so a limit of 30 under Accelerated becomes 60. An EveryShoot limit
            // is used as given, and Timeless gives 0.
            switch (mission.timeMode.type)
            {
                case TimeMode.Type.Timeless:
                    countdownTime = 0f;
                    break;
                case TimeMode.Type.Global:
                    float scaleFactor = 1f;

                    if (mission.environment.timeScale == Environment.TimeScale.Accelerated)
                        scaleFactor = 2f;
                    else if (mission.environment.timeScale == Environment.TimeScale.Slowdown)
                        scaleFactor = 0.5f;

                    countdownTime = mission.timeMode.limit * scaleFactor;
                    break;
                case TimeMode.Type.EveryShoot:
                    countdownTime = mission.timeMode.limit;
                    break;
            }

            return countdownTime;
        }

        public Environment.BasketMovement GetBasketMovement(GameResult result)
        {
            return mission.environment.basketMovement;
        }

        public void HandleBallDidPassHoop(GameConfig config, GameResult result, Ball.Mode mode, int collisions)
        {

        }
    }
}
