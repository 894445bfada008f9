using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's part: starts the game, then reads commands from standard input, one a line:
/// key KEYCODE, click OBJECT, wait SECONDS, screen.
/// </summary>
public static class Program
{
    /// <summary>
    /// The player's platform may be named first, e.g. WP8Player for the Windows Phone player.
    /// </summary>
    public static void Main(string[] args)
    {
        Scenes.Start(args.Length > 0 ? (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[0]) : RuntimePlatform.MetroPlayerX86);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Trim().Split(new[] { ' ' }, 2);
            var argument = words.Length > 1 ? words[1] : string.Empty;
            switch (words[0])
            {
                case "key":
                    Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), argument));
                    Engine.Frame();
                    break;
                case "click":
                    var target = GameObject.Find(argument);
                    if (target == null)
                    {
                        Console.WriteLine("No active object named " + argument);
                    }
                    else
                    {
                        Engine.Click(target);
                    }
                    break;
                case "wait":
                    Engine.Run(float.Parse(argument, CultureInfo.InvariantCulture));
                    break;
                case "screen":
                    Console.WriteLine("Scene: " + Application.loadedLevelName);
                    var roots = UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Where(t => t.parent == null);
                    Console.WriteLine("Objects: " + string.Join(", ", roots.Select(t => t.name)));
                    foreach (UILabel label in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)))
                    {
                        Console.WriteLine(label.name + ": " + label.text);
                    }
                    break;
                case "":
                    break;
                default:
                    Console.WriteLine("Unknown command: " + words[0]);
                    break;
            }
        }
    }
}
