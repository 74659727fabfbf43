/*
 * A colored target on a tile. Every frame, in edit mode too, it keeps its sprite and particle
 * color in step with Color and picks the required or optional sprite. It becomes active only when
 * at least one of the tile's three upper edges is active and every active one carries a matching
 * color. That result drives particle emission and IsActive. Reset drops the cached tile and
 * restores the color, the requirement flag and the active flag.
 */
using UnityEngine;

namespace Scripts.Level.TileSpecializations
{
    [ExecuteInEditMode]
    public class ColorTarget : TileSpecialization
    {
        public Sprite RequiredSprite;
        public Sprite OptionalSprite;
        public Color32 Color;
        public bool IsRequired = true;
        public bool IsActive { get; private set; }
        private SpriteRenderer _renderer;
        private SpriteRenderer _shadowRenderer;
        private ParticleSystem _particleSystem;
        private Tile.Tile _tile;

        protected SpriteRenderer Renderer
        {
            get { return _renderer ?? (_renderer = GetComponent<SpriteRenderer>()); }
        }

        protected SpriteRenderer ShadowRenderer
        {
            // GetComponentInChildren also searches this object, so this can return the same
            // renderer as Renderer when this object has one.
            get { return _shadowRenderer ?? (_shadowRenderer = GetComponentInChildren<SpriteRenderer>()); }
        }

        protected ParticleSystem ParticleSystem
        {
            get { return _particleSystem ?? (_particleSystem = GetComponent<ParticleSystem>()); }
        }

        protected Tile.Tile Tile
        {
            get { return _tile ?? (_tile = GetComponentInParent<Tile.Tile>()); }
        }

        public override void Reset()
        {
            // Clearing the cache makes the next Update look up the parent tile again.
            _tile = null;
            Color = new Color32();
            IsRequired = true;
            IsActive = false;
        }

        protected void Update()
        {
            if (Renderer.color != Color)
            {
                Renderer.color = Color;
            }

            if (ParticleSystem.startColor != Color)
            {
                ParticleSystem.startColor = Color;
            }

            if (IsRequired && Renderer.sprite != RequiredSprite)
            {
                Renderer.sprite = RequiredSprite;
            }

            if (!IsRequired && Renderer.sprite != OptionalSprite)
            {
                Renderer.sprite = OptionalSprite;
            }

            var edges = Tile.Edges;
            var hasEdge = edges.UpLeft.State.IsActive || edges.Up.State.IsActive || edges.UpRight.State.IsActive;
            // Example: UpLeft active with this color, Up inactive, and UpRight active with another
            // color gives true, then true and false, so the result is false and emission stops.
            // With no active upper edge the target stays inactive whatever the color.
            var shouldBeActive = hasEdge;
            if (edges.UpLeft.State.IsActive)
            {
                shouldBeActive &= ColorHelper.AreEqual(edges.UpLeft.State.Color, Color);
            }
            if (edges.Up.State.IsActive)
            {
                shouldBeActive &= ColorHelper.AreEqual(edges.Up.State.Color, Color);
            }
            if (edges.UpRight.State.IsActive)
            {
                shouldBeActive &= ColorHelper.AreEqual(edges.UpRight.State.Color, Color);
            }

            if (shouldBeActive != ParticleSystem.emission.enabled)
            {
                // The emission module is copied to a local, and setting enabled on it applies to
                // the particle system.
                var emission = ParticleSystem.emission;
                emission.enabled = shouldBeActive;
            }

            IsActive = shouldBeActive;
        }
    }
}
