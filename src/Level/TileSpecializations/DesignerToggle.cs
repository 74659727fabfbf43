/*
 * Tints a child sprite named HintOverlay from the Hint value of the Toggle on the same object.
 * Start reads the hint and applies its color. Update repaints only when the hint differs from the
 * cached value. Hints 1 to 3 map to their own colors. Any other value, 0 or negatives included,
 * uses Hint0Color, which starts out fully transparent.
 */
using UnityEngine;

namespace Scripts.Level.TileSpecializations
{
    public class DesignerToggle : MonoBehaviour
    {
        public Color Hint0Color = new Color(0, 0, 0, 0);
        public Color Hint1Color = ColorHelper.Blue;
        public Color Hint2Color = ColorHelper.Green;
        public Color Hint3Color = ColorHelper.Yellow;
        private int _hint;
        private SpriteRenderer _hintOverlayRenderer;
        private Toggle _toggle;

        public SpriteRenderer HintOverlayRenderer
        {
            // Throws when no child is named HintOverlay, since Find then returns null.
            get { return _hintOverlayRenderer ?? (_hintOverlayRenderer = transform.Find("HintOverlay").GetComponent<SpriteRenderer>()); }
        }

        protected Toggle Toggle
        {
            get { return _toggle ?? (_toggle = GetComponent<Toggle>()); }
        }

        protected void Start()
        {
            _hint = Toggle.Hint;
            UpdateColor();
        }

        protected void Update()
        {
            if (_hint != Toggle.Hint)
            {
                _hint = Toggle.Hint;
                UpdateColor();
            }
        }

        private void UpdateColor()
        {
            switch (_hint)
            {
                case 1:
                    HintOverlayRenderer.color = Hint1Color;
                    break;
                case 2:
                    HintOverlayRenderer.color = Hint2Color;
                    break;
                case 3:
                    HintOverlayRenderer.color = Hint3Color;
                    break;
                default:
                    HintOverlayRenderer.color = Hint0Color;
                    break;
            }
        }
    }
}
