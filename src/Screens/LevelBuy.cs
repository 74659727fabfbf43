using Scripts.Level;

namespace Scripts.Screens
{
    /// <summary>
    /// The hint shop of the level (entered from LevelSolver when no hints are left).
    /// </summary>
    public class LevelBuy : BuyScreen
    {
        public override GameScreenGroup Group
        {
            get { return GameScreenGroup.Level; }
        }
    }
}
