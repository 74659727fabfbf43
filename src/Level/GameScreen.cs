/*
 * Base for full-screen game states: entering hides the HUD, turns the camera to this screen and
 * shows its backdrop overlay, and exiting hides that overlay again.
 */
using UnityEngine;

namespace Scripts.Level
{
    public abstract class GameScreen : MonoBehaviour
    {
        public Overlay BackgroundOverlay;

        private Game _game;
        protected Game Game { get { return _game ?? (_game = GetComponentInParent<Game>()); } }

        public abstract GameScreenGroup Group { get; }

        public virtual void Enter()
        {
            Game.Hud.Hide();
            Game.Camera.LookAt(this);
            // The camera background is made opaque only when there is no overlay to cover it.
            Game.Camera.SetOpaqueBackground(BackgroundOverlay == null);
            if (BackgroundOverlay != null)
            {
                BackgroundOverlay.Show();
            }
        }

        public virtual void Exit()
        {
            if (BackgroundOverlay != null)
            {
                BackgroundOverlay.Hide();
            }
        }

        public virtual void Back()
        {
        }
    }
}
