/*
 * Holds a tile's six links, three above and three below, and answers queries about them: active up
 * and down counts, lookup by direction, filtered lists and enumeration. Enumeration runs UpLeft,
 * Up, UpRight, DownLeft, Down, DownRight, and that order decides which edge a first-match scan
 * finds.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Scripts.Level.Tile
{
    public class Edges : MonoBehaviour, IEnumerable<Edge>, IResetable
    {
        public Edge UpLeft;
        public Edge Up;
        public Edge UpRight;

        public Edge DownLeft;
        public Edge Down;
        public Edge DownRight;

        /// <summary>
        /// Each edge is created with its own direction, so code holding only an Edge can tell which
        /// way it points.
        /// </summary>
        public Edges()
        {
            UpLeft = new Edge { Direction = Direction.UpLeft };
            Up = new Edge { Direction = Direction.Up };
            UpRight = new Edge { Direction = Direction.UpRight };

            DownLeft = new Edge { Direction = Direction.DownLeft };
            Down = new Edge { Direction = Direction.Down };
            DownRight = new Edge { Direction = Direction.DownRight };
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int ActiveUpCount
        {
            // Returns how many of the three up links are active, from 0 to 3. It tests all three
            // first, then each pair, then any single one; for example, UpLeft and UpRight alone
            // give 2.
            get
            {
                if (UpLeft.State.IsActive && Up.State.IsActive && UpRight.State.IsActive)
                {
                    return 3;
                }

                if (UpLeft.State.IsActive && Up.State.IsActive)
                {
                    return 2;
                }

                if (Up.State.IsActive && UpRight.State.IsActive)
                {
                    return 2;
                }

                if (UpLeft.State.IsActive && UpRight.State.IsActive)
                {
                    return 2;
                }

                if (UpLeft.State.IsActive || Up.State.IsActive || UpRight.State.IsActive)
                {
                    return 1;
                }

                return 0;
            }
        }

        public int ActiveDownCount
        {
            // Same scheme for the down links; for example, DownLeft and DownRight alone give 2.
            get
            {
                if (DownLeft.State.IsActive && Down.State.IsActive && DownRight.State.IsActive)
                {
                    return 3;
                }

                if (DownLeft.State.IsActive && Down.State.IsActive)
                {
                    return 2;
                }

                if (Down.State.IsActive && DownRight.State.IsActive)
                {
                    return 2;
                }

                if (DownLeft.State.IsActive && DownRight.State.IsActive)
                {
                    return 2;
                }

                if (DownLeft.State.IsActive || Down.State.IsActive || DownRight.State.IsActive)
                {
                    return 1;
                }

                return 0;
            }
        }

        /// <summary>
        /// Clears activity in both State and FinalState of all six links; colours are kept.
        /// </summary>
        public void Reset()
        {
            UpLeft.Reset();
            Up.Reset();
            UpRight.Reset();

            DownLeft.Reset();
            Down.Reset();
            DownRight.Reset();
        }

        public Edge GetEdge(Direction direction)
        {
            switch (direction)
            {
                case Direction.Down:
                    return Down;
                case Direction.DownLeft:
                    return DownLeft;
                case Direction.DownRight:
                    return DownRight;
                case Direction.Up:
                    return Up;
                case Direction.UpLeft:
                    return UpLeft;
                case Direction.UpRight:
                    return UpRight;
                default:
                    // Any value outside the six directions throws ArgumentException.
                    throw new System.ArgumentException();
            }
        }

        public IList<Edge> GetActiveUps()
        {
            // Membership is fixed when this is called, but the Edge objects inside are shared, so
            // their states can still change.
            return GetUps().Where(x => x.State.IsActive).ToList();
        }

        public IEnumerable<Edge> GetUps()
        {
            yield return UpLeft;
            yield return Up;
            yield return UpRight;
        }

        public IList<Edge> GetActiveDowns()
        {
            // Same as GetActiveUps, for the three down links.
            return GetDowns().Where(x => x.State.IsActive).ToList();
        }

        public IEnumerable<Edge> GetDowns()
        {
            yield return DownLeft;
            yield return Down;
            yield return DownRight;
        }

        public IEnumerator<Edge> GetEnumerator()
        {
            yield return UpLeft;
            yield return Up;
            yield return UpRight;
            yield return DownLeft;
            yield return Down;
            yield return DownRight;
        }
    }
}
