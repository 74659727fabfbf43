using System;
using System.IO;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Unity's player for this game: loads a scene, runs frames and reads commands from standard input, one a line.
    /// Usage: dotnet run --project player -- game|designer [--prefs DIR] (from the repository root).
    /// </summary>
    public static class Program
    {
        public const int StartFrames = 45;

        public static int Main(string[] args)
        {
            var scene = args.Length > 0 ? args[0] : "";
            var prefs = Array.IndexOf(args, "--prefs");
            Engine.Reset();
            Resources.Root = Directory.GetCurrentDirectory();
            PlayerPrefs.Folder = prefs >= 0 && prefs + 1 < args.Length ? Path.GetFullPath(args[prefs + 1])
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".hexpuzzle-player");
            if (!Directory.Exists(Path.Combine(Resources.Root, "Assets", "Resources")))
            {
                Console.Error.WriteLine("run from the repository root (no Assets/Resources here)");
                return 1;
            }
            switch (scene)
            {
                case "game":
                    GameScene.Build();
                    break;
                case "designer":
                    DesignerScene.Build();
                    break;
                default:
                    Console.Error.WriteLine("usage: dotnet run --project player -- game|designer [--prefs DIR]");
                    return 2;
            }
            var commands = new Commands();
            commands.Frames(StartFrames);
            string line;
            while (!Application.HasQuit && (line = Console.ReadLine()) != null)
            {
                if (Console.IsInputRedirected && line.Trim().Length > 0) { Console.WriteLine("> " + line.Trim()); }
                var output = commands.Run(line);
                if (output.Length > 0) { Console.WriteLine(output); }
            }
            return 0;
        }
    }
}
