using UnityEngine;

namespace Scripts.Level
{
    /// <summary>
    /// The moves allowed on a level, or on the tiles of a specialization: a tile may act only when
    /// both allow it.
    /// </summary>
    public class AllowedActions : MonoBehaviour
    {
        public bool CanRedirect = true;
        public bool CanSplit = true;
        public bool CanMerge = true;
    }
}
