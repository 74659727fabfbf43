/*
 * A specialization with a direction and a color; Reset restores Down and the default color,
 * matching the field initial values.
 */
using UnityEngine;

namespace Scripts.Level.TileSpecializations
{
    public class ColorSource : TileSpecialization
    {
        public Direction Direction = Direction.Down;
        public Color32 Color;

        public override void Reset()
        {
            Direction = Direction.Down;
            Color = new Color32();
        }
    }
}
