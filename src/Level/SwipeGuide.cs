/*
 * Points out the first missing link on early levels by looping a hand swipe over it. On each
 * invalidation it scans the level's Toggle tiles for an edge that is active in FinalState but not
 * in State. It restarts the looping animation only when that edge differs from the one already
 * being shown. When no such edge is found it stops the loop and hides the hand.
 */
using System.Collections;
using Scripts.Effects;
using Scripts.Level.Tile;
using Scripts.Level.TileSpecializations;
using UnityEngine;

namespace Scripts.Level
{
    public class SwipeGuide : InvalidableMonoBehaviour
    {
        /// <summary>
        /// Levels greater than LevelNumber(1, 3), and the tutorial level, get no guide.
        /// </summary>
        private readonly LevelNumber _maxLevelNumber = new LevelNumber(1, 3);
        private Tile.Tile _invalidTile;
        private Direction _invalidDirection;

        protected Level _level;

        private GameObject _hand;
        protected GameObject Hand { get { return _hand ?? (_hand = transform.Find("Hand").gameObject); } }

        protected Level Level { get { return _level ?? (_level = GetComponentInParent<Level>()); } }

        protected void OnEnable()
        {
            StopAllCoroutines();
            // Clearing the remembered tile makes the next update treat any missing link as new and
            // start the animation afresh.
            _invalidTile = null;
        }

        protected override void UpdateWhenInvalid()
        {
            if (Level.LevelNumber > _maxLevelNumber || Level.LevelNumber.Equals(LevelNumber.Tutorial))
            {
                if (Hand.activeSelf)
                {
                    Hand.SetActive(false);
                }
                return;
            }

            Tile.Tile invalidTile = null;
            var invalidDirection = Direction.Down;
            foreach (var tile in Level.TileManager)
            {
                var toggle = tile.Specialization as Toggle;
                if (toggle == null)
                {
                    continue;
                }

                // Only the first such edge on the first such tile is used, taken in the tile
                // manager's order and in edge order from UpLeft to DownRight.
                foreach (var edge in tile.Edges)
                {
                    if (edge.FinalState.IsActive && !edge.State.IsActive)
                    {
                        invalidTile = tile;
                        invalidDirection = edge.Direction;
                        break;
                    }
                }

                if (invalidTile != null)
                {
                    break;
                }
            }

            if (invalidTile == null)
            {
                // Forgotten, so the hand comes back when the same link goes missing again.
                _invalidTile = null;
                StopAllCoroutines();
                Animate<Vector3>.StopAll<AnimatePosition>(gameObject);
                Hand.SetActive(false);
            }
            else if (invalidTile != _invalidTile || invalidDirection != _invalidDirection)
            {
                _invalidTile = invalidTile;
                _invalidDirection = invalidDirection;
                // Links span two tile positions, so the swipe ends two steps away in the edge's
                // direction.
                var destTile = Level.TileManager.GetTile(invalidTile.Position.Translate(invalidDirection).Translate(invalidDirection));

                StopAllCoroutines();
                Hand.SetActive(false);
                Animate<Vector3>.StopAll<AnimatePosition>(gameObject);
                StartCoroutine(Animate(invalidTile.transform.position, destTile.transform.position));
            }
        }

        private IEnumerator Animate(Vector3 startVector, Vector3 endVector)
        {
            Hand.SetActive(true);
            while (true)
            {
                // Moves this object, which carries the hand as a child. The swipe repeats every
                // 2.5 seconds, as 1.5 seconds of travel and then a 1-second pause at the end,
                // until it is stopped.
                gameObject.transform.position = startVector;
                AnimatePosition.Start(gameObject, startVector, endVector, Interpolate.EaseType.EaseInOutSine, 1.5f);
                yield return new WaitForSeconds(2.5f);
            }
        }
    }
}
