/*
 * Loads the game data from resources in Awake and answers questions about chapters, levels and
 * info codes. Level data is loaded on request from a path built from the numbers, so chapter 2,
 * level 5 becomes Levels/Chapter2/Level5.
 */
using System.Collections.Generic;
using System.Linq;
using Scripts.Data;
using Scripts.Data.Level;
using UnityEngine;

namespace Scripts.Managers
{
    public class GameDataManager : MonoBehaviour
    {
        private const string GameDataPath = "GameData";
        private const string LevelDataPath = "Levels/Chapter{0}/Level{1}";
        private GameData _gameData;

        public int ChapterCount
        {
            // Reports 0 chapters before Awake has run or when loading gave null.
            get { return _gameData != null ? _gameData.ChapterCount : 0; }
        }

        public LevelData GetLevelData(LevelNumber levelNumber)
        {
            var resource = string.Format(LevelDataPath, levelNumber.Chapter, levelNumber.Level);
            return LevelData.LoadFromResources(resource);
        }

        public bool HasLevel(LevelNumber levelNumber)
        {
            // Only the chapter is checked, so every level number inside an existing chapter counts
            // as present.
            return levelNumber.Chapter <= ChapterCount;
        }

        public LevelNumber? GetNextLevel(LevelNumber levelNumber)
        {
            var nextLevelNumber = levelNumber.GetNext();
            if (HasLevel(nextLevelNumber))
            {
                return nextLevelNumber;
            }

            return null;
        }

        public string GetFirstInfoCode(LevelNumber levelNumber, List<string> excluded)
        {
            // Returns the first info, in stored order, whose level is at or before the given one
            // and whose code is not excluded, or null if none fits.
            var infoData = _gameData.Infos.FirstOrDefault(x => x.LevelNumber <= levelNumber && !excluded.Contains(x.InfoCode));
            return infoData != null ? infoData.InfoCode : null;
        }

        protected void Awake()
        {
            _gameData = GameData.LoadFromResources(GameDataPath);
        }
    }
}
