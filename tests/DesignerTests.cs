/*
 * Drives the level designer scene with the player's text commands and checks the level files and
 * screenshots it writes. The constructor copies the project's Assets into a fresh temporary folder
 * and makes that folder the working directory and the Resources root. It then starts a new engine,
 * builds the designer scene and lets two frames pass. Dispose restores the old working directory.
 * Because the working directory is process-wide, relative paths such as Levels and
 * LevelScreenshots resolve inside the copy.
 */
using System;
using System.IO;
using System.Linq;
using Scripts.Data;
using Scripts.Data.Level;
using Scripts.Level;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The level designer through its scene and the player's commands, working in a copy of Assets/ (its folders
    /// are relative to the working folder).
    /// </summary>
    public class DesignerTests : IDisposable
    {
        private const string Levels = "Assets/Resources/Levels/";
        private readonly string _folder = Rig.TempFolder(), _cwd = Directory.GetCurrentDirectory();
        private readonly Player.Commands _commands = new Player.Commands();

        public DesignerTests()
        {
            foreach (var file in Directory.GetFiles(Path.Combine(Rig.Root, "Assets"), "*", SearchOption.AllDirectories))
            {
                var copy = Path.Combine(_folder, Path.GetRelativePath(Rig.Root, file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            Directory.SetCurrentDirectory(_folder);
            Rig.NewEngine();
            Resources.Root = _folder;
            Player.DesignerScene.Build();
            Rig.Frames(2);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(_cwd);
            Rig.DeleteTempFolders();
        }

        private void Run(string lines)
        {
            // Any non-empty answer from a command fails the test, and the assertion shows that
            // answer.
            foreach (var line in lines.Split('\n')) { Assert.Equal("", _commands.Run(line)); }
        }

        [Fact]
        public void AMadeLevelSavedAndOpenedAgainIsTheSame()
        {
            Run("key Insert\nwait 2\nmove 540 1632\nkey Alpha1\nmove 540 1363\nkey S\nkey X\nmove 770 1229\nkey D\nkey Alpha1\n"
                + "move 425 1162\nkey F\nmove 310 1229\nkey S\nkey A\nswipe 540 1363 680 1282\nswipe 540 1363 540 1200\nkey Return\nkey Home\n"
                + "type NameInput Made\ntype ChapterInput 3\ntype LevelInputField 4\ntype MaxScoreInput 500\ntype MaxTimeField 90\n"
                + "check CanMergeToggle off\nkey F12\npick Made.json\nwait 2");
            var json = File.ReadAllText(Levels + "Made.json");
            // Only the start of the file is compared, in its serialized field order. It shows a 13
            // by 19 level with one toggle of hint 1, one source, one required target and one
            // invert. The edges are left to the checks below.
            Assert.StartsWith("{\"Name\":\"Made\",\"LevelNumber\":\"3:4\",\"Columns\":13,\"Rows\":19,\"CanRedirect\":true,\"CanMerge\":false,"
                + "\"CanSplit\":true,\"MaxTime\":90.0,\"MaxScore\":500,\"Toggles\":[{\"Position\":\"0:-3\",\"Hint\":1}],"
                + "\"ColorSources\":[{\"Position\":\"0:-5\",\"Color\":\"0000FF\",\"Direction\":16}],"
                + "\"ColorTargets\":[{\"Position\":\"2:-1\",\"Color\":\"0000FF\",\"IsRequired\":true}],\"Inverts\":[{\"Position\":\"-1:-2\"}]", json);
            var made = LevelData.Load(Levels + "Made.json");
            // The saved initial lines keep Down at the toggle, while the final lines carry the
            // swipe's DownRight instead.
            Assert.Contains(made.Edges, x => x.Position == "0:-3" && x.Direction == Direction.Down);
            Assert.DoesNotContain(made.EdgesFinal, x => x.Position == "0:-3" && x.Direction == Direction.Down);
            Assert.Contains(made.EdgesFinal, x => x.Position == "0:-3" && x.Direction == Direction.DownRight);
            // Chapter 3 is padded to three digits in the screenshot names, with one picture for
            // the start and one marked Final.
            Assert.True(File.Exists("LevelScreenshots/CH003-L4.png") && File.Exists("LevelScreenshots/CH003-L4-Final.png"));

            // Changes the name and the merge toggle, then reopens Made.json, so the printed fields
            // must show the saved values rather than the changed ones.
            Run("type NameInput Other\ncheck CanMergeToggle on\nkey Insert\nwait 2\nkey F11\npick Made.json\nwait 2");
            Assert.Contains("NameInput: Made\nChapterInput: 3\nLevelInputField: 4\nMaxScoreInput: 500\nMaxTimeField: 90", _commands.Print());
            Assert.Contains("CanMergeToggle: off\nCanSplitToggle: on", _commands.Print());
            Run("key F12\npick Again.json\nwait 2");
            Assert.Equal(json, File.ReadAllText(Levels + "Again.json"));
        }

        [Fact]
        public void F5SavesEveryShippedLevelAgainAndEachStillLoads()
        {
            var chapters = GameData.Load("Assets/Resources/GameData.json").ChapterCount;
            var files = Enumerable.Range(1, chapters).SelectMany(c => Enumerable.Range(1, 9).Select(l => $"{Levels}Chapter{c}/Level{l}.json")).Where(File.Exists).ToList();
            var before = files.ToDictionary(x => x, x => LevelData.Load(x));
            // Setting every write time to the epoch lets the check below prove that F5 wrote each
            // file again.
            files.ForEach(x => File.SetLastWriteTimeUtc(x, DateTime.UnixEpoch));
            Assert.NotEmpty(files);
            Run("key F5\nwait 90");
            // Two screenshots for each level, as in the test above.
            Assert.Equal(files.Count * 2, Directory.GetFiles("LevelScreenshots").Length);
            foreach (var file in files)
            {
                var data = LevelData.Load(file);
                Assert.NotEqual(DateTime.UnixEpoch, File.GetLastWriteTimeUtc(file));
                // The lines shown as the level loaded are written as its initial state; the rest stays the same.
                data.Edges = before[file].Edges;
                Assert.Equal(JsonUtility.ToJson(before[file]), JsonUtility.ToJson(data));
                Assert.Equal(data.Toggles.Count, Rig.LoadLevel(LevelData.Load(file)).GetComponentsInChildren<Scripts.Level.TileSpecializations.Toggle>().Length);
            }
        }
    }
}
