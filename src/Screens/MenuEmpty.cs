using Scripts.Level;
using Scripts.Menu;

namespace Scripts.Screens
{
    /// <summary>
    /// The blank menu shown while a level loads: main button, logo and lines slide out.
    /// </summary>
    public class MenuEmpty : PanelScreen
    {
        public MainButton MainButton;
        public Logo Logo;
        public Lines Lines;

        public override GameScreenGroup Group
        {
            get { return GameScreenGroup.Menu; }
        }

        public override void Enter()
        {
            base.Enter();

            MainButton.SlideOut();
            Logo.SlideOut();
            Lines.SlideUp();
        }
    }
}
