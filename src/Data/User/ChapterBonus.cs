/*
 * Serializable pairing of a chapter number with its hint bonus.
 */
namespace Scripts.Data.User
{
    [System.Serializable]
    public class ChapterBonus
    {
        public int Chapter;
        public int HintBonus;
    }
}
