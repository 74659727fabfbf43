using UnityEngine;

namespace Scripts.Effects
{
    /// <summary>
    /// Easing curves of a 0..1 fraction of an animation's time.
    /// </summary>
    public class Interpolate
    {
        public enum EaseType
        {
            Linear,
            EaseInOutSine,
            EaseOutCirc,
        }

        /// <summary>
        /// Eases t (0 to 1); every curve gives 0 at 0 and 1 at 1.
        /// </summary>
        public static float Ease(EaseType easeType, float t)
        {
            switch (easeType)
            {
                case EaseType.EaseInOutSine:
                    return (1 - Mathf.Cos(Mathf.PI * t)) / 2;
                case EaseType.EaseOutCirc:
                    return Mathf.Sqrt(1 - (t - 1) * (t - 1));
                default:
                    return t;
            }
        }
    }
}
