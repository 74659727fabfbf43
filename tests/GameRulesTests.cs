/*
 * Checks a button's clicks on a bare scene, then the player's progress as kept by
 * PlayerDataManager. Scene starts a new engine on a given prefs folder and can point Resources at
 * a temporary GameData.json that holds only a chapter count. It then builds the game scene, lets
 * two frames pass and returns the game's player data. Calling Scene again on the same folder
 * stands for a restart that reads the saved progress back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Scripts;
using Scripts.Level;
using Scripts.Managers;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules the game's parts rest on: buttons and the player's progress.
    /// </summary>
    public class GameRulesTests : IDisposable
    {
        public void Dispose() => Rig.DeleteTempFolders();

        [Fact]
        public void AButtonClicksOnReleaseOnlyWhileEnabled()
        {
            Rig.NewEngine();
            var camera = new GameObject("Camera");
            camera.AddComponent<Camera>().orthographicSize = 5;
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 0, -20);
            var go = new GameObject("Button");
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
            var button = go.AddComponent<Scripts.Button>();
            var clicks = 0;
            button.Click += () => clicks++;
            var player = new Player.Commands();
            player.Tap(new Vector3(540, 960));
            Assert.Equal(1, clicks);
            // This tap misses the button: had it clicked, the count checked below would be 2.
            player.Tap(new Vector3(100, 100));
            button.Disable();
            player.Tap(new Vector3(540, 960));
            Assert.Equal(1, clicks);
            Assert.False(button.IsEnabled);
            button.SetEnabled(true, true);
            player.Tap(new Vector3(540, 960));
            Assert.Equal(2, clicks);
        }

        [Fact]
        public void ProgressIsSavedScrambledAndATamperedSaveIsRefused()
        {
            var prefs = Rig.TempFolder();
            var data = Scene(prefs);
            data.SaveLevelResult(new LevelNumber(1, 1), 500, 20, 2, 3, 0);
            // The saved prefs must not show the next level's number, 1:2, in plain text.
            Assert.DoesNotContain("1:2", File.ReadAllText(Path.Combine(prefs, "prefs.json")));

            data = Scene(prefs);
            // A new scene on the same folder reads back the 2 stars and the unlocked level 1:2.
            Assert.Equal(2, data.GetLevelResult(new LevelNumber(1, 1)).Stars);
            Assert.Equal(LevelState.Unfinished, data.GetLevelState(new LevelNumber(1, 2)));

            var file = Path.Combine(prefs, "prefs.json");
            var values = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file));
            // The one value longer than 32 characters is taken as the scrambled progress. Flipping
            // the lowest bit of its first decoded character and encoding it again stands for a
            // tampered save.
            var key = values.Keys.Single(k => values[k].Length > 32);
            var text = Encoding.UTF8.GetString(Convert.FromBase64String(values[key]));
            values[key] = Convert.ToBase64String(Encoding.UTF8.GetBytes((char)(text[0] ^ 1) + text.Substring(1)));
            File.WriteAllText(file, JsonConvert.SerializeObject(values));

            data = Scene(prefs);
            // The tampered save is refused as a whole: 1:1 has no result and 1:2 falls back to
            // Unlockable.
            Assert.Null(data.GetLevelResult(new LevelNumber(1, 1)));
            Assert.Equal(LevelState.Unlockable, data.GetLevelState(new LevelNumber(1, 2)));
        }

        [Fact]
        public void AResultUnlocksTheNextLevelAndLevelNineTheNextChapter()
        {
            var data = Scene(Rig.TempFolder(), chapters: 2);
            Assert.True(data.SaveLevelResult(new LevelNumber(1, 4), 100, 10, 3, 1, 0).UnlockedLevel);
            // Finishing 1:4 makes 1:5 playable, only the level after it can be unlocked, and 1:7
            // stays locked.
            Assert.Equal(LevelState.Unfinished, data.GetLevelState(new LevelNumber(1, 5)));
            Assert.Equal(LevelState.Unlockable, data.GetLevelState(new LevelNumber(1, 6)));
            Assert.Equal(LevelState.Locked, data.GetLevelState(new LevelNumber(1, 7)));
            // Level 9 opens the next chapter's first level and moves the current chapter to 2,
            // while level 9 of the last chapter opens nothing.
            Assert.True(data.SaveLevelResult(new LevelNumber(1, 9), 100, 10, 3, 1, 0).UnlockedLevel);
            Assert.Equal(LevelState.Unfinished, data.GetLevelState(new LevelNumber(2, 1)));
            Assert.Equal(2, data.CurrentChapter);
            Assert.False(data.SaveLevelResult(new LevelNumber(2, 9), 100, 10, 3, 1, 0).UnlockedLevel);
        }

        [Fact]
        public void ThirtyStarsTurnIntoTwoHintsOnce()
        {
            var data = Scene(Rig.TempFolder(), chapters: 2);
            // Three stars each for nine levels give 27 stars and no bonus. The tenth result below
            // reaches 30, and the bonus raises HintCount to 12.
            for (var level = 1; level <= 9; level++) { data.SaveLevelResult(new LevelNumber(1, level), 100, 10, 3, 1, 0); }
            Assert.Null(data.GetNextInfoCode(new LevelNumber(1, 9)));
            data.SaveLevelResult(new LevelNumber(2, 1), 100, 10, 3, 1, 0);
            Assert.Equal("HINT_BONUS", data.GetNextInfoCode(new LevelNumber(1, 9)));
            Assert.Equal(12, data.HintCount);
            // The bonus code is given once; asking again neither returns it nor adds hints.
            Assert.Null(data.GetNextInfoCode(new LevelNumber(1, 9)));
            Assert.Equal(12, data.HintCount);
        }

        [Fact]
        public void UnlockingALevelCostsThreeHintsAndIsRefusedWithFewer()
        {
            var data = Scene(Rig.TempFolder());
            // The counts show a fresh player starts with 10 hints: using 8 leaves 2, too few for
            // the unlock. Adding one makes 3, and the unlock uses all of them.
            data.ConsumeHints(new LevelNumber(1, 1), "Hint1", 8);
            Assert.False(data.UnlockLevel(new LevelNumber(1, 2)));
            Assert.Equal(LevelState.Unlockable, data.GetLevelState(new LevelNumber(1, 2)));
            data.AddHints(1);
            Assert.True(data.UnlockLevel(new LevelNumber(1, 2)));
            Assert.Equal(0, data.HintCount);
            Assert.Equal(LevelState.Unfinished, data.GetLevelState(new LevelNumber(1, 2)));
            Assert.Throws<InvalidOperationException>(() => data.ConsumeHints(new LevelNumber(1, 2), "Hint1", 1));
        }

        /// <summary>
        /// A new run of the game scene on the given player data; with chapters, on game data that
        /// has that many chapters and no info screens.
        /// </summary>
        private static PlayerDataManager Scene(string prefs, int chapters = 0)
        {
            Rig.NewEngine(prefs);
            if (chapters > 0)
            {
                // A separate temporary root, so this scene reads the written GameData.json instead
                // of the shipped one.
                Resources.Root = Rig.TempFolder();
                Directory.CreateDirectory(Path.Combine(Resources.Root, "Assets", "Resources"));
                File.WriteAllText(Path.Combine(Resources.Root, "Assets", "Resources", "GameData.json"), "{\"ChapterCount\":" + chapters + "}");
            }

            var game = Player.GameScene.Build().GetComponentInChildren<Game>();
            Rig.Frames(2);
            return game.PlayerData;
        }
    }
}
