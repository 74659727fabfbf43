using Scripts.Level;
using Scripts.Screens;

namespace Scripts.LevelNavigation
{
    /// <summary>
    /// The paused level: resume (or back) returns to it, the menu button goes to the chapter menu.
    /// </summary>
    public class LevelPause : PanelScreen
    {
        public override GameScreenGroup Group
        {
            get { return GameScreenGroup.Level; }
        }

        public override void Back()
        {
            Game.Navigation.Navigate<LevelMain>();
        }

        protected void Awake()
        {
            transform.Find("ResumeButton").GetComponent<Button>().Click += Back;
            transform.Find("MenuButton").GetComponent<Button>().Click += () => Game.Navigation.Navigate<MenuChapter>();
        }
    }
}
