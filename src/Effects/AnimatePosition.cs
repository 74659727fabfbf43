using System;
using UnityEngine;

namespace Scripts.Effects
{
    /// <summary>
    /// Moves its object's position.
    /// </summary>
    public class AnimatePosition : Animate<Vector3>
    {
        public static AnimatePosition Start(GameObject go, Vector3 from, Vector3 to, Interpolate.EaseType easeType, float time)
        {
            return Add<AnimatePosition>(go, from, to, easeType, time, null, false);
        }

        /// <summary>
        /// Moves from the current position; stopOthers first stops the object's running moves.
        /// </summary>
        public static AnimatePosition Start(GameObject go, Vector3 to, Interpolate.EaseType easeType, float time, Action callback, bool stopOthers)
        {
            return Add<AnimatePosition>(go, go.transform.position, to, easeType, time, callback, stopOthers);
        }

        protected override void Apply(Vector3 from, Vector3 to, float t)
        {
            transform.position = from + (to - from) * t;
        }
    }
}
