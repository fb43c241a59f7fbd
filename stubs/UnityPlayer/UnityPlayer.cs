// Stand-in for the Unity player, which is not rebuilt: it builds the start scene and runs frames, driven by commands typed on standard input.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class UnityPlayer
{
    static KeyCode mKey;

    /// <summary>Commands, one a line: wait S, key K, key, click/down/up PATH, show PATH, state, quit.</summary>
    public static void Main()
    {
        new GameObject("GameMain").AddComponent<GameMain>();
        EngineLoop.RunFrame();
        string line;
        while ((line = Console.ReadLine()?.Trim()) != null && line != "quit")
        {
            string[] words = line.Split(' ', 2);
            string arg = words.Length > 1 ? words[1].Trim() : "";
            try
            {
                Run(words[0], arg);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e);
            }
        }
    }

    static void Run(string command, string arg)
    {
        switch (command)
        {
            case "wait":
                // One frame per sixtieth of a second: "wait 0.5" runs 30 frames.
                for (int i = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) * 60); i > 0; i--)
                {
                    EngineLoop.RunFrame();
                }
                break;
            case "key":
                // Lets go of the previous key first, so at most one key is held. A bare "key"
                // releases it.
                Input.SetKey(mKey, false);
                mKey = arg == "" ? KeyCode.None : Enum.Parse<KeyCode>(arg, true);
                Input.SetKey(mKey, mKey != KeyCode.None);
                break;
            case "click":
            case "down":
            case "up":
                if (!EngineLoop.Pointer(GameObject.Find(arg), command))
                {
                    Console.WriteLine("no active object at " + arg);
                    break;
                }
                EngineLoop.RunFrame();
                break;
            case "show":
                GameObject go = GameObject.Find(arg);
                if (go == null)
                {
                    Console.WriteLine("no active object at " + arg);
                    break;
                }
                Show(go.transform, 0);
                break;
            case "state":
                Console.WriteLine(FormattableString.Invariant($"timeScale {Time.timeScale}"));
                Color c = RenderSettings.fogColor;
                Console.WriteLine(FormattableString.Invariant($"fog {(RenderSettings.fog ? "on" : "off")} {RenderSettings.fogMode} colour {c.r:0.###} {c.g:0.###} {c.b:0.###} {c.a:0.###} start {RenderSettings.fogStartDistance} end {RenderSettings.fogEndDistance}"));
                Console.WriteLine("date " + TimeManager.Instance.pNewDate.ToString("yyyy-MM-dd HH:mm:ss"));
                break;
            default:
                Console.WriteLine("unknown command: " + command);
                break;
        }
    }

    /// <summary>One line per object, 2 spaces per depth; an inactive object's children are skipped.</summary>
    static void Show(Transform t, int depth)
    {
        GameObject go = t.gameObject;
        string s = new string(' ', 2 * depth) + go.name;
        if (!go.activeSelf)
        {
            Console.WriteLine(s + " off");
            return;
        }
        if (go.GetComponent<Text>() is Text text && text)
        {
            s += " \"" + text.text + "\"";
        }
        if (go.GetComponent<Image>() is Image image && image)
        {
            s += image.sprite ? " " + image.sprite.name : "";
            s += image.color.a < 1 ? FormattableString.Invariant($" alpha {image.color.a:0.##}") : "";
        }
        if (go.GetComponent<Animator>() is Animator animator && animator)
        {
            s += " state \"" + animator.pState + "\" trigger \"" + animator.pTrigger + "\"";
        }
        Console.WriteLine(s);
        for (int i = 0; i < t.childCount; i++)
        {
            Show(t.GetChild(i), depth + 1);
        }
    }
}
