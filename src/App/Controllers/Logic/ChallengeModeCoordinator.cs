/*
 * Supplies fixed rules for one game mode that never change with the score. Buzzer time is allowed,
 * chance is not, and a single global timer is used. The mode has a default environment, a basket
 * that never moves, and no reaction when the ball passes the hoop.
 */
using UnityEngine;

namespace App.Controllers.Logic {
	public class ChallengeModeCoordinator : GameModeCoordinator {
		public ChallengeModeCoordinator() { }

		// ---------------------------------------------------------------------------------- //
		//                              Methods - GameModeCoordinator
		// ---------------------------------------------------------------------------------- //

		public bool AllowBuzzerTime() { return true; }
		public bool AllowChance() { return false; }
		public App.Models.TimeMode.Type GetTimeMode() { return App.Models.TimeMode.Type.Global; }

		public App.Models.Environment GetEnvironment() {
			return new App.Models.Environment();
		}

		public float GetCountdownTime(App.Models.GameResult result) {
			// The result is ignored, so the countdown stays at 30 seconds however high the score
			// climbs.
			return 30.0f;
		}

		public App.Models.Environment.BasketMovement GetBasketMovement(App.Models.GameResult result) {
			return App.Models.Environment.BasketMovement.None;
		}

		public void HandleBallDidPassHoop(App.Models.GameConfig config, App.Models.GameResult result, Ball.Mode mode, int collisions) { }
    }
}
