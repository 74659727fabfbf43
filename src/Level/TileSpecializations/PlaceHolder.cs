/*
 * Declares no members of its own; everything comes from TileSpecialization.
 */
using UnityEngine;

namespace Scripts.Level.TileSpecializations
{
    public class PlaceHolder : TileSpecialization
    {
    }
}
