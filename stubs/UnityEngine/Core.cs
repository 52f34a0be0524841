// Stand-in for the Unity engine: time, the log, saved preferences kept in memory, and the
// attributes the scripts carry.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public static class Time {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);

        /// <summary>
        /// Empty here, while Unity draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) {
        }
    }

    public static class PlayerPrefs {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute {
        /// <summary>
        /// The text is dropped, while Unity shows it as the field's Inspector tooltip.
        /// </summary>
        public TooltipAttribute(string tooltip) {
        }
    }
}
