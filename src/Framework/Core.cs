/*
 * Supplies the shared plumbing. It has two lazy singletons: one for plain classes, and one that
 * creates a named GameObject carrying the component. It also has a system base whose public
 * lifecycle calls forward to overridable hooks, plus small listener interfaces and helpers.
 */
using System;
using UnityEngine;

public class SingletonNoMono<T> where T : class, new()
{
    private static T mInstance;

    public static T Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new T();
            }
            return mInstance;
        }
    }
}

public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T mInstance;

    public static T Instance
    {
        get
        {
            if (mInstance == null)
            {
                // The instance is made on first access by adding the component to a new object;
                // nothing here looks for an existing one.
                mInstance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return mInstance;
        }
    }
}

public class SystemBase
{
    public void Init() { OnSystemInit(); }
    public void Update(float deltaTime) { OnSystemUpdate(deltaTime); }
    public void LateUpdate(float deltaTime) { OnSystemLateUpdate(deltaTime); }
    public void Destroy() { OnSystemDestroy(); }

    protected virtual void OnSystemInit() { }
    protected virtual void OnSystemUpdate(float deltaTime) { }
    protected virtual void OnSystemLateUpdate(float deltaTime) { }
    protected virtual void OnSystemDestroy() { }
}

public interface IUpdateRealTime
{
    void UpdateRealTime(DateTime nowTime);
}

public interface IUpdateInfo
{
    void UpdatePlayerInfo(RCPlayerData pd);
}

public static class MathLib
{
    /// <summary>
    /// Returns x squared, so 0.5 gives 0.25.
    /// </summary>
    public static float Parabola_Default_UP(float x) { return x * x; }
}

public static class ObjectLoader
{
    public static Sprite GetSpriteBySpriteHolder(string path) { return Resources.Load<Sprite>(path); }
}
