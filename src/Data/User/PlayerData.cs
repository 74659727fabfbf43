/*
 * Holds a player's saved progress: hint and star counts, unlocked level numbers, per-level results
 * and which info entries have been shown.
 */
using System.Collections.Generic;

namespace Scripts.Data.User
{
    [System.Serializable]
    public class PlayerData
    {
        /// <summary>
        /// Static, so JsonUtility does not serialize it with the player data.
        /// </summary>
        public static readonly int InitialHintCount = 10;

        #region New
        public int HintCount;
        public int StarsCount;
        public int TotalStarsCount;

        public List<string> UnlockedLevels;
        public List<LevelResult> LevelResults;
        public List<string> DisplayedInfos;
        #endregion

        public PlayerData()
        {
            HintCount = InitialHintCount;

            // A new player starts with one unlocked level; LevelNumber converts implicitly to
            // string here.
            UnlockedLevels = new List<string> { new LevelNumber(1,1) };

            LevelResults = new List<LevelResult>();

            DisplayedInfos = new List<string>();
        }
    }
}
