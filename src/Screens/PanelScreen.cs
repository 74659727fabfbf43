using Scripts.Level;

namespace Scripts.Screens
{
    /// <summary>
    /// A screen that shows itself only while it is current: entering activates it and leaving
    /// deactivates it.
    /// </summary>
    public abstract class PanelScreen : GameScreen
    {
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
