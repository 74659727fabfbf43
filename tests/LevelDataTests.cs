/*
 * Loads every shipped level file through the game's own loader in one game scene. Each level must
 * start unfinished and be finished by using one hint per hint number, up to the highest number on
 * its toggles.
 */
using System;
using System.IO;
using System.Linq;
using Scripts;
using Scripts.Screens;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The shipped levels: each loads in the game and its hints, used one after another, solve it.
    /// </summary>
    public class LevelDataTests : IDisposable
    {
        public void Dispose() => Rig.DeleteTempFolders();

        [Fact]
        public void EveryShippedLevelIsSolvedByItsHintsAndNotBefore()
        {
            Rig.NewEngine();
            var game = Player.GameScene.Build().GetComponentInChildren<Game>();
            Rig.Frames(2);
            var level = game.Navigation.GetScreen<LevelMain>().Level;
            var files = Directory.GetFiles(Path.Combine(Rig.Root, "Assets", "Resources", "Levels"), "*.json", SearchOption.AllDirectories);
            Assert.Equal(19, files.Length);
            foreach (var file in files)
            {
                // Chapter and level come from the folder and file names after the 7 letters of
                // Chapter and the 5 of Level: Chapter2/Level7.json gives 2:7.
                var number = new LevelNumber(int.Parse(Path.GetFileName(Path.GetDirectoryName(file)).Substring(7)), int.Parse(Path.GetFileNameWithoutExtension(file).Substring(5)));
                var loaded = false;
                game.LevelLoader.Load(game.GameData.GetLevelData(number), () => loaded = true);
                // Waits at most 300 frames for the load callback.
                for (var i = 0; i < 300 && !loaded; i++) { Rig.Frames(1); }
                Rig.Frames(2);
                Assert.True(loaded, number);
                Assert.Equal(number, level.LevelNumber);
                Assert.False(level.Controller.IsFinished, number);

                var toggles = level.GetComponentsInChildren<Scripts.Level.TileSpecializations.Toggle>();
                // Every toggle must carry a hint number, so some hint reaches each one.
                Assert.All(toggles, x => Assert.True(x.Hint > 0, number));
                for (var hint = 1; hint <= toggles.Max(x => x.Hint); hint++)
                {
                    Assert.True(level.Solver.UseHint(false), number);
                    Rig.Frames(2);
                }

                Assert.True(level.Controller.IsFinished, number);
            }
        }
    }
}
