/*
 * Provides undo and redo over the edge states of every tile, with each of a tile's six edges
 * keeping snapshots by index. Save writes all edges at CurrentIndex and advances. Undo and Redo
 * move the index, load the matching snapshots, and invalidate EdgeManager, PathManager and
 * SwipeGuide so those components recompute from the restored edges. MinIndex limits how far back
 * undo can reach to Tile.Edge.MaxSnapshots steps, and Update keeps the HUD undo and redo buttons
 * in step with the indices.
 */
using UnityEngine;

namespace Scripts.Level
{
    public class LevelHistory : MonoBehaviour
    {
        private Level _level;
        private Game _game;

        protected Level Level
        {
            get { return _level ?? (_level = GetComponent<Level>()); }
        }

        protected Game Game
        {
            get { return _game ?? (_game = GetComponentInParent<Game>()); }
        }

        protected int CurrentIndex { get; private set; }
        protected int MaxIndex { get; private set; }
        /// <summary>
        /// Equals MaxIndex minus Tile.Edge.MaxSnapshots, floored at zero, so until more than
        /// MaxSnapshots saves have been made, undo can reach index 0.
        /// </summary>
        protected int MinIndex
        {
            get
            {
                var index = MaxIndex - Tile.Edge.MaxSnapshots;
                return (index > 0) ? index : 0;
            }
        }

        /// <summary>
        /// Calls PrepareSnapshot on all six edges of every tile, the same first step Undo performs
        /// before loading.
        /// </summary>
        public void Prepare()
        {
            foreach (var tile in Level.TileManager)
            {
                tile.Edges.UpLeft.PrepareSnapshot();
                tile.Edges.Up.PrepareSnapshot();
                tile.Edges.UpRight.PrepareSnapshot();
                tile.Edges.DownLeft.PrepareSnapshot();
                tile.Edges.Down.PrepareSnapshot();
                tile.Edges.DownRight.PrepareSnapshot();
            }
        }

        public void Save()
        {
            foreach (var tile in Level.TileManager)
            {
                tile.Edges.UpLeft.SaveSnapshot(CurrentIndex);
                tile.Edges.Up.SaveSnapshot(CurrentIndex);
                tile.Edges.UpRight.SaveSnapshot(CurrentIndex);
                tile.Edges.DownLeft.SaveSnapshot(CurrentIndex);
                tile.Edges.Down.SaveSnapshot(CurrentIndex);
                tile.Edges.DownRight.SaveSnapshot(CurrentIndex);
            }

            // Setting MaxIndex to the new index drops any redo range. For example, after three
            // saves (index 3), Undo moves to 2, and a new Save writes slot 2 and resets both
            // indices to 3.
            CurrentIndex++;
            MaxIndex = CurrentIndex;

        }

        public void Undo()
        {
            // Undo leaves MaxIndex unchanged, so Redo can step forward again afterwards.
            if (CurrentIndex <= MinIndex)
            {
                return;
            }

            CurrentIndex--;

            foreach (var tile in Level.TileManager)
            {
                tile.Edges.UpLeft.PrepareSnapshot();
                tile.Edges.Up.PrepareSnapshot();
                tile.Edges.UpRight.PrepareSnapshot();
                tile.Edges.DownLeft.PrepareSnapshot();
                tile.Edges.Down.PrepareSnapshot();
                tile.Edges.DownRight.PrepareSnapshot();

                // For each edge, the order is prepare, then load the new current slot, then save
                // into the slot just above it. That slot is exactly the one Redo loads after
                // incrementing.
                tile.Edges.UpLeft.LoadSnapshot(CurrentIndex);
                tile.Edges.Up.LoadSnapshot(CurrentIndex);
                tile.Edges.UpRight.LoadSnapshot(CurrentIndex);
                tile.Edges.DownLeft.LoadSnapshot(CurrentIndex);
                tile.Edges.Down.LoadSnapshot(CurrentIndex);
                tile.Edges.DownRight.LoadSnapshot(CurrentIndex);

                tile.Edges.UpLeft.SaveSnapshot(CurrentIndex + 1);
                tile.Edges.Up.SaveSnapshot(CurrentIndex + 1);
                tile.Edges.UpRight.SaveSnapshot(CurrentIndex + 1);
                tile.Edges.DownLeft.SaveSnapshot(CurrentIndex + 1);
                tile.Edges.Down.SaveSnapshot(CurrentIndex + 1);
                tile.Edges.DownRight.SaveSnapshot(CurrentIndex + 1);
            }

            // EdgeManager answers invalidation by running Reload, which recomputes outputs from
            // the restored edges.
            Level.EdgeManager.Invalidate();
            Level.PathManager.Invalidate();
            Level.SwipeGuide.Invalidate();

        }

        public void Redo()
        {
            if (CurrentIndex >= MaxIndex)
            {
                return;
            }

            CurrentIndex++;

            foreach (var tile in Level.TileManager)
            {
                tile.Edges.UpLeft.LoadSnapshot(CurrentIndex);
                tile.Edges.Up.LoadSnapshot(CurrentIndex);
                tile.Edges.UpRight.LoadSnapshot(CurrentIndex);
                tile.Edges.DownLeft.LoadSnapshot(CurrentIndex);
                tile.Edges.Down.LoadSnapshot(CurrentIndex);
                tile.Edges.DownRight.LoadSnapshot(CurrentIndex);
            }

            Level.EdgeManager.Invalidate();
            Level.PathManager.Invalidate();
            Level.SwipeGuide.Invalidate();

        }

        /// <summary>
        /// Only the indices are reset here; the snapshot slots are overwritten by later saves.
        /// </summary>
        public void Reset()
        {
            CurrentIndex = 0;
            MaxIndex = 0;
        }

        protected void Update()
        {
            // The HUD buttons are left alone while paused and during the tutorial.
            if (!Level.Controller.IsPlaying || Level.LevelNumber == LevelNumber.Tutorial)
            {
                return;
            }

            var undoEnabled = (CurrentIndex > MinIndex);
            var redoEnabled = (CurrentIndex < MaxIndex);

            // SetEnabled is called only when the state actually changes, not on every frame.
            if (Game.Hud.UndoButton.IsEnabled != undoEnabled)
            {
                Game.Hud.UndoButton.SetEnabled(undoEnabled, false);
            }

            if (Game.Hud.RedoButton.IsEnabled != redoEnabled)
            {
                Game.Hud.RedoButton.SetEnabled(redoEnabled, false);
            }
        }
    }
}
