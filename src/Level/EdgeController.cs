using System.Linq;
using Scripts.Level.TileSpecializations;
using UnityEngine;

namespace Scripts.Level
{
    /// <summary>
    /// Turns the player's swipes into edges: the swipe's start picks the tile and its angle the
    /// direction, in six 60 degree sectors around UpRight (30), Up (90), UpLeft (150), DownLeft
    /// (210), Down (270) and DownRight (330).
    /// </summary>
    public class EdgeController : MonoBehaviour
    {
        private Level _level;
        private SwipeController _swipeController;

        protected Level Level
        {
            get { return _level ?? (_level = GetComponent<Level>()); }
        }

        protected SwipeController SwipeController
        {
            get { return _swipeController ?? (_swipeController = GetComponent<SwipeController>()); }
        }

        public int Moves { get; private set; }

        public void Reset()
        {
            Moves = 0;
        }

        /// <summary>
        /// Sets a colour source's direction (in the designer, which has no LevelController), or
        /// switches a toggle's down edge: off when it is on, else on with the colour of the line the
        /// tile carries. EdgeManager then keeps, splits, merges, redirects or reverts that choice by
        /// the allowed actions. Returns false when the tile takes no edge that way (a toggle solved by
        /// a hint takes none).
        /// </summary>
        public bool AddEdge(Tile.Tile tile, Direction direction)
        {
            var isDown = direction == Direction.DownLeft || direction == Direction.Down || direction == Direction.DownRight;
            var colorSource = Level.Controller == null ? tile.Specialization as ColorSource : null;
            var toggle = tile.Specialization as Toggle;
            if (!isDown || (colorSource == null && (toggle == null || toggle.IsSolved)))
            {
                return false;
            }

            if (colorSource != null)
            {
                colorSource.Direction = direction;
            }
            else if (tile.Edges.GetEdge(direction).State.IsActive)
            {
                Level.EdgeManager.SetEdge(tile, direction, null);
            }
            else
            {
                var line = tile.Edges.GetActiveDowns().Concat(tile.Edges.GetActiveUps()).FirstOrDefault();
                if (line == null)
                {
                    return false;
                }

                // One line in that may not split: the new way replaces the old one, a redirect.
                if (tile.Edges.ActiveUpCount == 1 && !CanSplit(tile))
                {
                    foreach (var edge in tile.Edges.GetActiveDowns())
                    {
                        Level.EdgeManager.SetEdge(tile, edge.Direction, null);
                    }
                }

                Level.EdgeManager.SetEdge(tile, direction, line.State.Color);
            }

            Level.EdgeManager.Invalidate();
            Level.PathManager.Invalidate();
            if (Level.SwipeGuide != null)
            {
                Level.SwipeGuide.Invalidate();
            }

            return true;
        }

        /// <summary>
        /// Runs after every Update, so the swipe SwipeController reported this frame is seen.
        /// </summary>
        protected void LateUpdate()
        {
            // The designer scene has no LevelController, so there swipes always count; in the game
            // they count while the level is played, but not over the scripted tutorial.
            var controller = Level.Controller;
            if (!SwipeController.HasSwiped || (controller != null && (!controller.IsPlaying || Level.LevelNumber == LevelNumber.Tutorial)))
            {
                return;
            }

            var start = SwipeController.StartVector;
            var tile = Level.TileManager.FirstOrDefault(x => ((Vector2)x.transform.position - start).magnitude <= Tile.Tile.Radius);
            if (tile == null)
            {
                return;
            }

            // The snapshot is taken before the change and kept only when there was one.
            if (Level.History != null)
            {
                Level.History.Prepare();
            }

            if (!AddEdge(tile, GetDirection(SwipeController.Angle)))
            {
                return;
            }

            if (Level.History != null)
            {
                Level.History.Save();
            }

            Moves++;
        }

        private bool CanSplit(Tile.Tile tile)
        {
            var levelActions = Level.AllowedActions;
            var tileActions = tile.Specialization.AllowedActions;
            return (levelActions == null || levelActions.CanSplit) && tileActions != null && tileActions.CanSplit;
        }

        private static Direction GetDirection(float angle)
        {
            if (angle < 60) { return Direction.UpRight; }
            if (angle < 120) { return Direction.Up; }
            if (angle < 180) { return Direction.UpLeft; }
            if (angle < 240) { return Direction.DownLeft; }
            if (angle < 300) { return Direction.Down; }
            return Direction.DownRight;
        }
    }
}
