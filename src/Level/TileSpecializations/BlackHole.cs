/*
 * A tile specialization that adds no members to the base class.
 */
namespace Scripts.Level.TileSpecializations
{
    public class BlackHole : TileSpecialization
    {
    }
}
