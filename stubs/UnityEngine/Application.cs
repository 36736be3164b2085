// Stand-in for UnityEngine.Application: the data folders, the platform (the game's Android target), scene loading and quitting.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        /// <summary>
        /// Always Android here. Unity reports the platform the game is really running on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isPlaying => true;
        /// <summary>
        /// Fixed here. Unity reports the device's actual reachability.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        // GAME_DATA_PATH if set, else a folder under the system temp directory; the other folders live inside it.
        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "game-data");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string temporaryCachePath => Folder("Cache");
        public static string dataPath => Folder("Data");
        public static string streamingAssetsPath => Folder("Data/StreamingAssets");

        static string Folder(string sub) => Directory.CreateDirectory(Path.Combine(persistentDataPath, sub)).FullName;

        public static void LoadLevel(string name) => EngineHost.QueueLoad(name, false, null);
        public static void LoadLevelAdditive(string name) => EngineHost.QueueLoad(name, true, null);
        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation();
            EngineHost.QueueLoad(name, false, op);
            return op;
        }

        /// <summary>
        /// Only logs the address, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
        public static void Quit() => EngineHost.Quit();
    }
}
