using System;
using Scripts.Effects;
using Scripts.Helpers;
using UnityEngine;

namespace Scripts
{
    /// <summary>
    /// Sprite button: raises Click when released after a press, only while enabled. A disabled
    /// button is shown dimmed, together with its optional "Icon" child.
    /// </summary>
    public class Button : MonoBehaviour
    {
        private const float DisabledAlpha = 0.3f;
        private const float FadeTime = 0.2f;

        private SpriteRenderer _renderer;
        private SpriteRenderer _icon;
        private bool _isPressed;
        private bool _isEnabled = true;

        public event Action Click;

        public bool IsEnabled
        {
            get { return _isEnabled; }
        }

        protected SpriteRenderer Renderer
        {
            get { return _renderer ?? (_renderer = GetComponent<SpriteRenderer>()); }
        }

        /// <summary>
        /// The "Icon" child's renderer, or null when the button has no icon.
        /// </summary>
        protected SpriteRenderer Icon
        {
            get
            {
                if (_icon == null)
                {
                    var icon = transform.Find("Icon");
                    if (icon != null)
                    {
                        _icon = icon.GetComponent<SpriteRenderer>();
                    }
                }
                return _icon;
            }
        }

        public void Enable()
        {
            SetEnabled(true, true);
        }

        public void Disable()
        {
            SetEnabled(false, true);
        }

        /// <summary>
        /// Sets the state and shows it; unless instant, the alpha fades to its new value.
        /// </summary>
        public void SetEnabled(bool enabled, bool instant)
        {
            _isEnabled = enabled;
            ShowAlpha(Renderer, instant);
            if (Icon != null)
            {
                ShowAlpha(Icon, instant);
            }
        }

        public void SetIcon(Sprite sprite)
        {
            Icon.sprite = sprite;
        }

        /// <summary>
        /// Sets the button's colour; its alpha stays that of the enabled or disabled state.
        /// </summary>
        public void SetColor(Color32 color)
        {
            Renderer.color = color;
            Renderer.SetAlpha(Alpha);
        }

        protected void OnMouseDown()
        {
            _isPressed = IsEnabled;
        }

        protected void OnMouseUp()
        {
            if (_isPressed && IsEnabled && Click != null) { Click(); }
            _isPressed = false;
        }

        private float Alpha
        {
            get { return IsEnabled ? 1f : DisabledAlpha; }
        }

        private void ShowAlpha(SpriteRenderer renderer, bool instant)
        {
            if (instant)
            {
                AnimateSpriteAlpha.StopAll(renderer.gameObject);
                renderer.SetAlpha(Alpha);
            }
            else
            {
                AnimateSpriteAlpha.Start(renderer.gameObject, renderer.color.a, Alpha, Interpolate.EaseType.Linear, FadeTime, null, true);
            }
        }
    }
}
