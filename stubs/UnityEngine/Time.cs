// Stand-in for the Unity engine, which is not rebuilt: only the members this project calls, with plain behaviour so its code runs.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>Advanced by EngineLoop.RunFrame.</summary>
    public static class Time
    {
        internal static double mTime, mUnscaledTime;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        public static float deltaTime { get; internal set; }

        public static float unscaledDeltaTime { get; internal set; }

        public static int frameCount { get; internal set; }

        public static float time
        {
            get { return (float)mTime; }
        }

        /// <summary>
        /// Always equal to time here; in Unity it restarts at each level load.
        /// </summary>
        public static float timeSinceLevelLoad
        {
            get { return (float)mTime; }
        }

        public static float unscaledTime
        {
            get { return (float)mUnscaledTime; }
        }

        public static float realtimeSinceStartup
        {
            // Frame-advanced unscaled time, not the wall clock as in Unity.
            get { return (float)mUnscaledTime; }
        }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp01(t);
        }

        public static float Clamp(float value, float min, float max)
        {
            return Math.Clamp(value, min, max);
        }

        public static float Clamp01(float value)
        {
            return Math.Clamp(value, 0f, 1f);
        }

        public static float Abs(float value)
        {
            return Math.Abs(value);
        }

        public static int Abs(int value)
        {
            return Math.Abs(value);
        }
    }

    public static class Random
    {
        /// <summary>
        /// Fixed seed 1, so every run repeats the same numbers.
        /// </summary>
        internal static System.Random mRandom = new System.Random(1);

        /// <summary>max excluded.</summary>
        public static int Range(int min, int max)
        {
            return max > min ? mRandom.Next(min, max) : min;
        }

        public static float Range(float min, float max)
        {
            return min + (float)mRandom.NextDouble() * (max - min);
        }
    }

    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Space, Escape, Return, LeftArrow, RightArrow, UpArrow, DownArrow
    }

    public static class Input
    {
        internal static HashSet<KeyCode> mKeys = new HashSet<KeyCode>();

        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key)
        {
            return mKeys.Contains(key);
        }

        /// <summary>Stand-in only: holds or lets go of a key.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                mKeys.Add(key);
            }
            else
            {
                mKeys.Remove(key);
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed size, not the real screen size as in Unity.
        /// </summary>
        public static int width = 1280, height = 720;
    }

    /// <summary>Each message is a line on standard output.</summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public enum FogMode
    {
        Linear = 1
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor;
        public static FogMode fogMode;
        public static float fogStartDistance, fogEndDistance;
    }

    public static class Application
    {
        public static string loadedLevelName = "Main";
        public static string persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
    }
}
