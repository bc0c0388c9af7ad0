/*
 * Game-mode screen contract: set up once from a config, then redraw results and the countdown.
 */
namespace App.Components.UI {
  public interface GameModeUI {
    void Setup(App.Models.GameConfig config);
    void Refresh(App.Models.GameResult result, bool animated);
    void RefreshCountdown(float remainingTime, float totalTime, bool animated = true);
  }
}
