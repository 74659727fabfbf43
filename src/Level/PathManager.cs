/*
 * Rebuilds the path sprites drawn on every tile from the state of its six links. For each tile it
 * hides all six path parts, counts the active up and down links, and picks sprites from
 * PathSprites by index for the matching layout. Each part is tinted with the colour of the link it
 * stands for. Where joined links share a colour one combined sprite is used; where the colours
 * differ the layout is split into pieces in separate parts, so each piece carries its own tint. It
 * runs again whenever the component is invalidated, in the editor as well as in play.
 */
using Scripts;
using Scripts.Level.Tile;
using UnityEngine;

namespace Scripts.Level
{
    [ExecuteInEditMode]
    public class PathManager : InvalidableMonoBehaviour
    {
        /// <summary>
        /// Indexed by the numbers in Reload; the highest index used is 26, so it needs at least 27
        /// sprites.
        /// </summary>
        public Sprite[] PathSprites;

        private Level _level;
        /// <summary>
        /// Looked up on this same GameObject, not on a parent, and cached on first use.
        /// </summary>
        protected Level Level { get { return _level ?? (_level = GetComponent<Level>()); } }

        protected override void UpdateWhenInvalid()
        {
            // Any invalidation rebuilds every tile, not only the ones that changed.
            Reload();
        }

        public void Reload()
        {
            foreach (var tile in Level.TileManager)
            {
                // All six parts are cleared first, so sprites from a previous layout never linger;
                // each branch below shows only the parts it needs.
                tile.PathPart1.Hide();
                tile.PathPart2.Hide();
                tile.PathPart3.Hide();
                tile.PathPart4.Hide();
                tile.PathPart5.Hide();
                tile.PathPart6.Hide();

                var edges = tile.Edges;
                // Both counts range from 0 to 3, and the pair picks the branch. For example, one
                // active up link and two active down links take the third branch.
                var numActiveUps = edges.ActiveUpCount;
                var numActiveDowns = edges.ActiveDownCount;

                // A single downward link with nothing above, such as a path's start, ends at the
                // tile centre: the lower halves of the straight through-paths below, sprite 20 for
                // Down, 23 for DownRight and 26 for DownLeft.
                if (numActiveUps == 0 && numActiveDowns == 1)
                {
                    if (edges.Down.State.IsActive)
                    {
                        AddPathPart(tile.PathPart1, 20, edges.Down.State.Color);
                    }
                    else if (edges.DownRight.State.IsActive)
                    {
                        AddPathPart(tile.PathPart1, 23, edges.DownRight.State.Color);
                    }
                    else if (edges.DownLeft.State.IsActive)
                    {
                        AddPathPart(tile.PathPart1, 26, edges.DownLeft.State.Color);
                    }
                }
                else if (numActiveUps == 1 && numActiveDowns == 1)
                {
                    // Straight-through pairs compare their two colours. Equal colours give one
                    // sprite in part 1; different colours give an upper and a lower piece in parts
                    // 1 and 2, each tinted with its own link's colour.
                    if (edges.Up.State.IsActive && edges.Down.State.IsActive)
                    {
                        if (edges.Up.State.Color.Equals(edges.Down.State.Color))
                        {
                            AddPathPart(tile.PathPart1, 1, edges.Up.State.Color);
                        }
                        else
                        {
                            AddPathPart(tile.PathPart1, 19, edges.Up.State.Color);
                            AddPathPart(tile.PathPart2, 20, edges.Down.State.Color);
                        }
                    }
                    else if (edges.UpLeft.State.IsActive && edges.DownRight.State.IsActive)
                    {
                        if (edges.UpLeft.State.Color.Equals(edges.DownRight.State.Color))
                        {
                            AddPathPart(tile.PathPart1, 0, edges.UpLeft.State.Color);
                        }
                        else
                        {
                            AddPathPart(tile.PathPart1, 22, edges.UpLeft.State.Color);
                            AddPathPart(tile.PathPart2, 23, edges.DownRight.State.Color);
                        }
                    }
                    else if (edges.UpRight.State.IsActive && edges.DownLeft.State.IsActive)
                    {
                        if (edges.UpRight.State.Color.Equals(edges.DownLeft.State.Color))
                        {
                            AddPathPart(tile.PathPart1, 2, edges.UpRight.State.Color);
                        }
                        else
                        {
                            AddPathPart(tile.PathPart1, 25, edges.UpRight.State.Color);
                            AddPathPart(tile.PathPart2, 26, edges.DownLeft.State.Color);
                        }
                    }
                    else if (edges.UpLeft.State.IsActive && edges.Down.State.IsActive)
                    {
                        AddPathPart(tile.PathPart1, 3, edges.UpLeft.State.Color);
                    }
                    else if (edges.UpRight.State.IsActive && edges.Down.State.IsActive)
                    {
                        AddPathPart(tile.PathPart1, 4, edges.UpRight.State.Color);
                    }
                    else if (edges.Up.State.IsActive && edges.DownLeft.State.IsActive)
                    {
                        AddPathPart(tile.PathPart1, 5, edges.Up.State.Color);
                    }
                    else if (edges.Up.State.IsActive && edges.DownRight.State.IsActive)
                    {
                        AddPathPart(tile.PathPart1, 6, edges.Up.State.Color);
                    }
                }
                else if (numActiveUps == 1 && numActiveDowns == 2)
                {
                    if (edges.Up.State.IsActive && edges.DownLeft.State.IsActive && edges.Down.State.IsActive)
                    {
                        AddPathPart(tile.PathPart1, 11, edges.Up.State.Color);
                    }
                    else if (edges.Up.State.IsActive && edges.Down.State.IsActive && edges.DownRight.State.IsActive)
                    {
                        AddPathPart(tile.PathPart1, 12, edges.Up.State.Color);
                    }
                    else if (edges.UpLeft.State.IsActive && edges.Down.State.IsActive && edges.DownRight.State.IsActive)
                    {
                        AddPathPart(tile.PathPart1, 13, edges.UpLeft.State.Color);
                    }
                    else if (edges.UpRight.State.IsActive && edges.DownLeft.State.IsActive && edges.Down.State.IsActive)
                    {
                        AddPathPart(tile.PathPart1, 14, edges.UpRight.State.Color);
                    }
                }
                else if (numActiveUps == 2 && numActiveDowns == 1)
                {
                    // Two up links with one down link: when the two ups share a colour, one sprite
                    // in the Up colour covers the whole junction. Otherwise three pieces go to
                    // parts 1 to 3, one per link. Only these four pairings are matched; any
                    // pairing of UpLeft with UpRight draws nothing.
                    if (edges.UpLeft.State.IsActive && edges.Up.State.IsActive && edges.Down.State.IsActive)
                    {
                        if (edges.UpLeft.State.Color.Equals(edges.Up.State.Color))
                        {
                            AddPathPart(tile.PathPart1, 7, edges.Up.State.Color);
                        }
                        else
                        {
                            AddPathPart(tile.PathPart1, 15, edges.UpLeft.State.Color);
                            AddPathPart(tile.PathPart2, 16, edges.Up.State.Color);
                            AddPathPart(tile.PathPart3, 17, edges.Down.State.Color);
                        }
                    }
                    else if (edges.UpLeft.State.IsActive && edges.Up.State.IsActive && edges.DownRight.State.IsActive)
                    {
                        if (edges.UpLeft.State.Color.Equals(edges.Up.State.Color))
                        {
                            AddPathPart(tile.PathPart1, 9, edges.Up.State.Color);
                        }
                        else
                        {
                            AddPathPart(tile.PathPart1, 21, edges.Up.State.Color);
                            AddPathPart(tile.PathPart2, 22, edges.UpLeft.State.Color);
                            AddPathPart(tile.PathPart3, 23, edges.DownRight.State.Color);
                        }
                    }
                    else if (edges.Up.State.IsActive && edges.UpRight.State.IsActive && edges.DownLeft.State.IsActive)
                    {
                        if (edges.Up.State.Color.Equals(edges.UpRight.State.Color))
                        {
                            AddPathPart(tile.PathPart1, 10, edges.Up.State.Color);
                        }
                        else
                        {
                            AddPathPart(tile.PathPart1, 24, edges.Up.State.Color);
                            AddPathPart(tile.PathPart2, 25, edges.UpRight.State.Color);
                            AddPathPart(tile.PathPart3, 26, edges.DownLeft.State.Color);
                        }
                    }
                    else if (edges.Up.State.IsActive && edges.UpRight.State.IsActive && edges.Down.State.IsActive)
                    {
                        if (edges.Up.State.Color.Equals(edges.UpRight.State.Color))
                        {
                            AddPathPart(tile.PathPart1, 8, edges.Up.State.Color);
                        }
                        else
                        {
                            AddPathPart(tile.PathPart1, 18, edges.UpRight.State.Color);
                            AddPathPart(tile.PathPart2, 19, edges.Up.State.Color);
                            AddPathPart(tile.PathPart3, 20, edges.Down.State.Color);
                        }
                    }
                }
                else if (numActiveUps > 0 && numActiveDowns == 0)
                {
                    if (edges.Up.State.IsActive)
                    {
                        AddPathPart(tile.PathPart1, 21, edges.Up.State.Color);
                    }
                    if (edges.UpLeft.State.IsActive)
                    {
                        AddPathPart(tile.PathPart2, 22, edges.UpLeft.State.Color);
                    }
                    if (edges.UpRight.State.IsActive)
                    {
                        AddPathPart(tile.PathPart3, 25, edges.UpRight.State.Color);
                    }
                }
                else if (numActiveUps > 1 && numActiveUps == numActiveDowns)
                {
                    if (edges.UpLeft.State.IsActive)
                    {
                        if (edges.UpLeft.State.Color.Equals(edges.DownRight.State.Color))
                        {
                            AddPathPart(tile.PathPart1, 0, edges.UpLeft.State.Color);
                        }
                        else
                        {
                            AddPathPart(tile.PathPart1, 22, edges.UpLeft.State.Color);
                            AddPathPart(tile.PathPart2, 23, edges.DownRight.State.Color);
                        }
                    }

                    if (edges.Up.State.IsActive)
                    {
                        if (edges.Up.State.Color.Equals(edges.Down.State.Color))
                        {
                            AddPathPart(tile.PathPart3, 1, edges.Up.State.Color);
                        }
                        else
                        {
                            AddPathPart(tile.PathPart3, 19, edges.Up.State.Color);
                            AddPathPart(tile.PathPart4, 20, edges.Down.State.Color);
                        }
                    }

                    if (edges.UpRight.State.IsActive)
                    {
                        if (edges.UpRight.State.Color.Equals(edges.DownLeft.State.Color))
                        {
                            AddPathPart(tile.PathPart5, 2, edges.UpRight.State.Color);
                        }
                        else
                        {
                            AddPathPart(tile.PathPart5, 25, edges.UpRight.State.Color);
                            AddPathPart(tile.PathPart6, 26, edges.DownLeft.State.Color);
                        }
                    }
                }
            }
        }

        private void AddPathPart(Scripts.Level.Tile.PathPart pathPart, int index, Color32 color)
        {
            // An index outside PathSprites throws IndexOutOfRangeException.
            pathPart.Show(PathSprites[index], color);
        }
    }
}
