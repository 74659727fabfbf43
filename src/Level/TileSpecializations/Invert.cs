/*
 * A specialization with no members beyond those of its base class.
 */
namespace Scripts.Level.TileSpecializations
{
    public class Invert : TileSpecialization
    {
    }
}
