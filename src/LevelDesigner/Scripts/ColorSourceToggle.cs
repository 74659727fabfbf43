/*
 * Keeps a level-designer sprite in step with the ColorSource specialization of the tile at
 * TilePosition. UpdateColor writes Color into the tile, taking a pooled ColorSource when the tile
 * has none and freeing it again when Color equals NoColor. InitFromTile reads the tile back into
 * Color. Both return early when no tile exists there, and both tint the SpriteRenderer to the
 * resulting Color.
 */
using Scripts;
using Scripts.Level;
using Scripts.Level.Tile;
using Scripts.Level.TileSpecializations;
using UnityEngine;
using Color = UnityEngine.Color;

using Color32 = UnityEngine.Color32;


namespace LevelDesigner.Scripts
{
    public class ColorSourceToggle : MonoBehaviour
    {
        public TilePosition TilePosition;
        public TileManager TileManager;

        public Color32 Color;
        public Color32 NoColor;

        public void UpdateColor()
        {
            if (!TileManager.HasTile(TilePosition))
            {
                return;
            }
            var tile = TileManager.GetTile(TilePosition);
            var cs = tile.Specialization as ColorSource;

            // A source is obtained here even when Color equals NoColor, in which case the branch
            // below frees it straight away.
            if (cs == null)
            {
                var go = TileManager.GetComponent<global::Scripts.Level.Level>()
                    .ObjectPools.ColorSources.Obtain(tile.gameObject);
                cs = go.GetComponent<ColorSource>();
                tile.Specialization = cs;
            }


            // Color32 is compared by value, so a color that differs from NoColor in any channel,
            // alpha included, keeps the source.
            if (Color.Equals(NoColor))
            {
                cs.GetComponent<PooledObject>().Free();
                tile.Specialization = null;
            } else {
                cs.Color = Color;
            }

            GetComponent<SpriteRenderer>().color = Color;


        }

        public void InitFromTile()
        {
            if (!TileManager.HasTile(TilePosition))
            {
                return;
            }

            var tile = TileManager.GetTile(TilePosition);
            var cs = tile.Specialization as ColorSource;

            if (cs != null) {
                Color = cs.Color;
            } else {
                // A tile without a source maps to NoColor, so calling UpdateColor afterwards
                // leaves that tile without one.
                Color = NoColor;
            }

            GetComponent<SpriteRenderer>().color = Color;
        }
    }
}
