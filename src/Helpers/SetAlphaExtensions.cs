using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Helpers
{
    /// <summary>
    /// Sets the alpha of a renderer's or image's colour, keeping its red, green and blue.
    /// </summary>
    public static class SetAlphaExtensions
    {
        public static void SetAlpha(this SpriteRenderer renderer, float alpha)
        {
            var color = renderer.color;
            color.a = alpha;
            renderer.color = color;
        }

        public static void SetAlpha(this RawImage image, float alpha)
        {
            var color = image.color;
            color.a = alpha;
            image.color = color;
        }
    }
}
