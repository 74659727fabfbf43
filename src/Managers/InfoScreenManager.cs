/*
 * Watches navigation each frame and, when the level screen is entered, shows that level's pending
 * info screens one after another. Each info screen is loaded with a callback that records it as
 * displayed and then looks for the next one. When none remain and another screen is current, it
 * navigates back to the level screen.
 */
using Scripts.Level;
using Scripts.Screens;
using UnityEngine;

namespace Scripts.Managers {
    public class InfoScreenManager : MonoBehaviour {
        private Game _game;
        private GameScreen _currentScreen;
        private LevelMain _levelScreen;

        protected Game Game
        {
            get { return _game ?? (_game = GetComponent<Game>()); }
        }

        protected void Start() {
            _levelScreen = Game.Navigation.GetScreen<LevelMain>();
        }

        protected void Update() {
            // Comparing with the cached screen makes the rest run once per screen change rather
            // than every frame.
            if (Game.Navigation.CurrentScreen == _currentScreen) { return; }

            _currentScreen = Game.Navigation.CurrentScreen;
            if (_currentScreen == _levelScreen) {
                ShowNextInfo(_levelScreen.Level.LevelNumber);
            }
        }

        private void ShowNextInfo(LevelNumber levelNumber) {
            var nextInfoCode = Game.PlayerData.GetNextInfoCode(levelNumber);
            if (nextInfoCode != null) {
                var screen = Game.Navigation.GetScreen<InfoScreen>(x => x.Code.Equals(nextInfoCode));
                if (screen != null) {
                    screen.Load(() => {
                        Game.PlayerData.SaveDisplayedInfo(nextInfoCode);
                        ShowNextInfo(levelNumber);
                    });
                    Game.Navigation.Navigate(screen);
                }
            } else if (_currentScreen != _levelScreen) {
                Game.Navigation.Navigate<LevelMain>();
            }
        }
    }
}
