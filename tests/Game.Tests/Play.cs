/*
 * Resets the engine loop and every static singleton, then boots the game by adding a GameMain
 * component and running one frame. Later calls advance whole frames and send pointer events to
 * objects found by path, each followed by a frame. Console output from each Start is captured into
 * Log. Tests run one at a time because all of this state is static.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the player does: a fresh start scene, frames, and pointer events.
/// </summary>
public static class Play
{
    /// <summary>
    /// Assigned only in Start, so reading Log before the first Start throws.
    /// </summary>
    static StringWriter mLog;

    public static string Log { get { return mLog.ToString(); } }

    public static void Start(string netTime = "2026-12-13 12:00", bool keepData = false, Action<RCPlayerData> before = null)
    {
        EngineLoop.Reset();
        // Clears a static mInstance on each type and on any generic base whose first type argument
        // is that type, so singletons built in an earlier test are not reused.
        foreach (Type type in typeof(GameMain).Assembly.GetTypes())
        {
            if (type.ContainsGenericParameters)
            {
                continue;
            }
            ClearInstance(type);
            for (Type b = type.BaseType; b != null; b = b.BaseType)
            {
                if (b.IsGenericType && b.GetGenericArguments()[0] == type)
                {
                    ClearInstance(b);
                }
            }
        }
        // With keepData the previous persistentDataPath stays, so data saved by an earlier Start
        // is read again. Otherwise each run gets a new temp folder.
        if (!keepData)
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        }
        Environment.SetEnvironmentVariable("NET_TIME", netTime);
        mLog = new StringWriter();
        Console.SetOut(mLog);
        // Runs after the reset but before GameMain exists, so values set here are in place when
        // the game starts.
        if (before != null)
        {
            before(RCPlayerData.Instance);
        }
        new GameObject("GameMain").AddComponent<GameMain>();
        EngineLoop.RunFrame();
    }

    static void ClearInstance(Type type)
    {
        // DeclaredOnly makes each type in a hierarchy clear only its own field.
        FieldInfo field = type.GetField("mInstance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
        if (field != null)
        {
            field.SetValue(null, null);
        }
    }

    public static void Wait(float seconds)
    {
        // Assumes 60 frames per second and rounds, so 0.05 s runs 3 frames and 6.1 s runs 366.
        for (int i = 0, iMax = (int)Math.Round(seconds * 60); i < iMax; i++)
        {
            EngineLoop.RunFrame();
        }
    }

    public static GameObject Find(string path)
    {
        return GameObject.Find(path);
    }

    public static void Click(string path) { Pointer(path, "click"); }

    public static void Down(string path) { Pointer(path, "down"); }

    public static void Up(string path) { Pointer(path, "up"); }

    static void Pointer(string path, string kind)
    {
        Assert.True(EngineLoop.Pointer(GameObject.Find(path), kind), "no active object at " + path);
        EngineLoop.RunFrame();
    }

    public static T Page<T>() where T : UIBoxBase
    {
        return GameStateManager.Instance.pCurrentGS.GetUIPage<T>();
    }

    public static void SetSwitch(string name, int value)
    {
        var switches = (Dictionary<string, int>)typeof(SystemCaller).GetField("mSwitches", BindingFlags.Instance | BindingFlags.NonPublic)
            .GetValue(SingletonNoMono<SystemCaller>.Instance);
        switches[name] = value;
    }
}
