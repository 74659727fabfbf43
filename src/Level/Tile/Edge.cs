/*
 * One link of a tile: its current State, the FinalState it is compared against, and a small ring
 * of saved states that Prepare/Save/Load step through.
 */
using UnityEngine;

namespace Scripts.Level.Tile
{
    [System.Serializable]
    public class Edge
    {
        public Direction Direction;
        public static readonly int MaxSnapshots = 3;
        private static readonly int SnapshotArraySize = MaxSnapshots + 1;

        private readonly EdgeState[] _snapshots = new EdgeState[SnapshotArraySize];
        private EdgeState _tempSnapshot;
        public EdgeState State;
        public EdgeState FinalState;

        public void PrepareSnapshot()
        {
            _tempSnapshot = State;
        }

        public void SaveSnapshot(int index)
        {
            // The ring has MaxSnapshots + 1 = 4 slots, so index 5 lands in slot 1 and overwrites
            // index 1. The index must not be negative.
            _snapshots[index % SnapshotArraySize] = _tempSnapshot;
        }

        public void LoadSnapshot(int index)
        {
            State = _snapshots[index % SnapshotArraySize];
        }

        public void Reset()
        {
            State.Reset();
            FinalState.Reset();
        }
    }
}
