/*
 * Contract for per-mode rules: whether buzzer time and chances are allowed, the time mode and
 * environment, the countdown and basket movement derived from a result, and how a ball passing the
 * hoop is handled given its mode and collision count.
 */
using UnityEngine;
using System;
using App.Models;

namespace App.Controllers.Logic
{
  public interface GameModeCoordinator
  {
    bool AllowBuzzerTime();
    bool AllowChance();
    TimeMode.Type GetTimeMode();
    App.Models.Environment GetEnvironment();
    float GetCountdownTime(GameResult result);
    App.Models.Environment.BasketMovement GetBasketMovement(GameResult result);
    void HandleBallDidPassHoop(GameConfig config, GameResult result, Ball.Mode mode, int collisions);
  }
}
