// Stand-in for the Unity engine's device and player side (Screen, Time, Input, TouchScreenKeyboard, Application,
// SystemInfo, PlayerPrefs, Debug, Profiler): each returns what the host sets; PlayerPrefs keeps its values in memory.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Error raised by the engine.
    /// </summary>
    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Screen size in pixels, as the host sets it.
    /// </summary>
    public static class Screen
    {
        public static int width { get; set; }
        public static int height { get; set; }
        public static float dpi { get; set; }
        public static int sleepTimeout { get; set; }
    }

    /// <summary>
    /// Values for <see cref="Screen.sleepTimeout"/>.
    /// </summary>
    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    /// <summary>
    /// Frame timing, as the host sets it.
    /// </summary>
    public static class Time
    {
        public static int frameCount { get; set; }
        public static float smoothDeltaTime { get; set; }
    }

    /// <summary>
    /// Keys of the keyboard (the engine's numbering).
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    /// <summary>
    /// One finger on the touch screen.
    /// </summary>
    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    /// <summary>
    /// Input device. The host sets the pointer position (pixels, origin bottom-left), the touches, and the
    /// buttons and keys held this frame (<see cref="SetMouseButton"/>, <see cref="SetKey"/>), and calls
    /// <see cref="EndFrame"/> after each frame: a key is "down" on the first frame it is held.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<int> s_buttons = new HashSet<int>();
        private static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_lastKeys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        public static Touch[] touches { get; set; } = new Touch[0];

        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetMouseButton(int button)
        {
            return s_buttons.Contains(button);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_keys.Contains(key) && !s_lastKeys.Contains(key);
        }

        /// <summary>
        /// Host: whether the mouse button (0 = left, the finger on a phone) is held this frame.
        /// </summary>
        public static void SetMouseButton(int button, bool held)
        {
            if (held) s_buttons.Add(button); else s_buttons.Remove(button);
        }

        /// <summary>
        /// Host: whether the key is held this frame.
        /// </summary>
        public static void SetKey(KeyCode key, bool held)
        {
            if (held) s_keys.Add(key); else s_keys.Remove(key);
        }

        /// <summary>
        /// Host: ends the frame; the keys held now are those of the previous frame.
        /// </summary>
        public static void EndFrame()
        {
            s_lastKeys.Clear();
            s_lastKeys.UnionWith(s_keys);
        }
    }

    /// <summary>
    /// Kinds of on-screen keyboard.
    /// </summary>
    public enum TouchScreenKeyboardType
    {
        Default = 0,
    }

    /// <summary>
    /// On-screen keyboard. <see cref="Open"/> shows it (<see cref="visible"/>); the host types into
    /// <see cref="current"/>'s <see cref="text"/> and closes it with <see cref="Close"/>.
    /// </summary>
    public class TouchScreenKeyboard
    {
        private TouchScreenKeyboard(string text)
        {
            this.text = text;
        }

        public static bool visible { get; private set; }

        /// <summary>
        /// Host: the keyboard last opened.
        /// </summary>
        public static TouchScreenKeyboard current { get; private set; }

        public string text { get; set; }

        public bool wasCanceled { get; private set; }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection,
            bool multiline, bool secure)
        {
            current = new TouchScreenKeyboard(text ?? string.Empty);
            visible = true;
            return current;
        }

        /// <summary>
        /// Host: hides the keyboard, typed text kept or cancelled.
        /// </summary>
        public void Close(bool canceled)
        {
            wasCanceled = canceled;
            if (current == this)
            {
                visible = false;
            }
        }
    }

    /// <summary>
    /// Platforms the player runs on (the engine's numbering).
    /// </summary>
    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        WP8Player = 21,
    }

    /// <summary>
    /// The running player: platform and folders as the host sets them.
    /// </summary>
    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static string dataPath { get; set; } = string.Empty;
        public static string streamingAssetsPath { get; set; } = string.Empty;
        public static string persistentDataPath { get; set; } = string.Empty;

        /// <summary>
        /// Host: set once the game asked to quit.
        /// </summary>
        public static bool quitRequested { get; private set; }

        public static void Quit()
        {
            quitRequested = true;
        }
    }

    /// <summary>
    /// Facts about the device, as the host sets them (this machine's where it knows them).
    /// </summary>
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get; set; } = Environment.MachineName;
        public static string deviceModel { get; set; } = string.Empty;
        public static string graphicsDeviceName { get; set; } = string.Empty;
        public static string graphicsDeviceVendor { get; set; } = string.Empty;
        public static int graphicsMemorySize { get; set; }
        public static int maxTextureSize { get; set; } = 4096;
        public static string operatingSystem { get; set; } = Environment.OSVersion.ToString();
        public static int processorCount { get; set; } = Environment.ProcessorCount;
        public static string processorType { get; set; } = string.Empty;
        public static int systemMemorySize { get; set; } = (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
    }

    /// <summary>
    /// Player preferences, kept in memory.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

        public static bool HasKey(string key)
        {
            lock (s_values) return s_values.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            lock (s_values) return s_values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            lock (s_values) return s_values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            lock (s_values) s_values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            lock (s_values) s_values[key] = value;
        }

        public static void Save()
        {
        }
    }

    /// <summary>
    /// Log output, written to the console.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }

    /// <summary>
    /// Memory figures.
    /// </summary>
    public static class Profiler
    {
        public static uint GetTotalAllocatedMemory()
        {
            return (uint)GC.GetTotalMemory(false);
        }
    }
}
