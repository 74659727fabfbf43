using System;
using System.Collections.Generic;
using System.IO;
using Scripts.Data.Level;
using Scripts.Level;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Test helpers: a fresh engine with its player data in a temporary folder, and a level of the
    /// player's level prefab without a Game, as the designer scene has it.
    /// </summary>
    public static class Rig
    {
        public static readonly string Root = FindRoot();
        private static readonly List<string> Folders = new List<string>();

        public static void NewEngine(string prefsFolder = null)
        {
            Engine.Reset();
            Resources.Root = Root;
            PlayerPrefs.Folder = prefsFolder ?? TempFolder();
        }

        public static string TempFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Folders.Add(folder);
            return folder;
        }

        /// <summary>Deletes the temporary folders made so far; each test class calls it as a test ends.</summary>
        public static void DeleteTempFolders()
        {
            Folders.ForEach(x => Directory.Delete(x, true));
            Folders.Clear();
        }

        public static void Frames(int count)
        {
            for (var i = 0; i < count; i++) { Engine.Frame(Player.Commands.FrameTime); }
        }

        /// <summary>Loads the level data into a new level and returns it once loaded.</summary>
        public static Level LoadLevel(LevelData data)
        {
            NewEngine();
            var root = new GameObject("Root");
            root.SetActive(false);
            var level = Player.LevelPrefab.Build(root.transform, false).GetComponent<Level>();
            var loader = root.AddComponent<LevelLoader>();
            loader.Level = level;
            var camera = new GameObject("Camera");
            camera.AddComponent<Camera>().orthographicSize = 5;
            camera.tag = "MainCamera";
            root.SetActive(true);
            var loaded = false;
            loader.Load(data, () => loaded = true, null, false, false);
            for (var i = 0; i < 300 && !loaded; i++) { Frames(1); }
            Assert.True(loaded);
            Frames(3);
            return level;
        }

        private static string FindRoot()
        {
            var folder = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(folder, "Assets", "Resources"))) { folder = Path.GetDirectoryName(folder); }
            return folder;
        }
    }
}
