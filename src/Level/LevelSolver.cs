/*
 * Applies hints to the current level and counts how many have been used. UseHint takes the toggles
 * whose Hint number is the next one, copies each toggle tile's final edge state onto its down
 * edges, solves the toggle and refreshes the level's managers. It spends one of the player's hints
 * only if a hint was applied. If hints are needed but none are left, it opens the buy screen
 * instead and retries once a purchase succeeds. Reset, which LevelLoader calls on every load,
 * restarts the hint count.
 */
using Scripts.Level.TileSpecializations;
using Scripts.Screens;
using UnityEngine;

namespace Scripts.Level
{
    public class LevelSolver : MonoBehaviour
    {
        private Level _level;
        public Level Level
        {
            get { return _level ?? (_level = GetComponent<Level>()); }
        }

        private Game _game;
        public Game Game
        {
            get { return _game ?? (_game = GetComponentInParent<Game>()); }
        }

        private AudioSource _audio;
        protected AudioSource Audio
        {
            // The sound source is looked up at the child path SoundSources/UseHint.
            get { return _audio ?? (_audio = transform.Find("SoundSources").Find("UseHint").GetComponent<AudioSource>()); }
        }

        /// <summary>
        /// Number of hints applied since the last Reset; hints are applied in order 1, 2, 3 and so
        /// on.
        /// </summary>
        public int UsedHints { get; private set; }

        public bool UseHint(bool consumeHints = true)
        {
            if (consumeHints && Game.PlayerData.HintCount == 0)
            {
                // On success, the buy screen returns to LevelMain and calls UseHint again, which
                // spends hints; on cancel it only returns to LevelMain.
                Game.Navigation.Navigate<LevelBuy>(x =>
                {
                    x.Load(() =>
                    {
                        Game.Navigation.Navigate<LevelMain>();
                        UseHint();
                    },
                    () =>
                    {
                        Game.Navigation.Navigate<LevelMain>();
                    },
                    true);
                });
                return false;
            }

            var hintPerformed = false;
            var usedHint = UsedHints + 1;
            // Toggles are reset even when no toggle matches the hint number.
            Level.EdgeManager.ResetToggles();
            foreach (var tile in Level.TileManager)
            {
                var toggle = tile.Specialization as Toggle;
                if (toggle != null && toggle.Hint == usedHint)
                {
                    foreach (var edge in tile.Edges.GetDowns())
                    {
                        // A down edge whose final state is inactive is cleared by passing a null
                        // colour.
                        Level.EdgeManager.SetEdge(tile, edge.Direction, edge.FinalState.IsActive ? edge.FinalState.Color : (Color32?)null);
                    }

                    toggle.Solve();
                    hintPerformed = true;

                    Level.History.Reset();
                }
            }

            Level.EdgeManager.Invalidate();
            Level.PathManager.Invalidate();
            Level.SwipeGuide.Invalidate();

            if (hintPerformed)
            {
                UsedHints++;
                if (consumeHints)
                {
                    // One hint is spent under a key built from the new count, for example "Hint2"
                    // for the second hint.
                    Game.PlayerData.ConsumeHints(Level.LevelNumber, "Hint" + UsedHints, 1);
                    Game.PlayerData.Save();
                }
                Audio.Play();
            }

            return hintPerformed;
        }

        public void Reset()
        {
            UsedHints = 0;
        }
    }
}
