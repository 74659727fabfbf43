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
            var animation = go.AddComponent<AnimatePosition>();
            animation.From = from;
            animation.To = to;
            animation.EaseType = easeType;
            animation.Time = time;
            return animation;
        }

        /// <summary>
        /// Moves from the current position; stopOthers first stops the object's running moves.
        /// </summary>
        public static AnimatePosition Start(GameObject go, Vector3 to, Interpolate.EaseType easeType, float time, Action callback, bool stopOthers)
        {
            if (stopOthers)
            {
                StopAll<AnimatePosition>(go);
            }
            var animation = Start(go, go.transform.position, to, easeType, time);
            animation.Callback = callback;
            return animation;
        }

        protected override void Apply(Vector3 from, Vector3 to, float t)
        {
            transform.position = from + (to - from) * t;
        }
    }
}
