// Stand-in for Unity's device classes (Input, KeyCode, Screen, SystemInfo) and platform enums: plain settable state.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, WebGLPlayer = 17 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum IMECompositionMode { Auto, On, Off }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        O = 111, X = 120, KeypadEnter = 271, CapsLock = 301,
        Mouse0 = 323
    }

    // Key and button presses are set by the host or a test (Press); a press counts as "down" in the next frame run.
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>();
        static string typed = "";
        static int typedFrame = -1;

        public static Vector3 mousePosition { get; set; }
        public static IMECompositionMode imeCompositionMode { get; set; }

        public static string inputString
        {
            get => typedFrame == Time.frameCount ? typed : "";
            set { typed = value ?? ""; typedFrame = Time.frameCount + 1; }
        }

        public static void Press(KeyCode key) { held.Add(key); downFrame[key] = Time.frameCount + 1; }

        /// <summary>
        /// No key is ever released, since the stub has no release call: GetKey stays true until
        /// ResetState, where in Unity it turns false when the key goes up.
        /// </summary>
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => downFrame.TryGetValue(key, out int f) && f == Time.frameCount;
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

        internal static void ResetState()
        {
            held.Clear(); downFrame.Clear();
            typed = ""; typedFrame = -1; mousePosition = Vector3.zero; imeCompositionMode = IMECompositionMode.Auto;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        /// <summary>
        /// fullScreen is ignored and the size changes at once; Unity also applies the window mode
        /// and makes the switch when the current frame ends.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullScreen) { width = w; height = h; }
        internal static void ResetState() => SetResolution(1280, 720, false);
    }

    public static class SystemInfo
    {
        public static string operatingSystem => RuntimeInformation.OSDescription;
        /// <summary>
        /// A fixed value here; Unity reports the device's own model.
        /// </summary>
        public static string deviceModel => "PC";
        public static string deviceUniqueIdentifier
        {
            get
            {
                // The identifier comes from the machine name alone, so renaming the machine
                // changes it; Unity builds it from hardware identifiers.
                byte[] h = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName));
                return Convert.ToHexString(h).ToLowerInvariant();
            }
        }
    }
}

namespace UnityEngine
{
    // Called by EngineHost.Reset: puts the device, random and physics state back to its start values.
    internal static class DeviceState
    {
        internal static void Reset()
        {
            Random.ResetState(); Input.ResetState(); Screen.ResetState(); Microphone.ResetState(); Physics.ResetState();
        }
    }
}
