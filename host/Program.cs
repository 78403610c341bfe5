// The start: does the Unity player's part. Reads the options, registers the game's scenes, loads Menu,
// then runs frames on the commands read from standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Rewired;
using Scenes;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        // Options are read in order and each takes the next argument through ++i; a missing value
        // throws IndexOutOfRangeException and a non-numeric one a FormatException from int.Parse.
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--players":
                    ReInput.Configure(int.Parse(args[++i]));
                    break;
                case "--seed":
                    UnityEngine.Random.InitState(int.Parse(args[++i]));
                    break;
                case "--cheat":
                    var name = args[++i];
                    // The name must match a public static field of GameGlobals.Cheats exactly,
                    // case included; no match ends the run with exit code 2 before any scene
                    // loads.
                    var flag = typeof(GameGlobals.Cheats).GetField(name, BindingFlags.Public | BindingFlags.Static);
                    if (flag == null)
                    {
                        Console.Error.WriteLine("Unknown cheat: " + name);
                        return 2;
                    }
                    flag.SetValue(null, true);
                    break;
                // Any other word, a stray value included, prints the usage and returns 2.
                default:
                    Console.Error.WriteLine("Usage: Host [--players N] [--seed N] [--cheat NAME]");
                    return 2;
            }
        }

        // Registration comes first because LoadScene finds Menu by its registered name.
        GameScenes.RegisterAll();
        SceneManager.LoadScene(GameScenes.Menu);
        // One frame runs before input is read, so the first command meets a Menu that has had a
        // frame.
        EngineLoop.RunFrame();

        string line;
        while ((line = Console.In.ReadLine()) != null)
        {
            // A null separator splits on any whitespace and RemoveEmptyEntries drops the gaps, so
            // "  wait   3 " gives [wait, 3] and a blank line gives nothing.
            var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            switch (words[0])
            {
                case "press":
                    Press(words.Skip(1).ToArray());
                    break;
                case "wait":
                    // A bare wait runs one frame; "wait 5" runs five.
                    EngineLoop.RunFrames(words.Length > 1 ? int.Parse(words[1]) : 1);
                    break;
                case "screen":
                    // Write, not WriteLine: the dump already ends with a newline from AppendLine.
                    Console.Out.Write(Screen());
                    break;
                case "quit":
                    return 0;
                default:
                    Console.Error.WriteLine("Unknown command: " + line);
                    break;
            }
        }
        return 0;
    }

    /// <summary>press [P] ACTION [-]: player P (default 0) presses the action for the next frame, which runs.</summary>
    private static void Press(string[] words)
    {
        int player = 0;
        int next = 0;
        // A leading number counts as the player only when a word follows it: "press 1 Fire" is
        // player 1's Fire, but "press 3" presses an action named 3 for player 0.
        if (words.Length > 1 && int.TryParse(words[0], out var p))
        {
            player = p;
            next = 1;
        }
        if (next >= words.Length)
        {
            Console.Error.WriteLine("press [P] ACTION [-]");
            return;
        }
        // Only a "-" right after the action makes the press negative; any later words are ignored.
        bool negative = words.Length > next + 1 && words[next + 1] == "-";
        try
        {
            ReInput.Press(player, words[next], negative);
        }
        catch (ArgumentException e)
        {
            // A rejected press returns before the frame, so no frame passes.
            Console.Error.WriteLine(e.Message);
            return;
        }
        EngineLoop.RunFrame();
    }

    /// <summary>The active scene as the renderer would show it: each active object's path, position, text and sprite.</summary>
    private static string Screen()
    {
        var builder = new StringBuilder();
        builder.AppendLine("== scene " + SceneManager.GetActiveScene().name);
        foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            Print(builder, root.transform, "");
        }
        return builder.ToString();
    }

    private static void Print(StringBuilder builder, Transform t, string parentPath)
    {
        // Returning here also skips the children, so an inactive object hides its whole subtree.
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        var path = parentPath.Length == 0 ? t.name : parentPath + "/" + t.name;
        var p = t.position;
        // Only x and y, in invariant culture with up to two decimals: (1.5, -0.333) prints as "
        // (1.5, -0.33)".
        builder.Append(path).Append(string.Format(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##})", p.x, p.y));
        // The first component with text wins: Text, then TMP_Text, then TextMesh.
        var text = t.GetComponent<Text>()?.text ?? t.GetComponent<TMP_Text>()?.text ?? t.GetComponent<TextMesh>()?.text;
        if (!string.IsNullOrEmpty(text))
        {
            builder.Append(" \"").Append(text.Replace("\n", "\\n")).Append('"');
        }
        var sprite = t.GetComponent<SpriteRenderer>()?.sprite ?? t.GetComponent<Image>()?.sprite;
        if (sprite != null)
        {
            builder.Append(" [").Append(sprite.name).Append(']');
        }
        builder.AppendLine();
        foreach (Transform child in t)
        {
            Print(builder, child, path);
        }
    }
}
