/*
 * Activity and colour of one link; Reset keeps the colour.
 */
using UnityEngine;

namespace Scripts.Level.Tile
{
    [System.Serializable]
    public struct EdgeState
    {
        public bool IsActive;
        public Color32 Color;

        public void Reset()
        {
            IsActive = false;
        }
    }
}
