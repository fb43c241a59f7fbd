// Stand-in for the Unity engine, which is not rebuilt: only the members this project calls, with plain behaviour so its code runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Reads from Resources/ beside the program. Prefabs are assets: not in the scene, no messages.</summary>
    public static class Resources
    {
        static Dictionary<string, Type> mTypes;

        /// <summary>A GameObject from path.prefab, a TextAsset from path.json, a blank Sprite or AudioClip
        /// named after the path; null when the file is missing.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (typeof(T) == typeof(Sprite) || typeof(T) == typeof(AudioClip))
            {
                T blank = (T)Activator.CreateInstance(typeof(T));
                blank.name = path;
                return blank;
            }
            if (typeof(T) == typeof(TextAsset))
            {
                return File.Exists(file + ".json") ? new TextAsset { name = path, text = File.ReadAllText(file + ".json") } as T : null;
            }
            return File.Exists(file + ".prefab") ? LoadPrefab(File.ReadAllLines(file + ".prefab"), Path.GetFileName(path)) as T : null;
        }

        /// <summary>One line per object: "." for the root, then paths from it; "path : Type Type" adds components.</summary>
        static GameObject LoadPrefab(string[] lines, string name)
        {
            Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
            GameObject Get(string path)
            {
                if (!made.TryGetValue(path, out GameObject go))
                {
                    int i = path.LastIndexOf('/');
                    go = made[path] = new GameObject(path == "." ? name : path.Substring(i + 1));
                    if (path != ".")
                    {
                        go.transform.parent = Get(i < 0 ? "." : path.Substring(0, i)).transform;
                    }
                }
                return go;
            }
            EngineLoop.mLoading = true;
            try
            {
                foreach (string[] parts in lines.Where(l => l.Trim() != "").Select(l => l.Split(':')))
                {
                    GameObject go = Get(parts[0].Trim());
                    foreach (string type in parts.Skip(1).SelectMany(p => p.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
                    {
                        go.AddComponent(FindType(type), false);
                    }
                }
                return Get(".");
            }
            finally
            {
                EngineLoop.mLoading = false;
            }
        }

        static Type FindType(string name)
        {
            mTypes ??= AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a == typeof(Component).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine"))
                .SelectMany(a => a.GetTypes()).Where(typeof(Component).IsAssignableFrom)
                .GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());
            return mTypes.TryGetValue(name, out Type t) ? t : throw new Exception("Unknown component type " + name);
        }
    }
}
