using Scripts.Level;

namespace Scripts.Data.Level
{
    /// <summary>
    /// A colour source's cell, "RRGGBB" colour and emit direction.
    /// </summary>
    [System.Serializable]
    public class ColorSourceData
    {
        public string Position;
        public string Color;
        public Direction Direction;
    }
}
