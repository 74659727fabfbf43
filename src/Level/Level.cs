/*
 * Holds a level's tuning values and gives its other components cached, lazily resolved access to
 * one another. Most references come from the same GameObject. ObjectPools and SwipeGuide are
 * searched in children, and TileContainer is found as a direct child transform by name. Components
 * such as EdgeManager, LevelController and LevelHistory reach their siblings through these
 * properties.
 */
using UnityEngine;

namespace Scripts.Level
{
    public class Level : MonoBehaviour
    {
        public string Name;
        public LevelNumber LevelNumber;
        public LevelSize Size;
        /// <summary>
        /// Time budget in seconds: LevelController scores linearly down to zero at this time,
        /// derives stars from fractions of it and opens help at half of it.
        /// </summary>
        public float MaxTime;
        public int MaxScore;
        /// <summary>
        /// FinishTutorial in LevelController reads this with .Value, so the tutorial level must
        /// have it set.
        /// </summary>
        public LevelNumber? NextLevelNumber;

        private TileManager _tileManager;
        private EdgeManager _edgeManager;
        private PathManager _pathManager;
        private AllowedActions _allowedActions;
        private LevelController _controller;
        private EdgeController _edgeController;
        private LevelObjectPools _objectPools;
        private GameObject _tileContainer;
        private LevelSolver _levelSolver;
        private SwipeGuide _swipeGuide;
        private LevelHistory _levelHistory;

        public TileManager TileManager
        {
            get { return _tileManager ?? (_tileManager = GetComponent<TileManager>()); }
        }

        public EdgeManager EdgeManager
        {
            get { return _edgeManager ?? (_edgeManager = GetComponent<EdgeManager>()); }
        }

        public PathManager PathManager
        {
            get { return _pathManager ?? (_pathManager = GetComponent<PathManager>()); }
        }

        public AllowedActions AllowedActions
        {
            get { return _allowedActions ?? (_allowedActions = GetComponent<AllowedActions>()); }
        }

        public LevelController Controller
        {
            get { return _controller ?? (_controller = GetComponent<LevelController>()); }
        }

        public EdgeController EdgeController
        {
            get { return _edgeController ?? (_edgeController = GetComponent<EdgeController>()); }
        }

        public LevelObjectPools ObjectPools
        {
            get { return _objectPools ?? (_objectPools = GetComponentInChildren<LevelObjectPools>()); }
        }

        public GameObject TileContainer
        {
            // Requires a direct child named "TileContainer"; if it is missing, Find returns null
            // and reading .gameObject throws.
            get { return _tileContainer ?? (_tileContainer = transform.Find("TileContainer").gameObject); }
        }

        public LevelSolver Solver {
            get { return _levelSolver ?? (_levelSolver = GetComponent<LevelSolver>()); }
        }

        public SwipeGuide SwipeGuide
        {
            get { return _swipeGuide ?? (_swipeGuide = GetComponentInChildren<SwipeGuide>()); }
        }

        public LevelHistory History
        {
            get { return _levelHistory ?? (_levelHistory = GetComponent<LevelHistory>()); }
        }

    }
}
