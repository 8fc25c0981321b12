// Stand-in for UnityEngine.Application (with RuntimePlatform, NetworkReachability, SystemLanguage): folders of the run, platform facts, the log event fed by Debug; OpenURL and Quit are recorded in EngineHost.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        static string persistentPath;

        static Application() => Debug.messageLogged += (condition, stackTrace, type) => logMessageReceived?.Invoke(condition, stackTrace, type);

        /// <summary>
        /// Unity gives a per-company and per-product folder, but here it is
        /// UNITY_PERSISTENT_DATA_PATH or a fixed subfolder of the temp path, created and cached on
        /// first read.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                if (persistentPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                    persistentPath = string.IsNullOrEmpty(env) ? Path.Combine(Path.GetTempPath(), "game-persistent") : env;
                    Directory.CreateDirectory(persistentPath);
                }
                return persistentPath;
            }
        }

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Data");

        /// <summary>
        /// These are fixed values whatever the machine: WindowsPlayer, never the editor, LAN
        /// reachability and English.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;

        public static bool isPlaying => true;

        public static bool isEditor => false;

        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        public static SystemLanguage systemLanguage => SystemLanguage.English;

        public static bool runInBackground { get; set; }

        public static void OpenURL(string url) => EngineHost.OpenedUrls.Add(url);

        public static void Quit() => EngineHost.QuitRequested = true;
    }
}
