/*
 * Serializable data for one edge: position string, Direction value and color string.
 */
using Scripts.Level;

namespace Scripts.Data.Level
{
    [System.Serializable]
    public class EdgeData
    {
        public string Position;
        public Direction Direction;
        public string Color;
    }
}
