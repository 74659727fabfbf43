/*
 * Animates five child squares, Square1 to Square5, by lighting one at a time in white while the
 * others stay grey. Enabling the object starts again from the first square. Each time the
 * accumulated frame time reaches Interval, the highlight moves to the next square and wraps back
 * to the first after the last.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Scripts
{
    public class LoadingIndicator : MonoBehaviour
    {
        private float _elapsed;
        private int _activeIndex;
        private IList<SpriteRenderer> _squareRenderers;

        public float Interval = 0.15f;

        protected IList<SpriteRenderer> SquareRenderers
        {
            get { return _squareRenderers ?? (_squareRenderers = new [] { transform.Find("Square1").GetComponent<SpriteRenderer>(), transform.Find("Square2").GetComponent<SpriteRenderer>(), transform.Find("Square3").GetComponent<SpriteRenderer>(), transform.Find("Square4").GetComponent<SpriteRenderer>(), transform.Find("Square5").GetComponent<SpriteRenderer>() }); }
        }

        protected void OnEnable()
        {
            _elapsed = 0;
            _activeIndex = 0;
            UpdateColors();
        }

        protected void Update()
        {
            if (_elapsed >= Interval)
            {
                _activeIndex++;
                if (_activeIndex >= SquareRenderers.Count)
                {
                    _activeIndex = 0;
                }

                // Subtracting rather than zeroing keeps leftover time: with Interval 0.15 and 0.2
                // elapsed, 0.05 carries over. Only one step is taken per frame, even when several
                // intervals have passed.
                _elapsed -= Interval;
                UpdateColors();
            }

            _elapsed += Time.deltaTime;
        }

        private void UpdateColors()
        {
            for (var i = 0; i < SquareRenderers.Count; i++)
            {
                var squareRenderer = SquareRenderers[i];

                squareRenderer.color = i == _activeIndex ? new Color32(255, 255, 255, 255) : new Color32(128, 128, 128, 255);
            }
        }
    }
}
