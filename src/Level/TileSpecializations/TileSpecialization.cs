/*
 * Base class for tile specializations: it finds and caches the AllowedActions component on the
 * same object. Its Reset is empty, for subclasses to override.
 */
using UnityEngine;

namespace Scripts.Level.TileSpecializations
{
    public abstract class TileSpecialization : MonoBehaviour, IResetable
    {
        private AllowedActions _allowedActions;

        public AllowedActions AllowedActions
        {
            get { return _allowedActions ?? (_allowedActions = GetComponent<AllowedActions>()); }
        }

        public virtual void Reset()
        {
        }
    }
}
