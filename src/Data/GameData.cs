using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Scripts.Data
{
    /// <summary>
    /// Game-wide data: the number of chapters and the info screens due from a level on.
    /// </summary>
    [Serializable]
    public class GameData
    {
        public int ChapterCount;
        public List<InfoData> Infos = new List<InfoData>();

        public static GameData Load(string path)
        {
            return JsonUtility.FromJson<GameData>(File.ReadAllText(path));
        }

        /// <summary>
        /// The path is relative to a Resources folder and has no extension.
        /// </summary>
        public static GameData LoadFromResources(string path)
        {
            return JsonUtility.FromJson<GameData>(Resources.Load<TextAsset>(path).text);
        }
    }

    /// <summary>
    /// An info screen code, due once the player reaches the level with this "chapter:level".
    /// </summary>
    [Serializable]
    public class InfoData
    {
        public string LevelNumber;
        public string InfoCode;
    }
}
