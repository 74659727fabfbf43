/*
 * Serializable best result for one level: stars, high score and best time.
 */
namespace Scripts.Data.User
{
    [System.Serializable]
    public class LevelResult
    {
        public string LevelNumber;
        public int Stars;
        public int HighScore;
        public float BestTime;
    }
}
