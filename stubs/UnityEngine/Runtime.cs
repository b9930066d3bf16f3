// Stand-in for the Unity engine (Time, Input, Debug, Application, Screen, Random, inspector attributes): not Unity's code; a plain deterministic replacement.
using System;

namespace UnityEngine
{
    /// <summary>Game time: each frame advances it by 1/60 s times timeScale.</summary>
    public static class Time
    {
        public static float time { get { return (float)Engine.TimeNow; } }

        public static float deltaTime { get { return Engine.DeltaTime; } }

        public static float timeSinceLevelLoad { get { return (float)Engine.LevelTime; } }

        public static float timeScale
        {
            get { return Engine.TimeScale; }
            set { Engine.TimeScale = value < 0f ? 0f : value; }
        }
    }

    /// <summary>The pointer (mouse button 0 / one finger) driven by EngineHost.</summary>
    public static class Input
    {
        public static Vector3 mousePosition { get { return Engine.PointerPosition; } }

        public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.PointerDownFrame; }
    }

    /// <summary>Prints to the console and appends to EngineHost.Output.</summary>
    public static class Debug
    {
        public static void Log(object message) { Engine.Print(Text(message)); }

        public static void LogWarning(object message) { Engine.Print(Text(message)); }

        public static void LogError(object message) { Engine.Print(Text(message)); }

        public static void LogException(Exception exception)
        {
            Engine.Print(exception == null ? "Null" : exception.GetType().Name + ": " + exception.Message + Environment.NewLine + exception.StackTrace);
        }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
    }

    public static class Application
    {
        /// <summary>No browser here: the URL is recorded in EngineHost.OpenedUrls and printed as "[url] ...".</summary>
        public static void OpenURL(string url)
        {
            Engine.OpenedUrls.Add(url);
            Debug.Log("[url] " + url);
        }
    }

    /// <summary>A fixed portrait screen.</summary>
    public static class Screen
    {
        public static int width { get { return 750; } }

        public static int height { get { return 1334; } }
    }

    /// <summary>Seeded with a fixed value by EngineHost.Reset.</summary>
    public static class Random
    {
        /// <summary>min inclusive, max exclusive; min when max &lt;= min.</summary>
        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            return Engine.Rng.Next(min, max);
        }

        /// <summary>Between min and max, both inclusive.</summary>
        public static float Range(float min, float max)
        {
            return min + (float)Engine.Rng.NextDouble() * (max - min);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    /// <summary>AddComponent adds the named components first when the object lacks them.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }
}
