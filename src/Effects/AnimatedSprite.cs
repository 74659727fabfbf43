using System.Collections;
using UnityEngine;

namespace Scripts.Effects
{
    /// <summary>
    /// Plays its sprites once, in order, on its SpriteRenderer, one every FrameTime seconds.
    /// </summary>
    public class AnimatedSprite : MonoBehaviour
    {
        private SpriteRenderer _renderer;

        public Sprite[] Sprites;
        public float FrameTime = 0.05f;

        protected SpriteRenderer Renderer { get { return _renderer ?? (_renderer = GetComponent<SpriteRenderer>()); } }

        public void Play()
        {
            // Stops any playback in progress, so a restart does not run two sequences at once.
            StopAllCoroutines();
            StartCoroutine(PlayFrames());
        }

        private IEnumerator PlayFrames()
        {
            // The last sprite stays shown once the loop ends; an empty array changes nothing.
            foreach (var sprite in Sprites)
            {
                Renderer.sprite = sprite;
                yield return new WaitForSeconds(FrameTime);
            }
        }
    }
}
