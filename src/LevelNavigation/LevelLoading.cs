using Scripts.Level;

namespace Scripts.LevelNavigation
{
    /// <summary>
    /// Shown while the next level loads; its loading indicator child runs while it is active.
    /// Back does nothing.
    /// </summary>
    public class LevelLoading : GameScreen
    {
        public override GameScreenGroup Group
        {
            get { return GameScreenGroup.Level; }
        }

        public override void Enter()
        {
            base.Enter();
            gameObject.SetActive(true);
        }

        public override void Exit()
        {
            base.Exit();
            gameObject.SetActive(false);
        }
    }
}
