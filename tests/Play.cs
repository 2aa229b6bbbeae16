using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in keeps static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example as a player would: a scene, then typed commands.</summary>
static class Play
{
    /// <summary>Starts the game in scene, runs the commands and returns what was printed.</summary>
    public static string Run(string scene, params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            if (scene != null) Program.Start(scene);
            foreach (string c in commands) Program.Run(c);
        }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    public static GameObject Obj(string path) { return Program.Find(path); }
    public static bool Shown(string path) { return Program.Find(path).activeInHierarchy; }
    public static float Alpha(string path) { return Program.Find(path).GetComponent<Image>().color.a; }
    public static string Sprite(string path) { return Program.Find(path).GetComponent<Image>().sprite.name; }
    public static bool Clickable(string path) { return Program.Find(path).GetComponent<Button>().enabled; }

    /// <summary>count pointer positions at x y, for a drag.</summary>
    public static string Points(int count, string xy)
    {
        return string.Join(" ", System.Linq.Enumerable.Repeat(xy, count));
    }
}
