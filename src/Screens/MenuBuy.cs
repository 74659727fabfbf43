using Scripts.Level;

namespace Scripts.Screens
{
    /// <summary>
    /// The hint shop of the menu (entered from MenuUnlockLevel).
    /// </summary>
    public class MenuBuy : BuyScreen
    {
        public override GameScreenGroup Group
        {
            get { return GameScreenGroup.Menu; }
        }
    }
}
