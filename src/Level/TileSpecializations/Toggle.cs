/*
 * A specialization with a hint number and a solved flag. Solve hides the sprite and marks it
 * solved; Reset clears the hint, marks it unsolved and shows the sprite again.
 */
using UnityEngine;

namespace Scripts.Level.TileSpecializations
{
    public class Toggle : TileSpecialization
    {
        public int Hint;
        public bool IsSolved { get; private set; }
        private SpriteRenderer _renderer;

        public SpriteRenderer Renderer
        {
            get { return _renderer ?? (_renderer = GetComponent<SpriteRenderer>()); }
        }

        public void Solve()
        {
            Renderer.enabled = false;
            IsSolved = true;
        }

        public override void Reset()
        {
            Hint = 0;
            IsSolved = false;
            Renderer.enabled = true;
        }
    }
}
