/*
 * Holds grid settings for building levels in the editor, and calls EdgeConfigurationProvider.Init
 * when the component awakes.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Scripts.Level
{
    public class LevelEditor : MonoBehaviour
    {
        public LevelSize Size;
        public LevelSize ToggleAreaSize;
        public int BordersHorizontal = 0;
        public int BordersVertical = 0;

        protected void Awake()
        {
            EdgeConfigurationProvider.Init();
        }
            
    }
}
