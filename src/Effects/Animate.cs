using System;
using UnityEngine;

namespace Scripts.Effects
{
    /// <summary>
    /// Tweens a value from From to To over Time seconds of game time with an easing; at the end it
    /// applies To, removes itself and then calls Callback, if any.
    /// </summary>
    public abstract class Animate<T> : MonoBehaviour
    {
        private float _elapsed;

        public T From;
        public T To;
        public Interpolate.EaseType EaseType;
        public float Time;
        public Action Callback;

        /// <summary>
        /// Removes every animation of type TAnim from the object.
        /// </summary>
        public static void StopAll<TAnim>(GameObject go) where TAnim : Animate<T>
        {
            foreach (var animation in go.GetComponents<TAnim>())
            {
                Destroy(animation);
            }
        }

        /// <summary>
        /// Adds a TAnim to the object that runs from from to to; stopOthers first removes the
        /// object's running TAnim animations.
        /// </summary>
        protected static TAnim Add<TAnim>(GameObject go, T from, T to, Interpolate.EaseType easeType, float time, Action callback, bool stopOthers)
            where TAnim : Animate<T>
        {
            if (stopOthers)
            {
                StopAll<TAnim>(go);
            }

            var animation = go.AddComponent<TAnim>();
            animation.From = from;
            animation.To = to;
            animation.EaseType = easeType;
            animation.Time = time;
            animation.Callback = callback;
            return animation;
        }

        /// <summary>
        /// Applies the value at the eased fraction t between from and to.
        /// </summary>
        protected abstract void Apply(T from, T to, float t);

        protected void Update()
        {
            _elapsed += UnityEngine.Time.deltaTime;
            if (_elapsed < Time)
            {
                Apply(From, To, Interpolate.Ease(EaseType, _elapsed / Time));
                return;
            }

            // From To to To, so the target is applied exactly.
            Apply(To, To, 1);
            Destroy(this);
            if (Callback != null) { Callback(); }
        }
    }
}
