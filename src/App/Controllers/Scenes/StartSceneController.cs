/*
 * Routes the first scene: Awake warms up AppManager, and Start sends players who have seen the
 * tutorial to Home and everyone else straight into Game with a default GameConfig.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using App.Models;
using App.Appendix;

namespace App.Controllers.Scenes
{
    public class StartSceneController : MonoBehaviour
    {
        // MARK: - Controller lifecycle

        private void Awake()
        {
            AppManager.Instance.Warmup();
        }

        void Start()
        {
            // Track screen
            GameAnalytics.TrackScreen("Start");

            // Start playing or first tutorial
            if (Player.Instance.TutoSeen) {
                SceneManager.LoadScene("Home");
            } else {
                Bridge<GameConfig>.TransferTo(Transition.HomeToGame, new GameConfig());
                SceneManager.LoadScene("Game");
            }
        }
    }
}
