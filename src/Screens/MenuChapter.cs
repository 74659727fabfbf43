using Scripts.Level;
using Scripts.Menu;

namespace Scripts.Screens
{
    /// <summary>
    /// Chapter menu: the chapter's number and progress and one button per level; a tap on an
    /// unlockable level offers to unlock it, a tap on an unlocked one loads it.
    /// </summary>
    public class MenuChapter : PanelScreen
    {
        public MainButton MainButton;
        public Logo Logo;
        public Lines Lines;

        private ChapterInfo _chapterInfo;
        private LevelButton[] _levelButtons;

        public override GameScreenGroup Group
        {
            get { return GameScreenGroup.Menu; }
        }

        protected ChapterInfo ChapterInfo
        {
            get { return _chapterInfo ?? (_chapterInfo = transform.Find("ChapterInfo").GetComponent<ChapterInfo>()); }
        }

        /// <summary>
        /// The level buttons in child order, for levels 1 to 9.
        /// </summary>
        protected LevelButton[] LevelButtons
        {
            get { return _levelButtons ?? (_levelButtons = GetComponentsInChildren<LevelButton>(true)); }
        }

        public override void Enter()
        {
            base.Enter();

            // The HUD is shown for its back button.
            Game.Hud.Show();
            MainButton.SlideOut();
            Logo.SlideOut();
            Lines.SlideUp();

            var chapter = Game.PlayerData.CurrentChapter;
            ChapterInfo.SetChapter(chapter);
            for (var i = 0; i < LevelButtons.Length; i++)
            {
                var levelNumber = new LevelNumber(chapter, i + 1);
                var result = Game.PlayerData.GetLevelResult(levelNumber);
                LevelButtons[i].Load(levelNumber, Game.PlayerData.GetLevelState(levelNumber), result != null ? result.Stars : 0);
            }
        }

        public override void Back()
        {
            Game.Navigation.Navigate<MenuMain>();
        }

        protected void Awake()
        {
            foreach (var levelButton in LevelButtons)
            {
                var button = levelButton;
                button.Button.Click += () => OnLevelClick(button);
            }
        }

        private void OnLevelClick(LevelButton button)
        {
            if (Game.LevelLoader.IsLoading) { return; }

            switch (button.State)
            {
                case LevelState.Unlockable:
                    Game.Navigation.Navigate<MenuUnlockLevel>(x => x.Load(button.LevelNumber));
                    break;
                case LevelState.Finished:
                case LevelState.Unfinished:
                    var unlockLevel = Game.Navigation.GetScreen<MenuUnlockLevel>();
                    unlockLevel.Load(button.LevelNumber);
                    unlockLevel.LoadLevel();
                    break;
            }
        }
    }
}
