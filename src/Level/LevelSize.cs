/*
 * Holds a level's column and row counts and enumerates every tile position in a grid with skewed
 * coordinates. Row rises by one for every two columns, so tiles in one visual row share Row minus
 * Column/2. The start row is shifted by −Columns/4 to centre the grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Scripts.Level
{
    [Serializable]
    public struct LevelSize : IEnumerable<TilePosition>
    {
        public int Columns;
        public int Rows;

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<TilePosition> GetEnumerator()
        {
            // For example, with 4 columns and 2 rows: startColumn is −2, endColumn is 2, startRow
            // is −1 − 1 = −2 and endRow is 0.
            var startColumn = -Columns / 2;
            var endColumn = startColumn + Columns;
            var startRow = -Rows / 2 - Columns / 4;
            var endRow = startRow + Rows;

            var position = new TilePosition();
            // Each pass yields odd-offset columns first and then even-offset columns. In the
            // example, row −2 yields (−1,−2), (1,−1), (−2,−2) and (0,−1).
            for (int row = startRow; row < endRow; row++)
            {
                position.Column = startColumn + 1;
                position.Row = row;
                while (position.Column < endColumn)
                {
                    yield return position;
                    position.Column += 2;
                    position.Row++;
                }
                
                // The last row skips the even-offset pass. In the example, row −1 yields only
                // (−1,−1) and (1,0), for 6 positions in total.
                if (row != endRow - 1)
                {
                    position.Column = startColumn;
                    position.Row = row;
                    while (position.Column < endColumn)
                    {
                        yield return position;
                        position.Column += 2;
                        position.Row++;
                    }    
                }
            }
        }
    }
}
