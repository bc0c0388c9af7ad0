// Stand-in for UnityEngine.SceneManagement (the engine cannot be had here): scenes are built by code
// that the host registers. Loading one destroys the active scene's objects (all but DontDestroyOnLoad
// ones and prefab assets), runs the builder, then calls Awake/OnEnable on what it built.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
    }

    public struct Scene
    {
        private readonly string mName;
        private readonly int mBuildIndex;

        internal Scene(string name, int buildIndex)
        {
            mName = name;
            mBuildIndex = buildIndex;
        }

        public string name { get { return mName; } }
    }

    public static class SceneManager
    {
        private static readonly List<KeyValuePair<string, Action>> sScenes = new List<KeyValuePair<string, Action>>();
        private static Scene sActiveScene = new Scene(null, -1);
        private static string sPendingScene;

        /// <summary>Raised after a load, with the previous and the new scene.</summary>
        public static event Action<Scene, Scene> activeSceneChanged;

        /// <summary>Host API: registering a name again replaces its builder.</summary>
        public static void RegisterScene(string name, Action build)
        {
            int index = sScenes.FindIndex(s => s.Key == name);
            if (index >= 0)
                sScenes[index] = new KeyValuePair<string, Action>(name, build);
            else
                sScenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static Scene GetActiveScene() { return sActiveScene; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        /// <summary>At the end of the current frame when called during one, else at once.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (sScenes.FindIndex(s => s.Key == sceneName) < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (EngineHost.sInFrame)
                sPendingScene = sceneName;
            else
                Load(sceneName);
        }

        internal static void RunPendingLoad()
        {
            if (sPendingScene == null)
                return;
            string sceneName = sPendingScene;
            sPendingScene = null;
            Load(sceneName);
        }

        internal static void ResetState()
        {
            sPendingScene = null;
            sActiveScene = new Scene(null, -1);
        }

        private static void Load(string sceneName)
        {
            int index = sScenes.FindIndex(s => s.Key == sceneName);
            bool wasInFrame = EngineHost.sInFrame;
            // Loads asked for while this one runs wait for the end of the next frame.
            EngineHost.sInFrame = true;
            try
            {
                EngineHost.TearDownScene();
                Scene previous = sActiveScene;
                sActiveScene = new Scene(sceneName, index);
                EngineHost.sBuilding++;
                try
                {
                    sScenes[index].Value();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                finally
                {
                    EngineHost.sBuilding--;
                }
                EngineHost.RefreshAll();
                try
                {
                    activeSceneChanged?.Invoke(previous, sActiveScene);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            finally
            {
                EngineHost.sInFrame = wasInFrame;
            }
        }
    }
}
