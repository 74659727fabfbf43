using Scripts.Level;
using Scripts.Menu;
using UnityEngine;

namespace Scripts.Screens
{
    /// <summary>
    /// First menu screen: the main button plays (the tutorial first when it is due) and the
    /// settings button opens the settings.
    /// </summary>
    public class MenuMain : PanelScreen
    {
        public MainButton MainButton;
        public Logo Logo;
        public Lines Lines;
        public Sprite Icon;

        public override GameScreenGroup Group
        {
            get { return GameScreenGroup.Menu; }
        }

        public override void Enter()
        {
            base.Enter();

            Logo.SlideIn();
            Lines.SlideDown();
            MainButton.SlideDown();
            MainButton.Button.Enable();
            MainButton.Button.SetIcon(Icon);
            // The main button is shared by the menu screens, so it plays only while this one is
            // current.
            MainButton.Button.Click += Play;
        }

        public override void Exit()
        {
            MainButton.Button.Click -= Play;
            base.Exit();
        }

        public override void Back()
        {
            Application.Quit();
        }

        protected void Awake()
        {
            transform.Find("SettingsButton").GetComponent<Button>().Click += () => Game.Navigation.Navigate<MenuSettings>();
        }

        private void Play()
        {
            if (!Game.PlayerData.ShowTutorial)
            {
                Game.Navigation.Navigate<MenuChapter>();
                return;
            }

            // The tutorial is played first; the first level follows it.
            var unlockLevel = Game.Navigation.GetScreen<MenuUnlockLevel>();
            unlockLevel.Load(new LevelNumber(1, 1));
            unlockLevel.LoadLevel();
        }
    }
}
