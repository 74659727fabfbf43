/*
 * Manages one sprite piece of a tile's path. The renderer is looked up once and cached. SetSprite
 * and Show change how it looks, Hide deactivates the object, and Reset clears the sprite, color
 * and sorting order.
 */
using UnityEngine;

namespace Scripts.Level.Tile
{
    public class PathPart : MonoBehaviour, IResetable
    {
        private SpriteRenderer _renderer;

        protected SpriteRenderer Renderer
        {
            get { return _renderer ?? (_renderer = GetComponent<SpriteRenderer>()); }
        }

        public void SetSprite(Sprite sprite, Color32 color, int order)
        {
            Renderer.sprite = sprite;
            Renderer.color = color;
            Renderer.sortingOrder = order;
        }

        public void Hide()
        {
            // Deactivates only while active and enabled, so hiding a part that is already hidden
            // does nothing.
            if (isActiveAndEnabled)
            {
                gameObject.SetActive(false);
            }
        }

        public void Show(Sprite sprite, Color32 color)
        {
            gameObject.SetActive(true);
            Renderer.sprite = sprite;
            Renderer.color = color;
        }

        public void Reset()
        {
            SetSprite(null, new Color32(), 0);
        }
    }
}
