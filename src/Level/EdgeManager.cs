/*
 * Routes coloured signals downward through the tile grid by recomputing the lower three edges of
 * every tile from its upper three edges. Reload visits each tile in the TileManager's enumeration
 * order and chooses outputs from four inputs: the tile's specialization, how many upper edges are
 * active, which lower edges are already active, and the redirect, split and merge permissions.
 * Every edge write goes through SetEdge, which also mirrors the state onto the facing edge of the
 * neighbouring tile, so an output written here is what that neighbour later sees. Reload runs from
 * UpdateWhenInvalid, so callers trigger a recompute by invalidating this component.
 */
using UnityEngine;

namespace Scripts.Level
{
    /// <summary>
    /// Unity runs this component's callbacks in the editor as well as in play mode, so edges can be
    /// recomputed while a level is being edited.
    /// </summary>
    [ExecuteInEditMode]
    public class EdgeManager : InvalidableMonoBehaviour
    {
        /// <summary>
        /// Cached sibling Level component, filled lazily by the Level property.
        /// </summary>
        private Level _level;

        protected Level Level
        {
            get { return _level ?? (_level = GetComponent<Level>()); }
        }

        /// <summary>
        /// Returns true when the edge's active flag or stored colour differs from the requested
        /// one; a null colour deactivates the edge and stores default(Color32). The neighbour's
        /// facing edge is overwritten whether or not anything changed.
        /// </summary>
        public bool SetEdge(Tile.Tile tile, Direction direction, Color32? color)
        {
            var result = false;

            var currentEdge = tile.Edges.GetEdge(direction);
            var isActive = color != null;
            var colorValue = color.GetValueOrDefault();

            // Inactive edges are still compared by colour: an inactive edge holding red, set again
            // to null, reports a change because its stored colour becomes default(Color32).
            if (isActive != currentEdge.State.IsActive ||
                (isActive == currentEdge.State.IsActive && !ColorHelper.AreEqual(currentEdge.State.Color, colorValue)))
            {
                result = true;
            }

            currentEdge.State.IsActive = isActive;
            currentEdge.State.Color = colorValue;

            // If no tile exists at the translated position, such as at the grid border, only this
            // tile's edge is written.
            var oppositeTilePosition = tile.Position.Translate(direction);

            if (Level.TileManager.HasTile(oppositeTilePosition))
            {
                var oppositeTile = Level.TileManager.GetTile(oppositeTilePosition);
                // The neighbour's edge in the opposite direction is the same physical edge seen
                // from the other side, so both copies stay in agreement.
                var oppositeEdge = oppositeTile.Edges.GetEdge(DirectionHelper.GetOpposite(direction));
                oppositeEdge.State.IsActive = color != null;
                oppositeEdge.State.Color = color.GetValueOrDefault();
            }

            return result;
        }

        /// <summary>
        /// For every Toggle tile that is not solved, clears whichever lower edges are active, which
        /// also clears the neighbours' facing edges. Solved toggles keep their outputs. Edges that
        /// are already inactive are skipped, so their stored colour and their neighbour's copy stay
        /// as they are.
        /// </summary>
        public void ResetToggles()
        {

            foreach (var tile in Level.TileManager)
            {
                var toggle = tile.Specialization as TileSpecializations.Toggle;
                if (toggle != null && !toggle.IsSolved)
                {
                    if (tile.Edges.DownLeft.State.IsActive)
                    {
                        SetEdge(tile, Direction.DownLeft, null);
                    }

                    if (tile.Edges.Down.State.IsActive)
                    {
                        SetEdge(tile, Direction.Down, null);
                    }

                    if (tile.Edges.DownRight.State.IsActive)
                    {
                        SetEdge(tile, Direction.DownRight, null);
                    }
                }
            }

        }

        /// <summary>
        /// Invalidation from outside, such as from undo and redo in LevelHistory, lands here and
        /// recomputes every edge.
        /// </summary>
        protected override void UpdateWhenInvalid()
        {
            Reload();
        }

        public void Reload()
        {
            // A missing level-wide AllowedActions permits everything, but a tile needs its own
            // AllowedActions that grant the action. A tile without a specialization can therefore
            // never redirect, split or merge, even when the level allows all three.
            var allowedActions = Level.AllowedActions;

            foreach (var tile in Level.TileManager)
            {
                var tileAllowedActions = (tile.Specialization != null) ? tile.Specialization.AllowedActions : null;

                var canRedirect = (allowedActions == null || allowedActions.CanRedirect) && (tileAllowedActions != null && tileAllowedActions.CanRedirect);
                var canSplit = (allowedActions == null || allowedActions.CanSplit) && (tileAllowedActions != null && tileAllowedActions.CanSplit);
                var canMerge = (allowedActions == null || allowedActions.CanMerge) && (tileAllowedActions != null && tileAllowedActions.CanMerge);

                // At most one of these checks can succeed, because the specialization is a single
                // object. ColorSource and BlackHole override the input-count logic below, while
                // Invert only changes output colours through GetColor.
                var colorSource = tile.Specialization as TileSpecializations.ColorSource;
                var isInvert = tile.Specialization is TileSpecializations.Invert;
                var isBlackHole = tile.Specialization is TileSpecializations.BlackHole;

                var edges = tile.Edges;

                // The branch chosen below depends only on this count, which is taken before any
                // edge of this tile is rewritten. A count of 0, or any value other than 1 to 3,
                // falls through to the final clearing branch.
                var activeUpCount = edges.ActiveUpCount;

                // A colour source ignores its inputs: all three lower edges are cleared first, and
                // then only its configured direction is lit in its configured colour.
                if (colorSource != null)
                {
                    SetEdge(tile, Direction.DownLeft, null);
                    SetEdge(tile, Direction.Down, null);
                    SetEdge(tile, Direction.DownRight, null);

                    SetEdge(tile, colorSource.Direction, colorSource.Color);
                }
                else if (isBlackHole)
                {
                    SetEdge(tile, Direction.DownLeft, null);
                    SetEdge(tile, Direction.Down, null);
                    SetEdge(tile, Direction.DownRight, null);
                }
                else if (activeUpCount == 1)
                {
                    // An UpLeft input can only leave through Down or DownRight, and its default
                    // output is DownRight, so any signal on DownLeft is removed first.
                    if (edges.UpLeft.State.IsActive)
                    {
                        if (edges.DownLeft.State.IsActive)
                        {
                            SetEdge(tile, Direction.DownLeft, null);
                        }

                        if (edges.DownRight.State.IsActive && edges.Down.State.IsActive)
                        {
                            // Equal colours on both outputs mark an existing split. For example,
                            // Down and DownRight both red with canSplit true, and a new blue
                            // input, gives blue on both. If they held red and green, Down is
                            // cleared and only DownRight carries blue.
                            var isEqual = ColorHelper.AreEqual(edges.DownRight.State.Color, edges.Down.State.Color);

                            if (isEqual && canSplit)
                            {
                                SetEdge(tile, Direction.Down, GetColor(edges.UpLeft.State.Color, isInvert));
                                SetEdge(tile, Direction.DownRight, GetColor(edges.UpLeft.State.Color, isInvert));
                            }
                            else
                            {
                                SetEdge(tile, Direction.Down, null);
                                SetEdge(tile, Direction.DownRight, GetColor(edges.UpLeft.State.Color, isInvert));
                            }
                        }
                        else if (edges.Down.State.IsActive && canRedirect)
                        {
                            SetEdge(tile, Direction.Down, GetColor(edges.UpLeft.State.Color, isInvert));
                            SetEdge(tile, Direction.DownRight, null);
                        }
                        else
                        {
                            SetEdge(tile, Direction.DownRight, GetColor(edges.UpLeft.State.Color, isInvert));
                            SetEdge(tile, Direction.Down, null);
                        }
                    }
                    else if (edges.Up.State.IsActive)
                    {
                        // All three outputs lit is not a pattern this branch keeps, so it
                        // collapses to Down alone.
                        if (edges.DownLeft.State.IsActive && edges.Down.State.IsActive && edges.DownRight.State.IsActive)
                        {
                            SetEdge(tile, Direction.DownLeft, null);
                            SetEdge(tile, Direction.Down, GetColor(edges.Up.State.Color, isInvert));
                            SetEdge(tile, Direction.DownRight, null);
                        }
                        else if (edges.DownLeft.State.IsActive && edges.Down.State.IsActive)
                        {
                            var isEqual = ColorHelper.AreEqual(edges.DownLeft.State.Color, edges.Down.State.Color);

                            if (isEqual && canSplit)
                            {
                                SetEdge(tile, Direction.DownLeft, GetColor(edges.Up.State.Color, isInvert));
                                SetEdge(tile, Direction.Down, GetColor(edges.Up.State.Color, isInvert));
                                SetEdge(tile, Direction.DownRight, null);
                            }
                            else
                            {
                                SetEdge(tile, Direction.DownLeft, null);
                                SetEdge(tile, Direction.Down, GetColor(edges.Up.State.Color, isInvert));
                                SetEdge(tile, Direction.DownRight, null);
                            }
                        }
                        else if (edges.Down.State.IsActive && edges.DownRight.State.IsActive)
                        {
                            var isEqual = ColorHelper.AreEqual(edges.DownRight.State.Color, edges.Down.State.Color);

                            if (isEqual && canSplit)
                            {
                                SetEdge(tile, Direction.DownRight, GetColor(edges.Up.State.Color, isInvert));
                                SetEdge(tile, Direction.Down, GetColor(edges.Up.State.Color, isInvert));
                                SetEdge(tile, Direction.DownLeft, null);
                            }
                            else
                            {
                                SetEdge(tile, Direction.DownRight, null);
                                SetEdge(tile, Direction.Down, GetColor(edges.Up.State.Color, isInvert));
                                SetEdge(tile, Direction.DownLeft, null);
                            }
                        }
                        else if (edges.DownLeft.State.IsActive && edges.DownRight.State.IsActive)
                        {
                            SetEdge(tile, Direction.Down, GetColor(edges.Up.State.Color, isInvert));
                            SetEdge(tile, Direction.DownLeft, null);
                            SetEdge(tile, Direction.DownRight, null);
                        }
                        else if (edges.DownLeft.State.IsActive && canRedirect)
                        {
                            SetEdge(tile, Direction.DownLeft, GetColor(edges.Up.State.Color, isInvert));
                            SetEdge(tile, Direction.Down, null);
                            SetEdge(tile, Direction.DownRight, null);
                        }
                        else if (edges.DownRight.State.IsActive && canRedirect)
                        {
                            SetEdge(tile, Direction.DownRight, GetColor(edges.Up.State.Color, isInvert));
                            SetEdge(tile, Direction.DownLeft, null);
                            SetEdge(tile, Direction.Down, null);
                        }
                        else
                        {
                            SetEdge(tile, Direction.Down, GetColor(edges.Up.State.Color, isInvert));
                            SetEdge(tile, Direction.DownLeft, null);
                            SetEdge(tile, Direction.DownRight, null);
                        }
                    }
                    else if (edges.UpRight.State.IsActive)
                    {
                        if (edges.DownRight.State.IsActive)
                        {
                            SetEdge(tile, Direction.DownRight, null);
                        }

                        if (edges.DownLeft.State.IsActive && edges.Down.State.IsActive)
                        {
                            var isEqual = ColorHelper.AreEqual(edges.DownLeft.State.Color, edges.Down.State.Color);

                            if (isEqual && canSplit)
                            {
                                SetEdge(tile, Direction.Down, GetColor(edges.UpRight.State.Color, isInvert));
                                SetEdge(tile, Direction.DownLeft, GetColor(edges.UpRight.State.Color, isInvert));
                            }
                            else
                            {
                                SetEdge(tile, Direction.Down, null);
                                SetEdge(tile, Direction.DownLeft, GetColor(edges.UpRight.State.Color, isInvert));
                            }
                        }
                        else if (edges.Down.State.IsActive && canRedirect)
                        {
                            SetEdge(tile, Direction.Down, GetColor(edges.UpRight.State.Color, isInvert));
                            SetEdge(tile, Direction.DownLeft, null);
                        }
                        else
                        {
                            SetEdge(tile, Direction.DownLeft, GetColor(edges.UpRight.State.Color, isInvert));
                            SetEdge(tile, Direction.Down, null);
                        }

                    }

                }
                else if (activeUpCount == 2)
                {
                    // DownLeft is cleared first, because inputs on UpLeft and Up can only reach
                    // Down and DownRight.
                    if (edges.UpLeft.State.IsActive && edges.Up.State.IsActive)
                    {
                        if (edges.DownLeft.State.IsActive)
                        {
                            SetEdge(tile, Direction.DownLeft, null);
                        }

                        // When both outputs are already lit, or merging is forbidden, each input
                        // keeps its own colour: UpLeft goes to DownRight and Up goes to Down.
                        // Otherwise, with at most one of them lit, the inputs merge.
                        if ((edges.Down.State.IsActive && edges.DownRight.State.IsActive) || !canMerge)
                        {
                            SetEdge(tile, Direction.DownRight, GetColor(edges.UpLeft.State.Color, isInvert));
                            SetEdge(tile, Direction.Down, GetColor(edges.Up.State.Color, isInvert));
                        }
                        else
                        {
                            // The merged colour is ColorHelper.Lerp at t = 0.5 between the two
                            // inputs. It goes to DownRight if that edge is already lit, otherwise
                            // to Down.
                            var color = ColorHelper.Lerp(edges.UpLeft.State.Color, edges.Up.State.Color, 0.5f);

                            if (edges.DownRight.State.IsActive)
                            {
                                SetEdge(tile, Direction.DownRight, GetColor(color, isInvert));
                                SetEdge(tile, Direction.Down, null);
                            }
                            else
                            {
                                SetEdge(tile, Direction.Down, GetColor(color, isInvert));
                                SetEdge(tile, Direction.DownRight, null);
                            }
                        }

                    }
                    else if (edges.UpLeft.State.IsActive && edges.UpRight.State.IsActive)
                    {
                        SetEdge(tile, Direction.DownLeft, GetColor(edges.UpRight.State.Color, isInvert));
                        SetEdge(tile, Direction.Down, null);
                        SetEdge(tile, Direction.DownRight, GetColor(edges.UpLeft.State.Color, isInvert));

                    }
                    else if (edges.Up.State.IsActive && edges.UpRight.State.IsActive)
                    {
                        if (edges.DownRight.State.IsActive)
                        {
                            SetEdge(tile, Direction.DownRight, null);
                        }

                        if ((edges.Down.State.IsActive && edges.DownLeft.State.IsActive) || !canMerge)
                        {
                            SetEdge(tile, Direction.Down, GetColor(edges.Up.State.Color, isInvert));
                            SetEdge(tile, Direction.DownLeft, GetColor(edges.UpRight.State.Color, isInvert));
                        }
                        else
                        {
                            var color = ColorHelper.Lerp(edges.UpRight.State.Color, edges.Up.State.Color, 0.5f);

                            if (edges.DownLeft.State.IsActive)
                            {
                                SetEdge(tile, Direction.DownLeft, GetColor(color, isInvert));
                                SetEdge(tile, Direction.Down, null);
                            }
                            else
                            {
                                SetEdge(tile, Direction.Down, GetColor(color, isInvert));
                                SetEdge(tile, Direction.DownLeft, null);
                            }
                        }
                    }
                }
                else if (activeUpCount == 3)
                {
                    SetEdge(tile, Direction.DownLeft, GetColor(edges.UpRight.State.Color, isInvert));
                    SetEdge(tile, Direction.Down, GetColor(edges.Up.State.Color, isInvert));
                    SetEdge(tile, Direction.DownRight, GetColor(edges.UpLeft.State.Color, isInvert));
                }
                else
                {
                    if (edges.DownLeft.State.IsActive)
                    {
                        SetEdge(tile, Direction.DownLeft, null);
                    }

                    if (edges.Down.State.IsActive)
                    {
                        SetEdge(tile, Direction.Down, null);
                    }

                    if (edges.DownRight.State.IsActive)
                    {
                        SetEdge(tile, Direction.DownRight, null);
                    }
                }

            }


        }

        /// <summary>
        /// Invert tiles apply ColorHelper.Invert to every colour they emit, including merged
        /// colours and split copies.
        /// </summary>
        private Color32 GetColor(Color32 color, bool isInvert)
        {
            return isInvert ? ColorHelper.Invert(color) : color;
        }

    }
}
