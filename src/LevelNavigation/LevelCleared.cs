/*
 * Holds the result passed to Load until Enter shows it, so Load must run before the screen is
 * entered. Enter writes the score to the ScoreCounter and picks the star sprite by star count.
 * Next reads the stored following level: with none it does what Back does, otherwise it shows
 * LevelLoading and asks the level loader for that level, switching to LevelMain when loading
 * finishes.
 */
using Scripts.Level;
using Scripts.Screens;
using UnityEngine;

namespace Scripts.LevelNavigation
{
    /// <summary>
    /// Level result: score and stars; the next button loads the next level when there is one,
    /// else goes to the chapter menu, as the menu button and back do.
    /// </summary>
    public class LevelCleared : PanelScreen
    {
        /// <summary>
        /// Indexed by star count, 0 to 3.
        /// </summary>
        public Sprite[] StarsSprites;

        private LevelNumber? _next;
        private int _score;
        private int _stars;

        private ScoreCounter _scoreCounter;
        private SpriteRenderer _starsRenderer;

        public override GameScreenGroup Group
        {
            get { return GameScreenGroup.Level; }
        }

        protected ScoreCounter ScoreCounter
        {
            get { return _scoreCounter ?? (_scoreCounter = transform.Find("ScoreCounter").GetComponent<ScoreCounter>()); }
        }

        protected SpriteRenderer StarsRenderer
        {
            get { return _starsRenderer ?? (_starsRenderer = transform.Find("Stars").GetComponent<SpriteRenderer>()); }
        }

        public void Load(LevelNumber levelNumber, LevelNumber? next, int score, int stars)
        {
            _next = next;
            _score = score;
            _stars = stars;
        }

        public override void Enter()
        {
            base.Enter();

            ScoreCounter.Value = _score;
            // The star count must lie between 0 and StarsSprites.Length - 1; for example, 2 stars
            // shows StarsSprites[2].
            StarsRenderer.sprite = StarsSprites[_stars];
        }

        public override void Back()
        {
            Game.Navigation.Navigate<MenuChapter>();
        }

        protected void Awake()
        {
            transform.Find("NextButton").GetComponent<Button>().Click += Next;
            transform.Find("MenuButton").GetComponent<Button>().Click += Back;
        }

        private void Next()
        {
            if (!_next.HasValue)
            {
                Back();
                return;
            }

            var next = _next.Value;
            // The loading screen is shown first, and the callback moves on to LevelMain only once
            // the loader reports that loading is done.
            Game.Navigation.Navigate<LevelLoading>();
            Game.LevelLoader.Load(Game.GameData.GetLevelData(next), () => Game.Navigation.Navigate<LevelMain>(), Game.GameData.GetNextLevel(next), false, true);
        }
    }
}
