/*
 * Rebuilds a level's scene content from a LevelData, spreading the work over many frames. Load
 * refuses to start while a build is running, starts the LoadInternal coroutine and reports the
 * level to an Analytics component if one is found. LoadInternal runs its steps in a fixed order:
 * it frees pooled objects, copies level settings, lays one tile per grid position, attaches tile
 * specializations, and then sets edges and their final states. Afterwards it invalidates the edge,
 * path and swipe-guide managers and resets the level's controllers, solver and history. Each loop
 * yields after every BulkSize items so that no single frame does all the work.
 */
using System;
using System.Collections;
using Scripts.Data.Level;
using Scripts.Level.Tile;
using Scripts.Level.TileSpecializations;
using UnityEngine;

namespace Scripts.Level
{
    public class LevelLoader : MonoBehaviour
    {
        /// <summary>
        /// Level whose settings, tiles and managers the loader fills; it must be assigned before
        /// Load is called.
        /// </summary>
        public Level Level;

        /// <summary>
        /// True from the moment Load accepts a request until just before the callback runs.
        /// </summary>
        public bool IsLoading { get; private set; }
        /// <summary>
        /// Number of items each loop handles before waiting for the end of the frame.
        /// </summary>
        private static readonly int BulkSize = 30;

        public void Load(
            LevelData levelData,
            Action callback = null,
            LevelNumber? nextLevel = null,
            bool loadPlaceholders = false,
            bool adjustColumnsToScreen = true)
        {
            // A request made while a build is running is dropped, and its callback never runs.
            if (IsLoading)
            {
                return;
            }

            IsLoading = true;

            // LoadInternal's first statement is a yield, so nothing is built yet when the
            // analytics call below runs.
            StartCoroutine(LoadInternal(levelData, callback, nextLevel, loadPlaceholders, adjustColumnsToScreen));

            // The Analytics component is searched for on this object and its parents; if none is
            // found, no report is made.
            var analytics = GetComponentInParent<Analytics>();
            if (analytics != null)
            {
                analytics.LevelLoaded(levelData.LevelNumber);
            }
        }

        private IEnumerator LoadInternal(
            LevelData levelData,
            Action callback,
            LevelNumber? nextLevel,
            bool loadPlaceholders,
            bool adjustColumnsToScreen)
        {
            yield return new WaitForEndOfFrame();

            // The order matters: old pooled objects are freed before new ones are obtained, and
            // LoadLevel sets Level.Size before LoadTiles enumerates it.
            yield return StartCoroutine(Clear());
            yield return StartCoroutine(LoadLevel(levelData, nextLevel, adjustColumnsToScreen));
            yield return StartCoroutine(LoadTiles());
            // Every specialization step finds its tile through TileManager.GetTile, which relies
            // on the TileManager.Reload done at the end of LoadTiles.
            yield return StartCoroutine(LoadColorSources(levelData));
            yield return StartCoroutine(LoadColorTargets(levelData));
            yield return StartCoroutine(LoadToggles(levelData));
            yield return StartCoroutine(LoadInverts(levelData));
            yield return StartCoroutine(LoadBlackHoles(levelData));
            if (loadPlaceholders)
            {
                // Placeholders come after all other specializations because they fill only the
                // tiles whose Specialization is still null.
                yield return StartCoroutine(LoadPlaceHolders());
            }
            yield return StartCoroutine(LoadEdges(levelData));
            yield return StartCoroutine(LoadEdgesFinal(levelData));

            // Each manager is invalidated in its own frame, after all tiles and edges are in
            // place.
            yield return new WaitForEndOfFrame();
            Level.EdgeManager.Invalidate();

            yield return new WaitForEndOfFrame();
            Level.PathManager.Invalidate();

            yield return new WaitForEndOfFrame();
            if (Level.SwipeGuide != null)
            {
                Level.SwipeGuide.Invalidate();
            }

            // These components are optional, so each one is reset only if it is present.
            if (Level.Controller != null)
            {
                Level.Controller.Reset();
            }

            if (Level.EdgeController != null)
            {
                Level.EdgeController.Reset();
            }

            if (Level.Solver != null)
            {
                Level.Solver.Reset();
            }

            if (Level.History != null)
            {
                Level.History.Reset();
            }

            yield return new WaitForEndOfFrame();

            // IsLoading is cleared before the callback runs, so the callback can start another
            // Load.
            IsLoading = false;

            if (callback != null)
            {
                callback();
            }
        }

        /// <summary>
        /// Frees every PooledObject under this object, including inactive ones, pausing after every
        /// 30. The final yield null waits one frame even when there is nothing to free.
        /// </summary>
        private IEnumerator Clear()
        {
            var iterator = 0;
            var pooledObjects = GetComponentsInChildren<PooledObject>(true);
            foreach (var pooledObject in pooledObjects)
            {
                pooledObject.Free();
                iterator++;

                if (iterator == BulkSize)
                {
                    iterator = 0;
                    yield return new WaitForEndOfFrame();
                }
            }

            yield return null;
        }

        /// <summary>
        /// Copies the level's settings onto Level. The column count may be widened to fill the
        /// screen.
        /// </summary>
        private IEnumerator LoadLevel(LevelData levelData, LevelNumber? nextLevel, bool adjustColumnsToScreen)
        {
            Level.Name = levelData.Name;
            Level.LevelNumber = levelData.LevelNumber;
            Level.MaxTime = levelData.MaxTime;
            Level.MaxScore = levelData.MaxScore;
            Level.NextLevelNumber = nextLevel;
            Level.Size.Columns = adjustColumnsToScreen ? AdjustColumns(levelData.Columns) : levelData.Columns;
            Level.Size.Rows = levelData.Rows;
            Level.AllowedActions.CanRedirect = levelData.CanRedirect;
            Level.AllowedActions.CanSplit = levelData.CanSplit;
            Level.AllowedActions.CanMerge = levelData.CanMerge;
            yield return null;
        }

        /// <summary>
        /// Works out how many tile columns the orthographic camera shows: its width is 2 ×
        /// orthographicSize × aspect, divided by ColumnOffset and truncated. An even count gets 5
        /// added and an odd count gets 4, so the result is always odd. For example, a quotient of
        /// 10.7 gives 10, which is even, so it becomes 15; a 9-column level is then widened to 15,
        /// while a 21-column level stays at 21.
        /// </summary>
        private int AdjustColumns(int columns)
        {
            var camera = Camera.main;
            var height = (2f * camera.orthographicSize);
            var width = height * camera.aspect;
            var visibleTiles = (int)(width / Tile.Tile.ColumnOffset);
            visibleTiles = (visibleTiles & 1) == 0 ? visibleTiles + 5 : visibleTiles + 4;

            return Math.Max(columns, visibleTiles);
        }

        /// <summary>
        /// Obtains one tile from the pool for each position in Level.Size, parents it to
        /// TileContainer, places it with GetTileWorldPosition and stores its grid position.
        /// </summary>
        private IEnumerator LoadTiles()
        {
            var iterator = 0;
            foreach (var position in Level.Size)
            {
                // Add tile, set tile and position.
                var tileObject = Level.ObjectPools.Tiles.Obtain(Level.TileContainer);
                tileObject.transform.localPosition = GetTileWorldPosition(position);
                var tile = tileObject.GetComponent<Tile.Tile>();
                tile.Position = position;

                iterator++;
                if (iterator == BulkSize)
                {
                    iterator = 0;
                    yield return new WaitForEndOfFrame();
                }
            }

            yield return new WaitForEndOfFrame();
            // Reload runs only after every tile exists, so later steps can look tiles up by
            // position.
            Level.TileManager.Reload();
            yield return new WaitForEndOfFrame();
        }

        /// <summary>
        /// Attaches a Toggle to each listed tile. Its Hint number is what LevelSolver.UseHint later
        /// compares with the next hint to apply.
        /// </summary>
        private IEnumerator LoadToggles(LevelData levelData)
        {
            var iterator = 0;
            foreach (var data in levelData.Toggles)
            {
                var tile = Level.TileManager.GetTile(data.Position);
                var specializationObject = Level.ObjectPools.Toggles.Obtain(tile.gameObject);
                var specialization = specializationObject.GetComponent<Toggle>();
                specialization.Hint = data.Hint;
                tile.Specialization = specialization;

                iterator++;
                if (iterator == BulkSize)
                {
                    iterator = 0;
                    yield return new WaitForEndOfFrame();
                }
            }

            yield return new WaitForEndOfFrame();
        }

        /// <summary>
        /// Attaches a ColorSource with a colour parsed from its hex string and a direction.
        /// </summary>
        private IEnumerator LoadColorSources(LevelData levelData)
        {
            var iterator = 0;
            foreach (var data in levelData.ColorSources)
            {
                var tile = Level.TileManager.GetTile(data.Position);
                var specializationObject = Level.ObjectPools.ColorSources.Obtain(tile.gameObject);
                var specialization = specializationObject.GetComponent<ColorSource>();
                specialization.Color = ColorHelper.FromHex(data.Color);
                specialization.Direction = data.Direction;
                tile.Specialization = specialization;

                iterator++;
                if (iterator == BulkSize)
                {
                    iterator = 0;
                    yield return new WaitForEndOfFrame();
                }
            }

            yield return new WaitForEndOfFrame();
        }

        /// <summary>
        /// Attaches a ColorTarget with a colour parsed from its hex string and a flag saying
        /// whether it is required.
        /// </summary>
        private IEnumerator LoadColorTargets(LevelData levelData)
        {
            var iterator = 0;
            foreach (var data in levelData.ColorTargets)
            {
                var tile = Level.TileManager.GetTile(data.Position);
                var specializationObject = Level.ObjectPools.ColorTargets.Obtain(tile.gameObject);
                var specialization = specializationObject.GetComponent<ColorTarget>();
                specialization.Color = ColorHelper.FromHex(data.Color);
                specialization.IsRequired = data.IsRequired;
                tile.Specialization = specialization;

                iterator++;
                if (iterator == BulkSize)
                {
                    iterator = 0;
                    yield return new WaitForEndOfFrame();
                }
            }

            yield return new WaitForEndOfFrame();
        }

        /// <summary>
        /// The counter advances only when a placeholder is created, so batches count created
        /// objects rather than tiles visited.
        /// </summary>
        private IEnumerator LoadPlaceHolders()
        {
            var iterator = 0;
            foreach (var tile in Level.TileManager)
            {
                if (tile.Specialization == null)
                {
                    var specializationObject = Level.ObjectPools.PlaceHolders.Obtain(tile.gameObject);
                    var specialization = specializationObject.GetComponent<PlaceHolder>();
                    tile.Specialization = specialization;

                    iterator++;
                    if (iterator == BulkSize)
                    {
                        iterator = 0;
                        yield return new WaitForEndOfFrame();
                    }
                }
            }

            yield return new WaitForEndOfFrame();
        }

        /// <summary>
        /// A null Edges list loads no edges, but the step still waits one frame.
        /// </summary>
        private IEnumerator LoadEdges(LevelData levelData)
        {
            if (levelData.Edges != null)
            {
                var iterator = 0;
                foreach (var data in levelData.Edges)
                {
                    var tile = Level.TileManager.GetTile(data.Position);
                    Level.EdgeManager.SetEdge(
                        tile,
                        data.Direction,
                        ColorHelper.FromHex(data.Color));
                    iterator++;

                    if (iterator == BulkSize)
                    {
                        iterator = 0;
                        yield return new WaitForEndOfFrame();
                    }
                }
            }

            yield return new WaitForEndOfFrame();
        }

        /// <summary>
        /// Marks each listed edge's final state as active with the given colour. UseHint copies
        /// this final state onto a tile's down edges.
        /// </summary>
        private IEnumerator LoadEdgesFinal(LevelData levelData)
        {
            if (levelData.EdgesFinal != null)
            {
                var iterator = 0;
                foreach (var data in levelData.EdgesFinal)
                {
                    var tile = Level.TileManager.GetTile(data.Position);
                    var edge = tile.Edges.GetEdge(data.Direction);
                    edge.FinalState.IsActive = true;
                    edge.FinalState.Color = ColorHelper.FromHex(data.Color);
                    iterator++;

                    if (iterator == BulkSize)
                    {
                        iterator = 0;
                        yield return new WaitForEndOfFrame();
                    }
                }
            }

            yield return new WaitForEndOfFrame();
        }
        /// <summary>
        /// Invert tiles take nothing from the data beyond their position.
        /// </summary>
        private IEnumerator LoadInverts(LevelData levelData)
        {
            var iterator = 0;
            foreach (var data in levelData.Inverts)
            {
                var tile = Level.TileManager.GetTile(data.Position);
                var specializationObject = Level.ObjectPools.Inverts.Obtain(tile.gameObject);
                var specialization = specializationObject.GetComponent<Invert>();
                tile.Specialization = specialization;

                iterator++;
                if (iterator == BulkSize)
                {
                    iterator = 0;
                    yield return new WaitForEndOfFrame();
                }
            }

            yield return new WaitForEndOfFrame();
        }

        /// <summary>
        /// Black-hole tiles take nothing from the data beyond their position.
        /// </summary>
        private IEnumerator LoadBlackHoles(LevelData levelData)
        {
            var iterator = 0;
            foreach (var data in levelData.BlackHoles)
            {
                var tile = Level.TileManager.GetTile(data.Position);
                var specializationObject = Level.ObjectPools.BlackHoles.Obtain(tile.gameObject);
                var specialization = specializationObject.GetComponent<BlackHole>();
                tile.Specialization = specialization;

                iterator++;
                if (iterator == BulkSize)
                {
                    iterator = 0;
                    yield return new WaitForEndOfFrame();
                }
            }

            yield return new WaitForEndOfFrame();
        }

        /// <summary>
        /// With C# integer division, Column/2 + (Column%2)*0.5 always equals Column*0.5, so y works
        /// out to (Column*0.5 − Row) × Height. For example, column 3, row 1 gives 1 − 1 + 0.5 = 0.5
        /// heights, and column −3, row 0 gives −1 − 0 − 0.5 = −1.5 heights. Each column therefore
        /// shifts half a tile, which offsets the skewed Row values that LevelSize produces.
        /// </summary>
        private Vector2 GetTileWorldPosition(TilePosition tilePosition)
        {
            return new Vector2
            {
                x = tilePosition.Column * Tile.Tile.ColumnOffset,
                y = (tilePosition.Column / 2 - tilePosition.Row + (tilePosition.Column % 2) * 0.5f) * Tile.Tile.Height
            };
        }
    }
}
