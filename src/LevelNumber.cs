using System;

namespace Scripts
{
    /// <summary>
    /// Chapter and level of a level, ordered by chapter first, then level. Its text form is
    /// "chapter:level", e.g. "1:3", the form the level files and the player data keep.
    /// </summary>
    public struct LevelNumber : IEquatable<LevelNumber>
    {
        /// <summary>
        /// A chapter holds levels 1 to 9; after level 9 the next chapter begins.
        /// </summary>
        private const int LevelsPerChapter = 9;

        public static readonly LevelNumber Tutorial = new LevelNumber(0, 0);

        public int Chapter;
        public int Level;

        public LevelNumber(int chapter, int level)
        {
            Chapter = chapter;
            Level = level;
        }

        /// <summary>
        /// The level after this one, e.g. 1:3 gives 1:4 and 1:9 gives 2:1.
        /// </summary>
        public LevelNumber GetNext()
        {
            return Level >= LevelsPerChapter ? new LevelNumber(Chapter + 1, 1) : new LevelNumber(Chapter, Level + 1);
        }

        private int CompareTo(LevelNumber other)
        {
            return Chapter != other.Chapter ? Chapter.CompareTo(other.Chapter) : Level.CompareTo(other.Level);
        }

        public bool Equals(LevelNumber other)
        {
            return Chapter == other.Chapter && Level == other.Level;
        }

        public override bool Equals(object obj)
        {
            return obj is LevelNumber && Equals((LevelNumber)obj);
        }

        public override int GetHashCode()
        {
            return Chapter * 17 + Level;
        }

        public override string ToString()
        {
            return Chapter + ":" + Level;
        }

        public static bool operator ==(LevelNumber a, LevelNumber b) { return a.Equals(b); }
        public static bool operator !=(LevelNumber a, LevelNumber b) { return !a.Equals(b); }
        public static bool operator <(LevelNumber a, LevelNumber b) { return a.CompareTo(b) < 0; }
        public static bool operator >(LevelNumber a, LevelNumber b) { return a.CompareTo(b) > 0; }
        public static bool operator <=(LevelNumber a, LevelNumber b) { return a.CompareTo(b) <= 0; }
        public static bool operator >=(LevelNumber a, LevelNumber b) { return a.CompareTo(b) >= 0; }

        public static implicit operator string(LevelNumber levelNumber)
        {
            return levelNumber.ToString();
        }

        /// <summary>
        /// Parses the "chapter:level" form; throws when the colon or either number is missing.
        /// </summary>
        public static implicit operator LevelNumber(string str)
        {
            var split = str.Split(':');
            return new LevelNumber(int.Parse(split[0]), int.Parse(split[1]));
        }
    }
}
