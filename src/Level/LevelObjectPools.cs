/*
 * Gives access to eight object pools kept as named children of this GameObject. Each property
 * looks up its child by name on first use and caches the ObjectPool component it finds there.
 */
using UnityEngine;

namespace Scripts.Level
{
    public class LevelObjectPools : MonoBehaviour
    {
        /// <summary>
        /// Cache field, filled the first time Tiles is read.
        /// </summary>
        private ObjectPool _tiles;
        public ObjectPool Tiles
        {
            // Transform.Find matches the child name exactly. If no child is named "Tiles", Find
            // returns null and the GetComponent call throws.
            get { return _tiles ?? (_tiles = transform.Find("Tiles").GetComponent<ObjectPool>()); }
        }

        private ObjectPool _toggles;
        public ObjectPool Toggles
        {
            get { return _toggles ?? (_toggles = transform.Find("Toggles").GetComponent<ObjectPool>()); }
        }

        private ObjectPool _colorSources;
        public ObjectPool ColorSources
        {
            get { return _colorSources ?? (_colorSources = transform.Find("ColorSources").GetComponent<ObjectPool>()); }
        }

        private ObjectPool _colorTargets;
        public ObjectPool ColorTargets
        {
            get { return _colorTargets ?? (_colorTargets = transform.Find("ColorTargets").GetComponent<ObjectPool>()); }
        }

        private ObjectPool _placeHolders;
        public ObjectPool PlaceHolders
        {
            get { return _placeHolders ?? (_placeHolders = transform.Find("PlaceHolders").GetComponent<ObjectPool>()); }
        }

        private ObjectPool _inverts;
        public ObjectPool Inverts
        {
            get { return _inverts ?? (_inverts = transform.Find("Inverts").GetComponent<ObjectPool>()); }
        }

        private ObjectPool _blackHoles;
        public ObjectPool BlackHoles
        {
            get { return _blackHoles ?? (_blackHoles = transform.Find("BlackHoles").GetComponent<ObjectPool>()); }
        }

        private ObjectPool _pathParts;
        public ObjectPool PathParts
        {
            get { return _pathParts ?? (_pathParts = transform.Find("PathParts").GetComponent<ObjectPool>()); }
        }
    }
}
