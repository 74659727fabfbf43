using UnityEngine;

namespace Scripts
{
    /// <summary>
    /// Collects invalidations: the next LateUpdate after Invalidate calls UpdateWhenInvalid once,
    /// however often Invalidate was called in that frame.
    /// </summary>
    public abstract class InvalidableMonoBehaviour : MonoBehaviour
    {
        private bool _isInvalid;

        public void Invalidate()
        {
            _isInvalid = true;
        }

        protected abstract void UpdateWhenInvalid();

        protected void LateUpdate()
        {
            if (!_isInvalid)
            {
                return;
            }

            // Cleared first, so an invalidation made while updating is kept for the next frame.
            _isInvalid = false;
            UpdateWhenInvalid();
        }
    }
}
