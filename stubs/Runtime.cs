// Stand-in of the engine: input, time, logging, preferences, screen, application and attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { Space, E, Escape, LeftShift, RightShift, Mouse0 }

    public static class Input
    {
        /// <summary>
        /// Set by the host: the keys (KeyCode names) and named buttons held in this frame, and
        /// each axis's value.
        /// </summary>
        public static readonly HashSet<string> Held = new HashSet<string>();
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        private static HashSet<string> heldBefore = new HashSet<string>();

        public static bool anyKeyDown => Held.Any(Down);

        public static bool GetKey(KeyCode key) => Held.Contains(key.ToString());
        public static bool GetKeyDown(KeyCode key) => Down(key.ToString());
        public static bool GetButtonDown(string buttonName) => Down(buttonName);
        /// <summary>
        /// GetAxis returns the raw value with no smoothing, unlike Unity's, and an axis that was
        /// never set gives 0 here where Unity throws.
        /// </summary>
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);
        public static float GetAxisRaw(string axisName) => Axes.TryGetValue(axisName, out float v) ? v : 0f;

        // "Down" is true on the first frame of a hold.
        private static bool Down(string name) => Held.Contains(name) && !heldBefore.Contains(name);
        internal static void EndFrame() => heldBefore = new HashSet<string>(Held);
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime => Engine.FrameTime * timeScale;
        /// <summary>
        /// fixedDeltaTime is the frame time and cannot be set, unlike Unity's separately settable
        /// fixed step.
        /// </summary>
        public static float fixedDeltaTime => Engine.FrameTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }

    public static class Application
    {
        public static void Quit() => Engine.HasQuit = true;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed size here, whereas Unity reports the real window or screen size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    /// <summary>
    /// Floats by key; Save writes them to Engine.PrefsFile, which is read again after a restart.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, float> values;

        private static Dictionary<string, float> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, float>();
                    if (File.Exists(Engine.PrefsFile))
                    {
                        foreach (var line in File.ReadAllLines(Engine.PrefsFile).Select(l => l.Split('=')))
                        {
                            values[line[0]] = float.Parse(line[1], CultureInfo.InvariantCulture);
                        }
                    }
                }
                return values;
            }
        }

        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out float v) ? v : defaultValue;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void Save()
        {
            File.WriteAllLines(Engine.PrefsFile, Values.Select(p => p.Key + "=" + p.Value.ToString("R", CultureInfo.InvariantCulture)));
        }

        public static void DeleteAll()
        {
            values = new Dictionary<string, float>();
            File.Delete(Engine.PrefsFile);
        }

        internal static void Forget() => values = null;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextArea : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenu : Attribute
    {
        public string menuName { get; set; }
    }
}
