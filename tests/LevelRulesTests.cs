/*
 * Checks LevelNumber and ColorHelper directly, then the line rules on small levels built in code.
 * Data makes a 9 by 9 level 1:1 with the given rules, one colour source and, when asked, a toggle
 * of hint 1. Rig.LoadLevel builds that level, Swipe adds an edge at a tile and lets three frames
 * pass, and Downs lists the active lines leaving a tile downward. A line sent Down from 0:-3
 * reaches 0:-2, so y grows downward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Scripts;
using Scripts.Data.Level;
using Scripts.Level;
using Scripts.Level.TileSpecializations;
using UnityEngine;
using Xunit;
using Tile = Scripts.Level.Tile.Tile;

namespace Tests
{
    /// <summary>
    /// The rules of a level: level numbers, colour mixing, and how lines run through toggles,
    /// inverts, black holes and targets in a small real level.
    /// </summary>
    public class LevelRulesTests : IDisposable
    {
        /// <summary>
        /// Colour sources and targets take their colours as hex text.
        /// </summary>
        private static readonly string Blue = ColorHelper.Blue.ToHex();
        private static readonly string Red = ColorHelper.Red.ToHex();

        public void Dispose() => Rig.DeleteTempFolders();

        [Fact]
        public void LevelNumbersOrderByChapterThenLevelAndReadTheirText()
        {
            Assert.True(new LevelNumber(1, 9) < new LevelNumber(2, 1));
            Assert.True(new LevelNumber(2, 1) > new LevelNumber(1, 9));
            // The string side is read as a LevelNumber, so text and numbers compare and hash
            // alike, as the single-item set below also shows.
            Assert.True(new LevelNumber(1, 3) <= "1:3");
            Assert.Equal(new LevelNumber(1, 4), new LevelNumber(1, 3).GetNext());
            // The level after 9 is the first level of the next chapter.
            Assert.Equal(new LevelNumber(2, 1), new LevelNumber(1, 9).GetNext());
            Assert.Equal("3:7", (string)new LevelNumber(3, 7));
            Assert.Equal(new LevelNumber(12, 5), (LevelNumber)"12:5");
            Assert.Equal(new LevelNumber(0, 0), LevelNumber.Tutorial);
            Assert.Single(new HashSet<LevelNumber> { "1:2", new LevelNumber(1, 2) });
        }

        [Fact]
        public void MergesMixOnTheColourWheelAndInvertsGiveTheOpposite()
        {
            Assert.Equal(ColorHelper.Orange, ColorHelper.Lerp(ColorHelper.Red, ColorHelper.Yellow, 0.5f));
            Assert.Equal(ColorHelper.Violet, ColorHelper.Lerp(ColorHelper.Blue, ColorHelper.Red, 0.5f));
            Assert.True(ColorHelper.AreEqual(ColorHelper.RedOrange, ColorHelper.Lerp(ColorHelper.Red, ColorHelper.Orange, 0.5f)));
            Assert.Equal(ColorHelper.Green, ColorHelper.Invert(ColorHelper.Red));
        }

        /// <summary>
        /// With both rules, a DownLeft swipe adds a way beside Down. With redirect only, it
        /// replaces Down, and with neither rule Down is kept. A swipe the way the line already runs
        /// changes nothing.
        /// </summary>
        [Theory]
        [InlineData(true, true, Direction.DownLeft, new[] { Direction.DownLeft, Direction.Down })]
        [InlineData(true, false, Direction.DownLeft, new[] { Direction.DownLeft })]
        [InlineData(false, false, Direction.DownLeft, new[] { Direction.Down })]
        [InlineData(true, true, Direction.Down, new[] { Direction.Down })]
        public void ASwipeOnAToggleRedirectsOrSplitsOnlyWhereTheLevelAllowsIt(bool redirect, bool split, Direction swipe, Direction[] lit)
        {
            var level = Rig.LoadLevel(Data(redirect, split, true, "0:-3", Blue, Direction.Down, toggle: "0:-2"));
            Swipe(level, "0:-2", swipe);
            // Compared as arrays, so the order GetActiveDowns gives matters: DownLeft comes before
            // Down in the first row.
            Assert.Equal(lit, Downs(level, "0:-2"));
            Assert.All(lit, d => Assert.Equal(ColorHelper.Blue, Tile(level, "0:-2").Edges.GetEdge(d).State.Color));
        }

        [Fact]
        public void AToggleSolvedByAHintTakesNoSwipe()
        {
            var level = Rig.LoadLevel(Data(true, true, true, "0:-3", Blue, Direction.Down, toggle: "0:-2"));
            ((Toggle)Tile(level, "0:-2").Specialization).Solve();
            // Once solved, the toggle refuses a swipe and keeps its single Down line.
            Assert.False(level.EdgeController.AddEdge(Tile(level, "0:-2"), Direction.DownLeft));
            Assert.Equal(new[] { Direction.Down }, Downs(level, "0:-2"));
        }

        /// <summary>
        /// With merging, the red line from -1:-3 and the blue one from 0:-3 leave as one violet
        /// Down line. Without it both lines pass, with red on DownRight.
        /// </summary>
        [Theory]
        [InlineData(true, new[] { Direction.Down })]
        [InlineData(false, new[] { Direction.Down, Direction.DownRight })]
        public void TwoLinesIntoAToggleMergeOnlyWhereTheLevelAllowsIt(bool merge, Direction[] lit)
        {
            var data = Data(true, true, merge, "-1:-3", Red, Direction.DownRight, toggle: "0:-2");
            data.ColorSources.Add(new ColorSourceData { Position = "0:-3", Color = Blue, Direction = Direction.Down });
            var level = Rig.LoadLevel(data);
            Assert.Equal(lit, Downs(level, "0:-2"));
            var expected = merge ? ColorHelper.Violet : ColorHelper.Red;
            Assert.Equal(expected, Tile(level, "0:-2").Edges.GetEdge(lit.Last()).State.Color);
            if (merge)
            {
                // Unmerged again by switching the second way on: each line keeps its colour.
                Swipe(level, "0:-2", Direction.DownRight);
                Assert.Equal(ColorHelper.Blue, Tile(level, "0:-2").Edges.Down.State.Color);
                Assert.Equal(ColorHelper.Red, Tile(level, "0:-2").Edges.DownRight.State.Color);
            }
        }

        [Fact]
        public void AnInvertFlipsItsLineAndABlackHoleEndsIt()
        {
            var data = Data(true, true, true, "0:-3", Blue, Direction.Down);
            data.Inverts.Add(new InvertData { Position = "0:-2" });
            data.ColorSources.Add(new ColorSourceData { Position = "2:-2", Color = Red, Direction = Direction.Down });
            data.BlackHoles.Add(new BlackHoleData { Position = "2:-1" });
            var level = Rig.LoadLevel(data);
            // The blue line leaves the invert orange and stays orange down to 0:0.
            Assert.Equal(ColorHelper.Orange, Tile(level, "0:-2").Edges.Down.State.Color);
            Assert.Equal(ColorHelper.Orange, Tile(level, "0:0").Edges.Up.State.Color);
            // The red line from 2:-2 enters the black hole, leaves it in no downward direction and
            // never reaches 2:0.
            Assert.True(Tile(level, "2:-1").Edges.Up.State.IsActive);
            Assert.Empty(Downs(level, "2:-1"));
            Assert.False(Tile(level, "2:0").Edges.Up.State.IsActive);
        }

        [Fact]
        public void ATargetLightsOnlyWithItsOwnColour()
        {
            var data = Data(true, true, true, "0:-3", Blue, Direction.Down);
            data.ColorSources.Add(new ColorSourceData { Position = "2:-2", Color = Red, Direction = Direction.Down });
            data.ColorTargets.Add(new ColorTargetData { Position = "0:-1", Color = Blue, IsRequired = true });
            data.ColorTargets.Add(new ColorTargetData { Position = "2:0", Color = Blue, IsRequired = true });
            data.ColorTargets.Add(new ColorTargetData { Position = "-2:-1", Color = Blue, IsRequired = true });
            var level = Rig.LoadLevel(data);
            // Of the three blue targets, only 0:-1, straight below the blue source, lights.
            var lit = level.GetComponentsInChildren<ColorTarget>().Where(x => x.IsActive).ToList();
            Assert.Single(lit);
            Assert.Equal("0:-1", (string)lit[0].GetComponentInParent<Tile>().Position);
        }

        private static LevelData Data(bool redirect, bool split, bool merge, string source, string color, Direction direction, string toggle = null)
        {
            var data = new LevelData { Name = "Test", LevelNumber = "1:1", Columns = 9, Rows = 9, CanRedirect = redirect, CanSplit = split, CanMerge = merge };
            data.ColorSources.Add(new ColorSourceData { Position = source, Color = color, Direction = direction });
            if (toggle != null) { data.Toggles.Add(new ToggleData { Position = toggle, Hint = 1 }); }
            return data;
        }

        private static Tile Tile(Level level, string position)
        {
            return level.TileManager.GetTile(position);
        }

        private static void Swipe(Level level, string position, Direction direction)
        {
            // Whether AddEdge accepted the swipe is dropped; callers read the lines instead.
            level.EdgeController.AddEdge(Tile(level, position), direction);
            Rig.Frames(3);
        }

        private static Direction[] Downs(Level level, string position)
        {
            return Tile(level, position).Edges.GetActiveDowns().Select(x => x.Direction).ToArray();
        }
    }
}
