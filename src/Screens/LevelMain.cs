namespace Scripts.Screens
{
    using Scripts.Level;

    /// <summary>
    /// The playing screen: the level plays while this screen is current, the HUD's undo, redo and
    /// hint buttons act on it, and the tutorial level runs the tutorial. It stays active when left,
    /// because the level and its loader live under it.
    /// </summary>
    public class LevelMain : GameScreen
    {
        private Level _level;
        private LevelTutorial _tutorial;
        private bool _isTutorialRunning;

        public override GameScreenGroup Group
        {
            get { return GameScreenGroup.Level; }
        }

        public Level Level
        {
            get { return _level ?? (_level = GetComponentInChildren<Level>(true)); }
        }

        protected LevelTutorial Tutorial
        {
            get { return _tutorial ?? (_tutorial = Level.GetComponentInChildren<LevelTutorial>(true)); }
        }

        protected bool IsCurrent
        {
            get { return Game.Navigation.CurrentScreen == this; }
        }

        public override void Enter()
        {
            base.Enter();
            Game.Hud.Show();
            Level.Controller.Play();

            if (Level.LevelNumber == LevelNumber.Tutorial)
            {
                _isTutorialRunning = true;
                Tutorial.gameObject.SetActive(true);
                Tutorial.Begin();
            }
        }

        public override void Exit()
        {
            base.Exit();
            Level.Controller.Pause();

            if (_isTutorialRunning)
            {
                _isTutorialRunning = false;
                Tutorial.End();
                Tutorial.gameObject.SetActive(false);
            }
        }

        public override void Back()
        {
            Level.Controller.Back();
        }

        protected void Awake()
        {
            // The HUD's buttons are shared by every screen that shows the HUD, so they act only
            // while this screen is current.
            Game.Hud.UndoButton.Click += () => { if (IsCurrent) { Level.History.Undo(); } };
            Game.Hud.RedoButton.Click += () => { if (IsCurrent) { Level.History.Redo(); } };
            Game.Hud.HintsButton.Click += () => { if (IsCurrent) { Level.Solver.UseHint(); } };
        }
    }
}
