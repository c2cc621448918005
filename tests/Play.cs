// Drives the scenes exactly as the start builds them, through the start's own commands.
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    /// <summary>A fresh program start with no saved settings, in the main menu.</summary>
    public static void Menu()
    {
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        Host.Start("MainMenu");
        Run("wait 0");
    }

    /// <summary>In GameScene with the intro screen closed.</summary>
    public static void Game()
    {
        Menu();
        Run("call Menu OnStartButtonClick", "key Return");
    }

    /// <summary>Runs commands and returns what they printed.</summary>
    public static string Run(params string[] commands)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { foreach (string c in commands) Commands.Run(c); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    public static T Get<T>(string name) => Commands.Find(name).GetComponent<T>();
    public static string Text(string name) => Get<TMP_Text>(name).text;
    public static bool Active(string name) => Commands.Find(name).activeSelf;
    public static string Material(string name) => Get<Renderer>(name).material.name;
    public static bool Exists(string name) => Host.Objects.Any(o => o.name == name);

    /// <summary>The quest script written in README.md, up to the given command.</summary>
    public static string[] Quest(string upTo = null)
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "README.md"))) dir = Path.GetDirectoryName(dir);
        string[] lines = File.ReadAllLines(Path.Combine(dir, "README.md"))
            .SkipWhile(l => l != "    call Menu OnStartButtonClick").TakeWhile(l => l.StartsWith("    ")).Select(l => l.Trim()).ToArray();
        return upTo == null ? lines : lines.Take(Array.IndexOf(lines, upTo)).ToArray();
    }
}
