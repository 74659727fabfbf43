/*
 * Holds the current screen and switches screens by calling Exit on the old one and Enter on the
 * new one. Screens are found among the children, including inactive ones. Pressing Escape calls
 * Back on the current screen and plays a sound, once per key press.
 */
using System;
using System.Linq;
using Scripts.Level;
using Scripts.Level.Tile;
using UnityEngine;

namespace Scripts.Managers
{
    public class NavigationManager : MonoBehaviour
    {
        public GameScreen NextScreen;

        public GameScreen CurrentScreen { get; private set; }
        private bool _ignoreEscapeKey;

        private AudioSource _audio;

        protected AudioSource Audio
        {
            get { return _audio ?? (_audio = transform.Find("SoundSources").Find("Back").GetComponent<AudioSource>()); }
        }

        public void Navigate<T>() where T : GameScreen
        {
            Navigate(GetScreen<T>());
        }

        public void Navigate<T>(Action<T> initializer) where T : GameScreen
        {
            var screen = GetScreen<T>();
            // The initializer runs before Enter, so setup is done by the time the screen becomes
            // current.
            initializer(screen);
            Navigate(screen);
        }

        public void Navigate(GameScreen screen)
        {
            // Passing null leaves the current screen unchanged; NextScreen is cleared before Exit
            // and Enter run.
            NextScreen = screen;
            if (NextScreen != null)
            {
                var nextScreen = NextScreen;
                NextScreen = null;

                // The old screen's Exit runs while it is still CurrentScreen.
                if (CurrentScreen != null)
                {
                    CurrentScreen.Exit();
                }

                CurrentScreen = nextScreen;

                if (CurrentScreen != null)
                {
                    CurrentScreen.Enter();
                }
            }
        }

        public void Back()
        {
            if (CurrentScreen != null)
            {
                CurrentScreen.Back();
                Audio.Play();
            }
        }

        public T GetScreen<T>() where T : GameScreen
        {
            return GetComponentInChildren<T>(true);
        }

        public T GetScreen<T>(Func<T, bool> predicate) where T : GameScreen
        {
            // Returns null when no screen matches.
            return GetComponentsInChildren<T>(true).FirstOrDefault(predicate);
        }

        protected void Update()
        {
            // The flag stays set while Escape is held, so holding it calls Back only once, and
            // releasing the key rearms it.
            if (Input.GetKey(KeyCode.Escape))
            {
                if (!_ignoreEscapeKey && CurrentScreen != null)
                {
                    _ignoreEscapeKey = true;
                    Back();
                }
            }
            else
            {
                _ignoreEscapeKey = false;
            }
        }
    }
}
