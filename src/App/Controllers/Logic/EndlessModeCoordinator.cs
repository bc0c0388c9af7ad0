/*
 * Supplies rules for a mode whose difficulty rises with the score. The countdown shrinks and the
 * basket starts moving vertically with rising odds. Chance is allowed and the timer applies to
 * every shot. Its one piece of state, a flag that nothing here resets, makes the highscore
 * celebration fire at most once per coordinator instance.
 */
using UnityEngine;

namespace App.Controllers.Logic {
	public class EndlessModeCoordinator : GameModeCoordinator {
		// PRIVATE
		private bool mHasBeatHighscoreDuringGame;

		public EndlessModeCoordinator() { }

		// ---------------------------------------------------------------------------------- //
		//                              Methods - GameModeCoordinator
		// ---------------------------------------------------------------------------------- //

		public bool AllowBuzzerTime() { return true; }
		public bool AllowChance() { return true; }
        public App.Models.TimeMode.Type GetTimeMode() { return App.Models.TimeMode.Type.EveryShoot; }

		public App.Models.Environment GetEnvironment() {
			return new App.Models.Environment();
		}

		public float GetCountdownTime(App.Models.GameResult result) {
			int score						 = result.Score;

			// The bounds are inclusive: a score of 25 still gets 10 seconds, 26 gets 8, and
			// anything above 200 gets 2.
			if (score <= 25) {
				return 10.0f;
			}
			else if (score <= 50) {
				return 8.0f;
			}
			else if (score <= 100) {
				return 6.0f;
			}
			else if (score <= 150) {
				return 4.0f;
			}
			else if (score <= 200) {
				return 2.5f;
			}
			else {
				return 2.0f;
			}
		}

		public App.Models.Environment.BasketMovement GetBasketMovement(App.Models.GameResult result) {
			int score						 = result.Score;

			// 50-...: 1/3 chance that basket moves
			// 100-...: 1/2 chance that basket moves
			// 150-...: basket always moves
			if (((score >= 50) && (score < 100) && (Random.Range(0, 3) == 0)) ||
				((score >= 100) && (score < 150) && (Random.Range(0, 2) == 0)) ||
				(score >= 150)) {
				return App.Models.Environment.BasketMovement.Vertical;
			}

			return App.Models.Environment.BasketMovement.None;
		}

		// XP
		public void HandleBallDidPassHoop(App.Models.GameConfig config, App.Models.GameResult result, Ball.Mode mode, int collisions) {
			// Check if has beat highscore during game
			if ((result.Score > Player.Instance.GetBestScore()) && (Player.Instance.GetBestScore() != 0) && !mHasBeatHighscoreDuringGame) {
				// ---
				App.Components.World.BackgroundScenery.Instance.StartFlashes(1.0f);

				// ---
				AudioEventTrigger.Applause();
				// Latched so later hoops in the same game skip the flashes and applause as the
				// score keeps climbing; a stored best of 0 never triggers them.
				mHasBeatHighscoreDuringGame = true;
			}
		}
    }
}
