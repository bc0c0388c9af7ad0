using UnityEngine;

/// <summary>
/// One shared component per type. The first read of Instance finds the one already in the scene,
/// or else makes it on a new object named after the type, kept across scene loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T mInstance;

    public static T Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<T>();

                if (mInstance == null)
                {
                    // AddComponent runs the component's Awake before mInstance is set, so an Awake
                    // must not read its own Instance.
                    var singleton = new GameObject(typeof(T).Name);
                    mInstance = singleton.AddComponent<T>();
                    DontDestroyOnLoad(singleton);
                }
            }

            return mInstance;
        }
    }
}
