using System;
using Scripts.Helpers;
using UnityEngine;

namespace Scripts.Effects
{
    /// <summary>
    /// Fades the alpha of its object's SpriteRenderer.
    /// </summary>
    public class AnimateSpriteAlpha : Animate<float>
    {
        private SpriteRenderer _renderer;

        protected SpriteRenderer Renderer { get { return _renderer ?? (_renderer = GetComponent<SpriteRenderer>()); } }

        public static void StopAll(GameObject go)
        {
            StopAll<AnimateSpriteAlpha>(go);
        }

        /// <summary>
        /// Fades from one alpha to another; stopOthers first stops the object's running fades.
        /// </summary>
        public static AnimateSpriteAlpha Start(GameObject go, float from, float to, Interpolate.EaseType easeType, float time, Action callback, bool stopOthers)
        {
            return Add<AnimateSpriteAlpha>(go, from, to, easeType, time, callback, stopOthers);
        }

        protected override void Apply(float from, float to, float t)
        {
            Renderer.SetAlpha(from + (to - from) * t);
        }
    }
}
