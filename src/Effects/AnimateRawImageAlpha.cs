using Scripts.Helpers;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Effects
{
    /// <summary>
    /// Fades the alpha of its object's RawImage.
    /// </summary>
    public class AnimateRawImageAlpha : Animate<float>
    {
        private RawImage _image;

        /// <summary>
        /// Looked up on first use and cached.
        /// </summary>
        protected RawImage Image { get { return _image ?? (_image = GetComponent<RawImage>()); } }

        public static AnimateRawImageAlpha Start(GameObject go, float from, float to, Interpolate.EaseType easeType, float time)
        {
            return Add<AnimateRawImageAlpha>(go, from, to, easeType, time, null, false);
        }

        protected override void Apply(float from, float to, float t)
        {
            // Linear in t: from 1 to 0 at t = 0.25 gives alpha 0.75.
            Image.SetAlpha(from + (to - from) * t);
        }
    }
}
