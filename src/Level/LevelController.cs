/*
 * Drives a level's play session: Reset collects the ColorTarget components and zeroes the HUD, and
 * Play and Pause gate Update. While playing, Update advances the clock, refreshes the HUD timer
 * and score, and starts one results coroutine once every required target is active. For normal
 * levels that coroutine is ShowResults, which awards stars and saves the result. For the tutorial
 * it is FinishTutorial, which loads the next level instead. The _isShowingResults flag keeps the
 * coroutine from starting twice, and Reset must run first because no completion is detected until
 * targets have been gathered.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Scripts.LevelNavigation;
using Scripts.Screens;
using UnityEngine;

namespace Scripts.Level
{
    // Level controller component. Controls all the logic and state of the level.
    public class LevelController: MonoBehaviour
    {

        /// <summary>
        /// Null until Reset runs, which keeps IsFinished false.
        /// </summary>
        private IList<TileSpecializations.ColorTarget> _colorTargets;

        /// <summary>
        /// Set when a results coroutine starts. It is cleared again only by Reset, or by
        /// ShowResults when completion no longer holds after its delay.
        /// </summary>
        private bool _isShowingResults = false;

        public float TimeElapsed { get; private set; }
        public bool IsPlaying { get; private set; }

        private bool _showHelp;
        private bool _isTutorial;

        private Level _level;
        private Game _game;
        private AudioSource _audio;

        /// <summary>
        /// Seconds to wait before completion is re-checked and the win sound plays.
        /// </summary>
        public float ShowResultsDelay = 0.1f;

        public Level Level
        {
            get { return _level ?? (_level = GetComponent<Level>()); }
        }

        public Game Game
        {
            get { return _game ?? (_game = GetComponentInParent<Game>()); }
        }

        protected AudioSource WinAudio
        {
            // Requires a "SoundSources" child that holds a "Win" child with an AudioSource.
            get { return _audio ?? (_audio = transform.Find("SoundSources").Find("Win").GetComponent<AudioSource>()); }
        }

        public bool IsFinished
        {
            // A level with no ColorTarget components at all counts as finished as soon as Reset
            // has run, because All over an empty list is true.
            get { return _colorTargets != null && _colorTargets.All(x => x.IsActive || !x.IsRequired); }
        }

        public void Reset()
        {
            _colorTargets = GetComponentsInChildren<TileSpecializations.ColorTarget>();
            Game.Hud.ScoreCounter.Value = 0;
            Game.Hud.Timer.Time = 0;
            Game.Hud.LevelNumber = Level.LevelNumber;

            TimeElapsed = 0;
            _isTutorial = Level.LevelNumber.Equals(LevelNumber.Tutorial);
            // Help is never offered during the tutorial.
            _showHelp = !_isTutorial;

            _isShowingResults = false;
        }

        public void Play()
        {
            IsPlaying = true;
        }

        public void Pause()
        {
            IsPlaying = false;
        }

        protected void Update()
        {

            if (!IsPlaying)
            {
                return;
            }

            TimeElapsed += Time.deltaTime;

            // Update time counter.
            Game.Hud.Timer.Time = TimeElapsed;

            // Update score counter.
            Game.Hud.ScoreCounter.Value = GetScore();
            // IsPlaying stays true while the coroutine waits, so the clock and score keep running
            // until it stops play.
            if (IsFinished && !_isShowingResults)
            {

                _isShowingResults = true;

                if (_isTutorial)
                {
                    StartCoroutine(FinishTutorial());
                }
                else
                {
                    StartCoroutine(ShowResults());
                }

            }

            ShowHelp();

        }

        private void ShowHelp()
        {
            // With MaxTime 60, help opens once, after 30 seconds of play. Reset re-arms it.
            if (_showHelp && TimeElapsed > Level.MaxTime * 0.5f)
            {
                _showHelp = false;
                Game.Navigation.Navigate<LevelHelp>();
            }
        }

        /// <summary>
        /// Stops play at once. The win sound and its pauses happen only if the targets are
        /// complete, so an early exit through Back skips them. Navigation, the tutorial record and
        /// the next-level load then follow, one frame apart.
        /// </summary>
        private IEnumerator FinishTutorial()
        {
            IsPlaying = false;

            if (IsFinished)
            {
                // Wait a little.
                yield return new WaitForSeconds(ShowResultsDelay);

                // Play win audio.
                WinAudio.Play();

                // Wait a little.
                yield return new WaitForSeconds(1.5f);
            }

            // Navigate to loading screen.
            Game.Navigation.Navigate<LevelLoading>();
            yield return new WaitForEndOfFrame();

            // Save level result (not really a result. Just for keeping track played levels).
            Game.PlayerData.SaveLevelResult(LevelNumber.Tutorial, 0, 0, 0, 0, 0);
            yield return new WaitForEndOfFrame();

            // Load next level data form [Game#GameData] component.
            var levelData = Game.GameData.GetLevelData(Level.NextLevelNumber.Value);
            var nextLevel = Game.GameData.GetNextLevel(levelData.LevelNumber);

            // Set up level level loader to the next level.
            Game.LevelLoader.Load(levelData, () => Game.Navigation.Navigate<LevelMain>(), nextLevel, false, true);

        }

        /// <summary>
        /// Completion is checked again after the delay and, if it no longer holds, the guard is
        /// released so Update can retry on a later frame.
        /// </summary>
        private IEnumerator ShowResults()
        {

            // Wait a little.
            yield return new WaitForSeconds(ShowResultsDelay);

            // Check for level completion.
            if (IsFinished)
            {
                // Play win audio.
                WinAudio.Play();

                // Wait a little.
                yield return new WaitForSeconds(0.3f);

                IsPlaying = false;

                // The recorded time includes ShowResultsDelay plus the 0.3 second pause, because
                // the clock runs until IsPlaying is cleared above.
                var time = TimeElapsed;
                var maxTime = Level.MaxTime;
                var score = GetScore();
                int stars;

                // With MaxTime 60: 19 s earns 3 stars (under 19.8), 30 s earns 2 (under 39.6), 50
                // s earns 1, and 60 s or more earns 0.
                if (time < maxTime * 0.33f)
                {
                    stars = 3;
                }
                else if (time < maxTime * 0.66f)
                {
                    stars = 2;
                }
                else if (time < maxTime)
                {
                    stars = 1;
                }
                else
                {
                    stars = 0;
                }

                // Save level result.
                Game.PlayerData.SaveLevelResult(Level.LevelNumber, score, time, stars, Level.EdgeController.Moves, Level.Solver.UsedHints);
                yield return new WaitForEndOfFrame();

                // Navigate to level cleared screen.
                Game.Navigation.Navigate<LevelCleared>(x => x.Load(Level.LevelNumber, Level.NextLevelNumber, score, stars));
            }
            else
            {
                _isShowingResults = false;
            }
        }

        private int GetScore()
        {
            // The score falls linearly from MaxScore at zero seconds to 0 at MaxTime, is clamped
            // at 0 after that, and is truncated to an int. With MaxTime 60 and MaxScore 1000, 15 s
            // gives (1 - 0.25) * 1000 = 750.
            return (int)(Mathf.Max(0, 1 - TimeElapsed / Level.MaxTime) * Level.MaxScore);
        }

        /// <summary>
        /// Acts only while playing. The tutorial sets the guard so Update cannot start a second
        /// coroutine and then leaves through FinishTutorial; other levels open the pause screen.
        /// </summary>
        public void Back()
        {
            if (IsPlaying)
            {
                if (_isTutorial)
                {
                    _isShowingResults = true;
                    StartCoroutine(FinishTutorial());
                }
                else
                {
                    Game.Navigation.Navigate<LevelPause>();
                }
            }
        }

    }
}
