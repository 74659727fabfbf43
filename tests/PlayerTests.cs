/*
 * Plays the game end to end through a User helper that types the player's own command lines (tap,
 * swipe, key, wait) and reads back what is visible: screen names, sprite names and the saved
 * player data. Each User starts a fresh engine whose preferences live in a temporary folder, and
 * Dispose removes those folders after each test. Most tests begin with SkipTutorial, which leaves
 * them on level 1-1 with 10 hints. Static state that a test changes, such as Store.AnswerPaid, the
 * working directory, the console writer and Application.version, is put back in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Player;
using Scripts;
using Scripts.Level;
using Scripts.Level.TileSpecializations;
using Scripts.Managers;
using Scripts.Screens;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    /// <summary>
    /// What a user does in the game, one test each (a few grouped where they share one path), played on
    /// the game scene through the player's commands as a user types them.
    /// </summary>
    public class PlayerTests : IDisposable
    {
        private static readonly LevelNumber L11 = new LevelNumber(1, 1), L12 = new LevelNumber(1, 2);

        /// <summary>
        /// xUnit makes a new instance for every test and disposes it when that test ends, so each
        /// test's temporary preference folders are removed before the next test runs.
        /// </summary>
        public void Dispose() => Rig.DeleteTempFolders();

        [Fact]
        public void StartLoadsTheDataReadsTheProgressAndShowsTheMainMenu()
        {
            // No preference folder is passed, so a new empty one is used and every value checked
            // below is a first-start default.
            var user = new User();
            Assert.Equal("MenuMain", user.Screen);
            Assert.Equal("IconPlay", user.Sprite("Icon", "MainButton"));
            Assert.NotNull(user.Find("Logo"));
            Assert.NotNull(user.Find("SettingsButton"));
            Assert.True(user.Game.GameData.HasLevel(L11));
            Assert.Equal(10, user.Data.HintCount);
            Assert.True(user.Data.ShowTutorial);
            Assert.Equal(LevelState.Unfinished, user.Data.GetLevelState(L11));
            Assert.Equal(LevelState.Unlockable, user.Data.GetLevelState(L12));
        }

        [Fact]
        public void ASwipeLightsTheTargetAndTheLevelEndsWithScoreStarsTimeSavedAndTheNextUnlocked()
        {
            // SkipTutorial has already closed the REDIRECT info, so the first swipe lands on the
            // live level 1-1.
            var user = new User().SkipTutorial();
            var target = user.Level.GetComponentInChildren<ColorTarget>();
            Assert.False(target.IsActive);
            // The line starts at the source tile's centre: the lower half of a straight path.
            Assert.Equal("Path20", user.Find("ColorSource(Clone)").Object.transform.parent.Find("PathPart1").GetComponent<SpriteRenderer>().sprite.name);
            user.Do(User.Swipe(user.Find("Toggle(Clone)").Screen, Direction.DownRight), "wait 1");
            Assert.True(target.IsActive);
            Assert.Equal("LevelCleared", user.Screen);
            var result = user.Data.GetLevelResult(L11);
            Assert.Equal(3, result.Stars);
            Assert.InRange(result.BestTime, 0.1f, 5);
            // The score falls with time as checked in TheHudTimerCountsAndTheScoreFalls: a clear
            // after about 1 s gives (1 - 1/60) * 1000 ≈ 983, inside this range.
            Assert.InRange(result.HighScore, 900, 999);
            Assert.Equal("Stars3", user.Sprite("Stars"));
            Assert.Equal(result.HighScore, user.Score());
            Assert.Equal(LevelState.Unfinished, user.Data.GetLevelState(L12));
            // The wait lets the level change finish before the new level's number is read.
            user.Do("tap NextButton", "wait 2");
            Assert.Equal("LevelMain", user.Screen);
            Assert.Equal(L12, user.Level.LevelNumber);
        }

        [Fact]
        public void TheUndoAndRedoButtonsTakeBackAndBringBackASwipe()
        {
            var user = new User().SkipTutorial();
            // The edges are read again after every command, so each assert below sees the toggle's
            // current lines.
            var toggle = user.Level.TileManager.Single(x => x.Specialization is Toggle).Edges;
            Assert.False(user.Game.Hud.UndoButton.IsEnabled);
            // A colour source does not turn in the game, so this is no move.
            user.Do(User.Swipe(user.Find("ColorSource(Clone)").Screen, Direction.DownLeft));
            Assert.Equal(Direction.Down, user.Level.GetComponentInChildren<ColorSource>().Direction);
            Assert.False(user.Game.Hud.UndoButton.IsEnabled);
            user.Do(User.Swipe(user.Find("Toggle(Clone)").Screen, Direction.DownLeft));
            // The swipe moves the toggle's line from its Down edge to its DownLeft edge.
            Assert.True(toggle.DownLeft.State.IsActive && !toggle.Down.State.IsActive);
            user.Do("tap UndoButton");
            Assert.True(toggle.Down.State.IsActive && !toggle.DownLeft.State.IsActive);
            Assert.True(user.Game.Hud.RedoButton.IsEnabled);
            user.Do("tap RedoButton");
            Assert.True(toggle.DownLeft.State.IsActive && !toggle.Down.State.IsActive);
            // Redoing the only undone move leaves nothing more to redo.
            Assert.False(user.Game.Hud.RedoButton.IsEnabled);
        }

        /// <summary>Also a chapter's end: level 1-9 opens chapter 2.</summary>
        [Fact]
        public void HintsSolveAndAreSpentTheBuyScreenOpensWithNoneLeftAndThirtyStarsGiveTwoMore()
        {
            var user = new User().SkipTutorial();
            user.Do("tap HintsButton");
            Assert.True(user.Level.GetComponentInChildren<Toggle>().IsSolved);
            // One hint is spent from the starting 10.
            Assert.Equal(9, user.Data.HintCount);
            var shop = false;
            for (var i = 1; i <= 10; i++)
            {
                // i runs 1 to 10; the first nine are 1-1 to 1-9 and the tenth is 2-1, the level
                // after the chapter's end.
                var number = i <= 9 ? new LevelNumber(1, i) : new LevelNumber(2, 1);
                Assert.Equal(number, user.Level.LevelNumber);
                // Hints are spent until the level is done or none are left; whatever is still
                // unsolved is finished by SolveBySwipes.
                while (!user.Level.Controller.IsFinished && user.Data.HintCount > 0) { user.Do("tap HintsButton"); }
                // The first level left unsolved with no hints checks that the hint button now
                // opens LevelBuy; the flag keeps this to one visit.
                if (!user.Level.Controller.IsFinished && !shop)
                {
                    user.Do("tap HintsButton");
                    Assert.Equal("LevelBuy", user.Screen);
                    user.Do("tap CancelButton");
                    Assert.Equal("LevelMain", user.Screen);
                    shop = true;
                }
                // On a level the hints already finished, SolveBySwipes makes no swipe and only
                // waits for the result.
                user.SolveBySwipes();
                Assert.Equal("LevelCleared", user.Screen);
                Assert.Equal(3, user.Data.GetLevelResult(number).Stars);
                var hints = user.Data.HintCount;
                user.Do("tap NextButton", "wait 2");
                var infos = user.CloseInfos();
                Assert.Equal(i == 10, infos.Contains("HINT_BONUS"));
                // Clearing ten levels with 3 stars each gives 30 stars; only on leaving the tenth
                // does HINT_BONUS show and the count rise by 2.
                Assert.Equal(hints + (i == 10 ? 2 : 0), user.Data.HintCount);
            }
            Assert.True(shop);
            Assert.Equal(2, user.Data.CurrentChapter);
        }

        [Fact]
        public void TheFirstPlayRunsTheTutorialsSixStepsThenTheChosenLevel()
        {
            var user = new User();
            // ShowTutorial is still true on a first start, so MainButton opens the tutorial level,
            // not 1-1.
            user.Do("tap MainButton", "wait 1");
            Assert.Equal(LevelNumber.Tutorial, user.Level.LevelNumber);
            // The player's own swipes do not change the scripted tutorial's lines.
            var toggle = user.Level.TileManager.GetTile(new TilePosition(0, -1));
            // Lists the active edge directions as one string, so two readings can be compared
            // whole.
            string Lines() => string.Join(",", toggle.Edges.Where(x => x.State.IsActive).Select(x => x.Direction));
            var lines = Lines();
            // WorldToScreenPoint turns the tile's world position into the screen point the swipe
            // command takes.
            user.Do(User.Swipe(Camera.main.WorldToScreenPoint(toggle.transform.position), Direction.DownRight));
            Assert.Equal(lines, Lines());
            Assert.Equal(0, user.Level.EdgeController.Moves);
            var labels = new List<string>();
            // At most 120 half-second waits, so a tutorial that never ends fails the test instead
            // of hanging it; each new TutorialLabel sprite is kept in the order it first shows.
            for (var i = 0; i < 120 && user.Level.LevelNumber == LevelNumber.Tutorial; i++)
            {
                // Sprite returns null when no Message object is visible, and the empty string
                // stands in for it.
                var label = user.Sprite("Message") ?? "";
                if (label.StartsWith("TutorialLabel") && !labels.Contains(label)) { labels.Add(label); }
                user.Do("wait 0.5");
            }
            // Steps 1 to 5 show their labels; step 6 hides them and links the last toggle, which ends the tutorial.
            Assert.Equal(Enumerable.Range(0, 5).Select(x => "TutorialLabel" + x), labels);
            user.Do("wait 2");
            // The tutorial's end opens the REDIRECT info once before level 1-1.
            Assert.Equal(new[] { "REDIRECT" }, user.CloseInfos());
            Assert.Equal(L11, user.Level.LevelNumber);
            Assert.False(user.Data.ShowTutorial);
        }

        [Fact]
        public void TheSwipeGuideShowsOnLevelsUpToOneThreeOnly()
        {
            var user = new User().SkipTutorial();
            for (var level = 1; level <= 4; level++)
            {
                Assert.Equal(new LevelNumber(1, level), user.Level.LevelNumber);
                // Find returns null when no visible object has the name, so this checks that the
                // Hand shows on 1-1 to 1-3 and is gone on 1-4.
                Assert.Equal(level <= 3, user.Find("Hand") != null);
                user.SolveByHints();
                user.Do("tap NextButton", "wait 2");
                user.CloseInfos();
            }
        }

        [Fact]
        public void BackPausesTheLevelAndHelpIsOfferedAtHalfItsTime()
        {
            var user = new User().SkipTutorial();
            user.Do("key Escape");
            Assert.Equal("LevelPause", user.Screen);
            var time = user.Level.Controller.TimeElapsed;
            // While paused, 40 s of waiting must add nothing to the level's elapsed time.
            user.Do("wait 40");
            Assert.Equal(time, user.Level.Controller.TimeElapsed);
            user.Do("tap ResumeButton", "wait 25");
            Assert.Equal("LevelMain", user.Screen);
            // 25 s plus 6 s after resuming passes 30 s of play, where LevelHelp opens and the time
            // stops, hence the narrow range.
            user.Do("wait 6");
            Assert.Equal("LevelHelp", user.Screen);
            Assert.InRange(user.Level.Controller.TimeElapsed, 30, 30.1f);
            user.Do("tap HintButton", "wait 1");
            // Taking the offered hint spends one of the 10 and clears the level.
            Assert.Equal(9, user.Data.HintCount);
            Assert.Equal("LevelCleared", user.Screen);
        }

        [Fact]
        public void ProgressHintsAndSoundAreFoundAgainOnTheNextStart()
        {
            var user = new User().SkipTutorial();
            user.SolveByHints();
            // From LevelCleared, MenuButton leads to the chapter menu and Escape to the main menu,
            // where the settings are opened.
            user.Do("tap MenuButton", "key Escape", "tap SettingsButton", "tap SoundButton");
            Assert.Equal(0, AudioListener.volume);

            // A second User on the same preference folder starts a new engine that must read back
            // the saved progress, hints and sound setting.
            var again = new User(user.Prefs);
            Assert.Equal("MenuMain", again.Screen);
            Assert.Equal(9, again.Data.HintCount);
            Assert.Equal(3, again.Data.GetLevelResult(L11).Stars);
            Assert.Equal(LevelState.Unfinished, again.Data.GetLevelState(L12));
            Assert.Equal(0, AudioListener.volume);
            again.Do("tap MainButton");
            // With ShowTutorial now false, MainButton goes straight to the chapter menu.
            Assert.Equal("MenuChapter", again.Screen);
        }

        [Fact]
        public void TheChapterMenuShowsTheChapterItsProgressAndTheLevelStates()
        {
            var user = new User().SkipTutorial();
            user.SolveByHints();
            user.Do("tap MenuButton");
            Assert.Equal("MenuChapter", user.Screen);
            Assert.Equal("Digit1", user.Sprite("Digit10"));
            Assert.Equal("Progress1", user.Sprite("Progress"));
            Assert.Equal("Stars3", user.Sprite("Stars", "Level1"));
            Assert.Equal("Stars0", user.Sprite("Stars", "Level2"));
            Assert.Equal("Number3", user.Sprite("Icon", "Level3"));
            // Expected colours of Level1 to Level5 after clearing 1-1; only the first six hex
            // characters are compared.
            var colours = new[] { "78C850", "FFFFFF", "F0C83C", "808080", "808080" };
            for (var i = 0; i < colours.Length; i++)
            {
                Assert.Equal(colours[i], ((Color32)user.Find("Level" + (i + 1)).Renderer.color).ToHex().Substring(0, 6));
            }
            // Tapping Level4 changes no screen, while Level2, opened by clearing 1-1, starts its
            // level.
            user.Do("tap Level4");
            Assert.Equal("MenuChapter", user.Screen);
            user.Do("tap Level2", "wait 2");
            Assert.Equal("LevelMain", user.Screen);
            Assert.Equal(L12, user.Level.LevelNumber);
        }

        [Fact]
        public void ALevelIsUnlockedForThreeHintsWithFewerTheStoreSellsHintsOnlyWhenPaid()
        {
            var user = new User().SkipTutorial();
            user.Do("key Escape", "tap MenuButton");
            for (var level = 2; level <= 4; level++)
            {
                user.Do("tap Level" + level);
                Assert.Equal("MenuUnlockLevel", user.Screen);
                user.Do("tap ConfirmButton", "wait 2");
                user.CloseInfos();
                // Each unlock costs 3 hints: 10 becomes 7, 4 and then 1 for levels 2, 3 and 4.
                Assert.Equal(10 - 3 * (level - 1), user.Data.HintCount);
                Assert.Equal(new LevelNumber(1, level), user.Level.LevelNumber);
                user.Do("key Escape", "tap MenuButton");
            }
            user.Do("tap Level5", "tap ConfirmButton");
            // One hint is below the unlock cost, so confirming opens the buy screen instead.
            Assert.Equal("MenuBuy", user.Screen);
            user.Do("tap Hints5");
            Assert.Equal("MenuBuy", user.Screen);
            Assert.Equal(1, user.Data.HintCount);
            // A static flag that makes the store answer as paid; the finally block turns it off
            // again so no other test buys by accident.
            Store.AnswerPaid = true;
            try
            {
                user.Do("tap Hints5", "wait 2");
            }
            finally
            {
                Store.AnswerPaid = false;
            }
            // The purchase adds five hints and the unlock goes on with them.
            Assert.Equal(1 + 5 - 3, user.Data.HintCount);
            user.CloseInfos();
            Assert.Equal(new LevelNumber(1, 5), user.Level.LevelNumber);
            Assert.Equal(LevelState.Unfinished, user.Data.GetLevelState(new LevelNumber(1, 5)));
        }

        [Fact]
        public void ResetProgressAfterConfirmationClearsResultsAndKeepsHints()
        {
            var user = new User().SkipTutorial();
            user.SolveByHints();
            // Cancelling the reset dialog must leave the settings screen and the saved result as
            // they were.
            user.Do("tap MenuButton", "key Escape", "tap SettingsButton", "tap ResetButton", "tap CancelButton");
            Assert.Equal("MenuSettings", user.Screen);
            Assert.NotNull(user.Data.GetLevelResult(L11));
            user.Do("tap ResetButton", "tap ConfirmButton", "wait 1");
            Assert.Equal("MenuSettings", user.Screen);
            Assert.Null(user.Data.GetLevelResult(L11));
            Assert.True(user.Data.ShowTutorial);
            Assert.Equal(LevelState.Unlockable, user.Data.GetLevelState(L12));
            // The reset keeps the 9 hints left after 1-1 was cleared with one.
            Assert.Equal(9, user.Data.HintCount);
        }

        [Fact]
        public void InfoScreensAreShownOnceEachInOrder()
        {
            var user = new User();
            user.Do("tap MainButton", "wait 1", "key Escape", "wait 3");
            var seen = new List<string>(user.CloseInfos());
            for (var level = 1; level <= 3; level++)
            {
                user.SolveByHints();
                user.Do("tap NextButton", "wait 2");
                // Joining gives exactly one entry per level, "" when no info shows, so an extra or
                // missing info changes the list.
                seen.Add(string.Join(",", user.CloseInfos()));
            }
            user.Do("key Escape", "tap MenuButton", "tap Level1", "wait 2");
            // Going back to Level1 must add no entry, as each info shows only once.
            seen.AddRange(user.CloseInfos());
            Assert.Equal(new[] { "REDIRECT", "", "SPLIT", "INVERT" }, seen);
            Assert.Equal("LevelMain", user.Screen);
        }

        [Fact]
        public void TheSoundButtonTurnsTheSoundOffAndOn()
        {
            var user = new User();
            user.Do("tap SettingsButton");
            Assert.Equal("IconSoundOn", user.Sprite("Icon", "SoundButton"));
            Assert.Equal(1, AudioListener.volume);
            user.Do("tap SoundButton");
            Assert.Equal("IconSoundOff", user.Sprite("Icon", "SoundButton"));
            Assert.Equal(0, AudioListener.volume);
            user.Do("tap SoundButton");
            Assert.Equal("IconSoundOn", user.Sprite("Icon", "SoundButton"));
            Assert.Equal(1, AudioListener.volume);
        }

        [Fact]
        public void TheHudTimerCountsAndTheScoreFalls()
        {
            var user = new User().SkipTutorial();
            Assert.Equal("Digit1", user.Sprite("Level", "LevelNumber"));
            Assert.Equal(0, user.Timer());
            user.Do("wait 12");
            var time = user.Level.Controller.TimeElapsed;
            Assert.InRange(time, 12, 13);
            Assert.Equal((int)time, user.Timer());
            // At 12 s the expected score is (1 - 12/60) * 1000 = 800; the range allows 1 either
            // way for rounding.
            Assert.InRange(user.Score(), (int)((1 - time / 60) * 1000) - 1, (int)((1 - time / 60) * 1000) + 1);
        }

        [Fact]
        public void BackAndEscapeLeadBackThroughTheScreens()
        {
            var user = new User();
            var screens = new List<string>();
            // Runs the given lines, then Escape and a 2 s wait, and records the screen reached.
            void Back(params string[] before)
            {
                user.Do(before.Concat(new[] { "key Escape", "wait 2" }).ToArray());
                screens.Add(user.Screen);
            }

            Back("tap SettingsButton");
            Back("tap SettingsButton", "tap ResetButton");
            Back();
            Back("tap MainButton", "wait 1");
            Back();
            Back();
            Back();
            // The hint clears level 1-1, so the following Escape leaves from LevelCleared to the
            // chapter menu.
            Back("tap HintsButton", "wait 1");
            // Escape closes the unlock dialog for level 3 and returns to the chapter menu.
            Back("tap Level3");
            user.Do("tap BackButton");
            screens.Add(user.Screen);
            Back();
            Assert.Equal(new[]
            {
                "MenuMain", "MenuSettings", "MenuMain", "Info_REDIRECT", "LevelMain", "LevelPause", "LevelMain",
                "MenuChapter", "MenuChapter", "MenuMain", "MenuMain",
            }, screens);
            // Escape on the main menu quits the application and leaves the screen where it was.
            Assert.True(Application.HasQuit);
        }

        /// <summary>
        /// The only test that starts the player itself: the services account is picked once a process, at its
        /// first use, so no other test may use it first.
        /// </summary>
        [Fact]
        public void AnRcBuildStartsWithItsServicesAccountAndTopsTheHintsBackUp()
        {
            // The working directory, console writer and version are saved so the finally block can
            // restore them for the other tests.
            var (cwd, output, version) = (Directory.GetCurrentDirectory(), Console.Out, Application.version);
            var printed = new StringWriter();
            try
            {
                // Program.Start is run from the repository root, and its printed lines are
                // captured to find the services line.
                Directory.SetCurrentDirectory(Rig.Root);
                Console.SetOut(printed);
                var user = new User(version: "1.0.0-RC1").SkipTutorial();
                Assert.Contains("services: " + UnityServicesAccount.ReleaseCandidate.ProjectId + Environment.NewLine, printed.ToString());
                user.Do("key Escape", "tap MenuButton");
                for (var level = 2; level <= 4; level++)
                {
                    user.Do("tap Level" + level, "tap ConfirmButton", "wait 2");
                    user.CloseInfos();
                    // 10, 7, 4, then 1 is below the unlock cost: back up to 10.
                    Assert.Equal(level < 4 ? 10 - 3 * (level - 1) : 10, user.Data.HintCount);
                    user.Do("key Escape", "tap MenuButton");
                }
                // GameVersion.Current follows Application.version, so changing it selects the
                // Snapshot account and then the Release account.
                Application.version = "1.2.0-SNAPSHOT";
                Assert.Same(UnityServicesAccount.Snapshot, UnityServicesAccount.GetAccount(GameVersion.Current));
                Application.version = "1.2.0";
                Assert.Same(UnityServicesAccount.Release, UnityServicesAccount.GetAccount(GameVersion.Current));
            }
            finally
            {
                Directory.SetCurrentDirectory(cwd);
                Console.SetOut(output);
                Application.version = version;
            }
        }

        /// <summary>A user of the player on a fresh engine, with the steps the tests share.</summary>
        private sealed class User
        {
            /// <summary>
            /// Folder of the saved preferences; a new User given this folder starts with the same
            /// saved data.
            /// </summary>
            public readonly string Prefs;
            public readonly Game Game;
            private readonly Commands _commands = new Commands();

            /// <summary>With a version, through the player's start (from the repository root).</summary>
            public User(string prefs = null, string version = null)
            {
                // A null folder gets a new temporary one that Rig records for deletion.
                Prefs = prefs ?? Rig.TempFolder();
                if (version == null)
                {
                    Rig.NewEngine(Prefs);
                    Game = GameScene.Build().GetComponent<Game>();
                }
                else
                {
                    // Starts the player as from a command line; a nonzero return fails here, and
                    // the game is the engine's only root object.
                    Assert.Equal(0, Program.Start(new[] { "game", "--prefs", Prefs, "--version", version }));
                    Game = Engine.Roots.Single().GetComponent<Game>();
                }
                // Lets the first frames run so the start screen is up before anything is read.
                Do("wait 0.5");
            }

            /// <summary>
            /// Name of the screen the navigation shows now, which may be an Info_ screen or a
            /// dialog.
            /// </summary>
            public string Screen => Game.Navigation.CurrentScreen.name;

            /// <summary>
            /// Always the LevelMain screen's level, even when another screen is shown over it.
            /// </summary>
            public Level Level => Game.Navigation.GetScreen<LevelMain>().Level;

            public PlayerDataManager Data => Game.PlayerData;

            /// <summary>Runs the lines as typed; a line the player refuses or a game error fails the test.</summary>
            public void Do(params string[] lines)
            {
                foreach (var line in lines)
                {
                    var output = _commands.Run(line);
                    // A reply starting with "nothing" or "cannot" means the player refused the
                    // line; the reply becomes the failure message.
                    Assert.False(output.StartsWith("nothing") || output.StartsWith("cannot"), output);
                    // Engine errors are checked after each line, so a failure names the line that
                    // caused it.
                    Assert.True(Engine.Errors.Count == 0, line + ": " + string.Join("\n", Engine.Errors));
                }
            }

            /// <summary>The first visible object of the name (and of the parent's name, if given).</summary>
            public Commands.Seen Find(string name, string parent = null) => _commands.Look()
                .FirstOrDefault(x => x.Object.name == name && (parent == null || x.Object.transform.parent.name == parent));

            /// <summary>
            /// Null when no such object is visible.
            /// </summary>
            public string Sprite(string name, string parent = null) => Find(name, parent)?.Renderer.sprite.name;

            /// <summary>
            /// Digit4 is the highest digit: sprites Digit0, Digit9, Digit8, Digit3, Digit0 read
            /// "09830", which parses to 983.
            /// </summary>
            public int Score() => Number("Digit4", "Digit3", "Digit2", "Digit1", "Digit0");

            /// <summary>
            /// Two minute digits and two second digits: 01 and 05 give 1 * 60 + 5 = 65.
            /// </summary>
            public int Timer() => Number("MinutesA", "MinutesB") * 60 + Number("SecondsA", "SecondsB");

            /// <summary>Plays: the tutorial, skipped by back, then level 1-1 with its info closed.</summary>
            public User SkipTutorial()
            {
                // Escape skips the tutorial, and the wait lets level 1-1 and its info appear.
                Do("tap MainButton", "wait 1", "key Escape", "wait 3");
                Assert.Equal(new[] { "REDIRECT" }, CloseInfos());
                Assert.Equal(L11, Level.LevelNumber);
                return this;
            }

            public List<string> CloseInfos()
            {
                var codes = new List<string>();
                // At most 10 infos are closed, so a screen that keeps reopening cannot loop
                // forever; Substring(5) drops the "Info_" prefix.
                for (var i = 0; i < 10 && Screen.StartsWith("Info_"); i++)
                {
                    codes.Add(Screen.Substring(5));
                    Do("tap CloseButton");
                }
                return codes;
            }

            /// <summary>One tap on the hint button a hint number of the level, then the result.</summary>
            public void SolveByHints()
            {
                // The highest Hint of the level's toggles is taken as the number of taps needed;
                // Max throws on a level with no toggles.
                var hints = Level.GetComponentsInChildren<Toggle>().Max(x => x.Hint);
                for (var i = 0; i < hints; i++) { Do("tap HintsButton"); }
                Do("wait 1");
                Assert.Equal("LevelCleared", Screen);
            }

            /// <summary>
            /// Swipes the down edges of the toggles that carry a line into their solution (links to add
            /// first, then links to remove), as a player reading the board would, then waits for the result.
            /// </summary>
            public void SolveBySwipes()
            {
                // At most 30 swipes; each pass recomputes the board, so one swipe may change the
                // next choice.
                for (var i = 0; i < 30 && !Level.Controller.IsFinished; i++)
                {
                    // Candidates are down edges, on toggles that hold a line, whose state differs
                    // from the solution; ordering false before true puts edges to switch on first.
                    var move = Level.TileManager.Where(x => x.Specialization is Toggle && x.Edges.Any(e => e.State.IsActive))
                        .SelectMany(x => x.Edges.GetDowns().Where(e => e.State.IsActive != e.FinalState.IsActive).Select(e => (x, e)))
                        .OrderBy(m => m.e.State.IsActive).FirstOrDefault();
                    // When no candidate is left, the default tuple has a null tile and the test
                    // fails here.
                    Assert.NotNull(move.x);
                    Do(Swipe(Camera.main.WorldToScreenPoint(move.x.transform.position), move.e.Direction));
                }
                Do("wait 1");
            }

            public static string Swipe(Vector3 from, Direction direction)
            {
                // DownLeft is 210°, Down is 270° and any other direction is taken as 330°, all
                // pointing down because screen y grows upward.
                var angle = (direction == Direction.DownLeft ? 210 : direction == Direction.Down ? 270 : 330) * Math.PI / 180;
                // A 160-pixel stroke: from (500, 800), Down ends at (500, 640) and DownRight at
                // about (639, 720).
                var to = from + new Vector3((float)Math.Cos(angle), (float)Math.Sin(angle)) * 160;
                // Invariant culture keeps the command text the same whatever the machine's
                // culture.
                return string.Format(CultureInfo.InvariantCulture, "swipe {0:0} {1:0} {2:0} {3:0}", from.x, from.y, to.x, to.y);
            }

            /// <summary>
            /// Each sprite name loses its first five characters, leaving the digit, and the digits
            /// are joined in the order given.
            /// </summary>
            private int Number(params string[] names) => int.Parse(string.Concat(names.Select(x => Sprite(x).Substring(5))));
        }
    }
}
