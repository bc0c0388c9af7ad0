// Stand-in for UnityEngine's Application, Screen, Handheld and Debug (the engine cannot be had
// here): a release build of the iOS player on a 750x1334 phone; logs and vibrations go to the
// console.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        tvOS = 31,
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown,
    }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.IPhonePlayer; } }

        /// <summary>English, unless the environment variable GAME_LANGUAGE names another SystemLanguage.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                // Unity reports the device's own language setting, while this stub reads only the
                // environment variable.
                string name = System.Environment.GetEnvironmentVariable("GAME_LANGUAGE");
                if (!string.IsNullOrEmpty(name) && Enum.TryParse(name, true, out SystemLanguage language) && Enum.IsDefined(typeof(SystemLanguage), language))
                    return language;
                return SystemLanguage.English;
            }
        }

        public static int targetFrameRate { get; set; } = -1;
        public static string identifier { get { return "io.teltavio.dunkz"; } }

        /// <summary>The environment variable GAME_DATA_PATH when set, else ~/.local/share/Game.</summary>
        public static string persistentDataPath
        {
            get
            {
                // On an iOS device Unity gives the app's own Documents folder, while this stub
                // uses the variable or the home folder path.
                string path = System.Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (!string.IsNullOrEmpty(path))
                    return path;
                string home = System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile);
                return Path.Combine(home, ".local", "share", "Game");
            }
        }

        /// <summary>Sets EngineHost.QuitRequested (the host ends its loop) and sends OnApplicationQuit.</summary>
        public static void Quit()
        {
            if (EngineHost.QuitRequested)
                return;
            EngineHost.QuitRequested = true;
            Console.WriteLine("[Application] Quit");
            EngineHost.SendApplicationQuit();
        }
    }

    public static class Screen
    {
        public static int width { get { return 750; } }
        public static int height { get { return 1334; } }
        public static Rect safeArea { get { return new Rect(0f, 0f, width, height); } }
    }

    public static class Handheld
    {
        public static void Vibrate() { Console.WriteLine("[Handheld] Vibrate"); }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return false; } }

        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
    }
}
