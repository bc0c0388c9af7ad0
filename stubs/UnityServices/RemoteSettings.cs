// Stand-in for Unity's UnityEngine.RemoteSettings (the service cannot be had here): no remote values ever arrive,
// so each getter returns the default the caller passes and Updated is never raised.
namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated;

        public static int GetInt(string key, int defaultValue)
        {
            return defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return defaultValue;
        }
    }
}
