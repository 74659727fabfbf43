using Scripts.Level;
using Scripts.Screens;

namespace Scripts.LevelNavigation
{
    /// <summary>
    /// Help offered halfway through the level's time: take a hint or go on playing (also back).
    /// </summary>
    public class LevelHelp : PanelScreen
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
            transform.Find("HintButton").GetComponent<Button>().Click += UseHint;
            transform.Find("ContinueButton").GetComponent<Button>().Click += Back;
        }

        private void UseHint()
        {
            Game.Navigation.Navigate<LevelMain>();
            Game.Navigation.GetScreen<LevelMain>().Level.Solver.UseHint();
        }
    }
}
