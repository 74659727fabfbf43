using Scripts.Level;
using Scripts.Screens;

namespace Scripts.LevelNavigation
{
    /// <summary>
    /// Shown while the next level loads; its loading indicator child runs while it is active.
    /// Back does nothing.
    /// </summary>
    public class LevelLoading : PanelScreen
    {
        public override GameScreenGroup Group
        {
            get { return GameScreenGroup.Level; }
        }
    }
}
