/*
 * Indexes the tiles under the level's tile container by position. It also keeps a second list of
 * the same tiles, ordered by walking the level's size. Reload rebuilds both and runs from the
 * inherited invalidation hook, in edit mode too. Enumerating the manager walks the ordered list.
 * TilePosition supplies the keys, stepping to neighbours and conversion to and from strings.
 */
using System.Collections;
using System.Collections.Generic;
using Scripts.Level.Tile;
using UnityEngine;

namespace Scripts.Level
{
    [ExecuteInEditMode]
    public class TileManager : InvalidableMonoBehaviour, IEnumerable<Tile.Tile>
    {
        private IDictionary<TilePosition, Tile.Tile> _tiles;
        private IList<Tile.Tile> _sortedTiles;
        private Level _level;

        /// <summary>
        /// The collections are created here so that HasTile and enumeration work before the first
        /// Reload, finding no tiles.
        /// </summary>
        public TileManager()
        {
            _tiles = new Dictionary<TilePosition, Tile.Tile>();
            _sortedTiles = new List<Tile.Tile>();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        protected Level Level
        {
            get { return _level ?? (_level = GetComponent<Level>()); }
        }

        public bool HasTile(TilePosition position)
        {
            return _tiles.ContainsKey(position);
        }

        public Tile.Tile GetTile(TilePosition position)
        {
            // Throws KeyNotFoundException for a position without a tile, so check HasTile first.
            return _tiles[position];
        }

        public IEnumerator<Tile.Tile> GetEnumerator()
        {
            // Uses the ordered list, not the dictionary, so iteration follows the order of
            // Level.Size.
            return _sortedTiles.GetEnumerator();
        }

        protected override void UpdateWhenInvalid()
        {
            Reload();
        }

        public void Reload()
        {
            _tiles.Clear();
            // The true argument includes inactive tiles. Two tiles with the same Position make Add
            // throw, leaving the dictionary partly filled and the ordered list as it was.
            foreach (var tile in Level.TileContainer.GetComponentsInChildren<Tile.Tile>(true))
            {
                _tiles.Add(tile.Position, tile);
            }

            _sortedTiles.Clear();
            // Tiles whose position never comes up in Level.Size stay in the dictionary but are
            // left out of the ordered list.
            foreach (var position in Level.Size)
            {
                if (HasTile(position))
                {
                    _sortedTiles.Add(GetTile(position));
                }
            }
        }
    }

    [System.Serializable]
    public struct TilePosition
    {
        public int Column;
        public int Row;

        public TilePosition(int column, int row)
        {
            Column = column;
            Row = row;
        }

        /// <summary>
        /// Up and Down change only the row, UpRight and DownLeft change only the column, and the
        /// diagonals change both. For example, from 2:3 UpRight gives 3:3 and UpLeft gives 1:2. Any
        /// other direction value throws NotSupportedException.
        /// </summary>
        public TilePosition Translate(Direction direction)
        {
            switch (direction)
            {
                case Direction.UpLeft: return new TilePosition {Column = Column - 1, Row = Row - 1};
                case Direction.Up: return new TilePosition {Column = Column, Row = Row - 1};
                case Direction.UpRight: return new TilePosition {Column = Column + 1, Row = Row};
                case Direction.DownLeft: return new TilePosition {Column = Column - 1, Row = Row};
                case Direction.Down: return new TilePosition {Column = Column, Row = Row + 1};
                case Direction.DownRight: return new TilePosition {Column = Column + 1, Row = Row + 1};
            }

            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Inverse of Translate: returns the direction whose Translate result equals to. A position
        /// that is not adjacent, including this one, throws.
        /// </summary>
        public Direction GetDirection(TilePosition to)
        {
            if (to.Column == Column - 1 && to.Row == Row - 1) return Direction.UpLeft;
            if (to.Column == Column && to.Row == Row - 1) return Direction.Up;
            if (to.Column == Column + 1 && to.Row == Row) return Direction.UpRight;
            if (to.Column == Column - 1 && to.Row == Row) return Direction.DownLeft;
            if (to.Column == Column && to.Row == Row + 1) return Direction.Down;
            if (to.Column == Column + 1 && to.Row == Row + 1) return Direction.DownRight;
            throw new System.NotSupportedException();
        }

        public override int GetHashCode()
        {
            // Equality uses the default comparison of struct fields; the hash combines row and
            // column, so 2:3 hashes to 3*17+2 = 53.
            return Row.GetHashCode() * 17 + Column.GetHashCode();
        }

        public override string ToString()
        {
            return "TilePosition[" + Column + "," + Row + "]";
        }

        /// <summary>
        /// The string form is Column:Row, for example 4:7, and the reverse conversion below parses
        /// it back.
        /// </summary>
        public static implicit operator string(TilePosition position)
        {
            return position.Column + ":" + position.Row;
        }

        public static implicit operator TilePosition(string str)
        {
            // Needs at least two colon-separated integers: fewer parts or non-integer text throws,
            // and extra parts are ignored.
            var split = str.Split(':');
            return new TilePosition {Column = int.Parse(split[0]), Row = int.Parse(split[1])};
        }
    }
}
