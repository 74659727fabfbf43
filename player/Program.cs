using System;
using System.IO;
using Scripts;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Unity's player for this game: loads a scene, runs frames and reads commands from standard input, one a line.
    /// Usage: dotnet run --project player -- game|designer [--prefs DIR] [--version V] (from the repository root).
    /// </summary>
    public static class Program
    {
        public const int StartFrames = 45;

        public static int Main(string[] args)
        {
            var status = Start(args);
            if (status != 0) { return status; }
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

        /// <summary>
        /// The player's start: the build's version (Unity's bundle version) is set, the services are set up with
        /// the build's account and the scene is built. Returns 0, or the exit code of a start that went wrong.
        /// </summary>
        public static int Start(string[] args)
        {
            var scene = args.Length > 0 ? args[0] : "";
            var prefs = Array.IndexOf(args, "--prefs");
            var version = Array.IndexOf(args, "--version");
            Engine.Reset();
            Application.version = version >= 0 && version + 1 < args.Length ? args[version + 1] : "1.0.0";
            Resources.Root = Directory.GetCurrentDirectory();
            PlayerPrefs.Folder = prefs >= 0 && prefs + 1 < args.Length ? Path.GetFullPath(args[prefs + 1])
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".hexpuzzle-player");
            if (!Directory.Exists(Path.Combine(Resources.Root, "Assets", "Resources")))
            {
                Console.Error.WriteLine("run from the repository root (no Assets/Resources here)");
                return 1;
            }
            if (scene != "game" && scene != "designer")
            {
                Console.Error.WriteLine("usage: dotnet run --project player -- game|designer [--prefs DIR] [--version V]");
                return 2;
            }
            Console.WriteLine("services: " + UnityServicesAccount.Current.ProjectId);
            if (scene == "game")
            {
                GameScene.Build();
            }
            else
            {
                DesignerScene.Build();
            }
            return 0;
        }
    }
}
