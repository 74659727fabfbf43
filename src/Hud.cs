using Scripts.Level;
using UnityEngine;

namespace Scripts
{
    /// <summary>
    /// Heads-up display of the level: its own camera, the undo, redo, hints and back buttons, the
    /// score counter, the timer and the level number. Show and Hide switch everything but the camera;
    /// a menu screen shows only the back button.
    /// </summary>
    public class Hud : MonoBehaviour
    {
        private Game _game;
        private Camera _camera;
        private Button _undoButton;
        private Button _redoButton;
        private Button _hintsButton;
        private Button _backButton;
        private ScoreCounter _scoreCounter;
        private Timer _timer;
        private SpriteRenderer _chapterDigit;
        private SpriteRenderer _levelDigit;

        /// <summary>
        /// The digit sprites of the level number, 0 to 9.
        /// </summary>
        public Sprite[] DigitSprites;

        protected Game Game { get { return _game ?? (_game = GetComponentInParent<Game>()); } }

        public Camera Camera { get { return _camera ?? (_camera = transform.Find("Camera").GetComponent<Camera>()); } }

        public Button UndoButton { get { return _undoButton ?? (_undoButton = transform.Find("UndoButton").GetComponent<Button>()); } }

        public Button RedoButton { get { return _redoButton ?? (_redoButton = transform.Find("RedoButton").GetComponent<Button>()); } }

        public Button HintsButton { get { return _hintsButton ?? (_hintsButton = transform.Find("HintsButton").GetComponent<Button>()); } }

        protected Button BackButton { get { return _backButton ?? (_backButton = transform.Find("BackButton").GetComponent<Button>()); } }

        public ScoreCounter ScoreCounter
        {
            get { return _scoreCounter ?? (_scoreCounter = transform.Find("ScoreCounter").GetComponent<ScoreCounter>()); }
        }

        public Timer Timer { get { return _timer ?? (_timer = transform.Find("Timer").GetComponent<Timer>()); } }

        protected SpriteRenderer ChapterDigit
        {
            get { return _chapterDigit ?? (_chapterDigit = transform.Find("LevelNumber").Find("Chapter").GetComponent<SpriteRenderer>()); }
        }

        protected SpriteRenderer LevelDigit
        {
            get { return _levelDigit ?? (_levelDigit = transform.Find("LevelNumber").Find("Level").GetComponent<SpriteRenderer>()); }
        }

        /// <summary>
        /// Shows the chapter (its last digit) and the level (0 to 9) with one digit each.
        /// </summary>
        public LevelNumber LevelNumber
        {
            set
            {
                ChapterDigit.sprite = DigitSprites[value.Chapter % 10];
                LevelDigit.sprite = DigitSprites[value.Level];
            }
        }

        public void Show()
        {
            SetContentActive(true);
        }

        public void Hide()
        {
            SetContentActive(false);
        }

        protected void Awake()
        {
            BackButton.Click += Back;
        }

        private void Back()
        {
            Game.Navigation.Back();
        }

        private void SetContentActive(bool active)
        {
            var screen = Game.Navigation.CurrentScreen;
            var isLevel = screen != null && screen.Group == GameScreenGroup.Level;
            for (var i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i);
                if (child.name != "Camera")
                {
                    child.gameObject.SetActive(active && (isLevel || child.name == "BackButton"));
                }
            }
        }
    }
}
