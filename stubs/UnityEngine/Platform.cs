// Stand-in for Unity: the platform side - Application, Screen, Input, PlayerPrefs, Debug, the Android bridge
// (AndroidJavaClass/Object, handed to StandIn.Activity), Microphone (no device), Gizmos and Caching.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static RuntimePlatform platform => StandIn.Platform;
        public static string persistentDataPath => Folder("persistent");
        public static string streamingAssetsPath => Folder("streaming");
        public static string dataPath => Folder("data");
        static string Folder(string n)
        {
            string p = Path.Combine(StandIn.DataFolder, n);
            Directory.CreateDirectory(p);
            return p.Replace('\\', '/');
        }
        // The network is StandIn.Web: unset means no network.
        public static NetworkReachability internetReachability =>
            StandIn.Web == null ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Does nothing here, whereas a Unity player quits the application.
        /// </summary>
        public static void Quit() { }
        public static void LoadLevel(string n) => SceneManager.LoadScene(n);
    }

    public static class Screen
    {
        public static int width => StandIn.ScreenWidth;
        public static int height => StandIn.ScreenHeight;
    }

    public enum KeyCode { None = 0, Escape = 27, R = 114 }

    public static class Input
    {
        static bool prev, up;
        internal static void NewFrame() { up = prev && !StandIn.MouseButton; prev = StandIn.MouseButton; }
        internal static void Reset() { prev = up = false; }
        public static Vector3 mousePosition => StandIn.MousePosition;
        public static bool GetMouseButton(int b) => b == 0 && StandIn.MouseButton;
        public static bool GetMouseButtonUp(int b) => b == 0 && up;
        /// <summary>
        /// Always false here, whereas Unity reports the key going down during that frame.
        /// </summary>
        public static bool GetKeyDown(KeyCode k) => false;
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string k) => values.TryGetValue(k, out var v) && v is int i ? i : 0;
        public static string GetString(string k) => values.TryGetValue(k, out var v) && v is string s ? s : "";
        public static bool HasKey(string k) => values.ContainsKey(k);
        public static void SetInt(string k, int v) => values[k] = v;
        public static void SetString(string k, string v) => values[k] = v ?? "";
    }

    public interface ILogger { bool logEnabled { get; set; } }

    public static class Debug
    {
        sealed class Logger : ILogger { public bool logEnabled { get; set; } = true; }
        public static ILogger unityLogger { get; } = new Logger();
        public static void Log(object m) { if (unityLogger.logEnabled) Console.WriteLine(m); }
        public static void LogWarning(object m) { if (unityLogger.logEnabled) Console.WriteLine("Warning: " + m); }
        public static void LogError(object m) { if (unityLogger.logEnabled) Console.Error.WriteLine("Error: " + m); }
        // Exceptions thrown by the game's messages, coroutines and callbacks are printed and the frame goes on, as in Unity.
        internal static void LogException(Exception e) => Console.Error.WriteLine("Exception: " + e);
    }

    // currentActivity.Call(method, args) goes to StandIn.Activity.
    public class AndroidJavaObject : IDisposable
    {
        internal string className;
        internal bool activity;
        internal AndroidJavaObject() { }
        public void Call(string m, params object[] a) { if (activity) StandIn.Activity?.Invoke(m, a); }
        public T GetStatic<T>(string f)
        {
            if (className == "com.unity3d.player.UnityPlayer" && f == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject { activity = true };
            return default;
        }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string c) { className = c; }
    }

    // No recording device.
    public sealed class Microphone
    {
        public static string[] devices => new string[0];
        public static AudioClip Start(string d, bool l, int s, int f) { Debug.LogError("Microphone: no device"); return null; }
        public static void End(string d) { }
        public static int GetPosition(string d) => 0;
        public static bool IsRecording(string d) => false;
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 a, Vector3 b) { }
    }

    public sealed class Caching
    {
        public static bool ClearCache() => true;
    }
}
