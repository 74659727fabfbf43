using Scripts.Managers;
using UnityEngine;

namespace Scripts
{
    /// <summary>
    /// Root of the game scene: holds the managers on its own object and finds the HUD and the level
    /// loader below it. Start shows the first screen.
    /// </summary>
    public class Game : MonoBehaviour
    {
        private Hud _hud;
        private CameraManager _camera;
        private NavigationManager _navigation;
        private PlayerDataManager _playerData;
        private GameDataManager _gameData;
        private Scripts.Level.LevelLoader _levelLoader;
        private Analytics _analytics;

        public Hud Hud { get { return _hud ?? (_hud = GetComponentInChildren<Hud>(true)); } }

        public CameraManager Camera { get { return _camera ?? (_camera = GetComponent<CameraManager>()); } }

        public NavigationManager Navigation { get { return _navigation ?? (_navigation = GetComponent<NavigationManager>()); } }

        public PlayerDataManager PlayerData { get { return _playerData ?? (_playerData = GetComponent<PlayerDataManager>()); } }

        public GameDataManager GameData { get { return _gameData ?? (_gameData = GetComponent<GameDataManager>()); } }

        public Scripts.Level.LevelLoader LevelLoader
        {
            get { return _levelLoader ?? (_levelLoader = GetComponentInChildren<Scripts.Level.LevelLoader>(true)); }
        }

        public Analytics Analytics { get { return _analytics ?? (_analytics = GetComponent<Analytics>()); } }

        protected void Start()
        {
            Navigation.Navigate(Navigation.NextScreen);
        }
    }
}
