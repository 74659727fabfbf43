using UnityEngine;

namespace Scripts
{
    /// <summary>
    /// Build kind read from the application version: "1.2.0" is a release, "1.2.0-RC1" a release
    /// candidate and "1.2.0-SNAPSHOT" a snapshot; any other suffix is none of the three.
    /// </summary>
    public class GameVersion
    {
        private readonly string _suffix;

        private GameVersion(string version)
        {
            var dash = version.IndexOf('-');
            _suffix = dash < 0 ? string.Empty : version.Substring(dash + 1);
        }

        public static GameVersion Current
        {
            get { return new GameVersion(Application.version); }
        }

        public bool IsRelease
        {
            get { return _suffix.Length == 0; }
        }

        public bool IsReleaseCandidate
        {
            get { return _suffix.StartsWith("RC"); }
        }

        public bool IsSnapshot
        {
            get { return _suffix == "SNAPSHOT"; }
        }
    }
}
