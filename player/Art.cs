using System.Linq;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// There is no art here: every sprite is a blank placeholder that only carries its name.
    /// </summary>
    public static class Art
    {
        public static Sprite Sprite(string name)
        {
            return new Sprite(name);
        }

        /// <summary>Sprites named prefix0 .. prefix(count - 1).</summary>
        public static Sprite[] Sprites(string prefix, int count)
        {
            return Enumerable.Range(0, count).Select(i => new Sprite(prefix + i)).ToArray();
        }
    }
}
