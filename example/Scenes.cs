using UnityEngine.SceneManagement;

namespace Example
{
    /// <summary>
    /// A builder for each scene the game loads, and the prefab assets its code instantiates, as the
    /// scene and prefab files would hold them.
    /// </summary>
    public static partial class Scenes
    {
        private static bool sRegistered;

        public static void Register()
        {
            if (sRegistered)
                return;
            sRegistered = true;

            // Prefabs first: the data files name some of them (the ball skins' prefabs).
            MakeMenuPrefabs();
            MakeGamePrefabs();

            SceneManager.RegisterScene("Start", BuildStart);
            SceneManager.RegisterScene("Home", BuildHome);
            SceneManager.RegisterScene("Missions", BuildMissions);
            SceneManager.RegisterScene("Balls", BuildBalls);
            SceneManager.RegisterScene("Game", BuildGame);
            SceneManager.RegisterScene("GameOver", BuildGameOver);
        }
    }
}
