/*
 * Runs a scripted tutorial on a level as a chain of coroutine steps, each paired with a label
 * sprite. Begin locks the HUD hint, undo and redo buttons and starts the first step. Each step
 * plays hand animations, adds links through the level's edge controller and calls NextStep when it
 * is done. The overlay's button can also call NextStep at any time, and NextStep stops whatever
 * step is running, so a skipped step never finishes. End unlocks the HUD buttons, restores the
 * results delay and stops any running step.
 */
using System.Collections;
using System.Collections.Generic;
using Scripts.Effects;
using Scripts.Level.Tile;
using UnityEngine;

namespace Scripts.Level
{
    public class LevelTutorial : MonoBehaviour
    {
        /// <summary>
        /// Indexed by step number alongside _steps, so it needs at least six entries.
        /// </summary>
        public Sprite[] LabelSprites;

        /// <summary>
        /// Step coroutine factories in play order; _step is the index of the next one to start.
        /// </summary>
        private List<System.Func<IEnumerator>> _steps;
        private int _step;

        private Overlay _overlay;
        protected Overlay Overlay { get { return _overlay ?? (_overlay = GetComponentInChildren<Overlay>(true)); } }

        private Button _nextButton;
        /// <summary>
        /// The first Button anywhere under the overlay, inactive ones included, cached on first
        /// use.
        /// </summary>
        protected Button NextButton { get { return _nextButton ?? (_nextButton = Overlay.GetComponentInChildren<Button>(true)); } }

        private Level _level;
        protected Level Level { get { return _level ?? (_level = GetComponentInParent<Level>()); } }

        private Game _game;
        protected Game Game { get { return _game ?? (_game = GetComponentInParent<Game>()); } }

        private GameObject _hand;
        protected GameObject Hand { get { return _hand ?? (_hand = transform.Find("Hand").gameObject); } }

        private GameObject _tap;
        protected GameObject Tap { get { return _tap ?? (_tap = transform.Find("Tap").gameObject); } }

        private Overlay _info;
        protected Overlay Info { get { return _info ?? (_info = GetComponentInChildren<Overlay>(true)); } }

        private SpriteRenderer _handRenderer;
        protected SpriteRenderer HandRenderer { get { return _handRenderer ?? (_handRenderer = Hand.GetComponentInChildren<SpriteRenderer>(true)); } }

        private SpriteRenderer _message;
        /// <summary>
        /// Lives under Info inside the overlay; NextStep swaps its sprite for each step.
        /// </summary>
        protected SpriteRenderer Message { get { return _message ?? (_message = Overlay.transform.Find("Info").Find("Message").GetComponent<SpriteRenderer>()); } }

        /// <summary>
        /// Set once the tutorial has used a hint, so Step6 uses one itself only when Step5 was cut
        /// short before reaching its hint.
        /// </summary>
        private bool _hasUsedHint;

        private AudioSource _clickAudio;
        protected AudioSource ClickAudio { get { return _clickAudio ?? (_clickAudio = GetComponent<AudioSource>()); } }

        protected void Awake()
        {
            // Pressing the overlay's button advances the tutorial exactly as a finished step does.
            NextButton.Click += NextStep;
            _steps = new List<System.Func<IEnumerator>>
            {
                Step1,
                Step2,
                Step3,
                Step4,
                Step5,
                Step6,
            };
        }

        public void Begin()
        {
            _step = 0;
            Hand.SetActive(false);
            Tap.SetActive(false);
            Info.gameObject.SetActive(true);
            Info.Render();

            // The three HUD buttons stay locked while the tutorial runs; End turns them back on.
            Game.Hud.HintsButton.SetEnabled(false, true);
            Game.Hud.UndoButton.SetEnabled(false, true);
            Game.Hud.RedoButton.SetEnabled(false, true);
            _hasUsedHint = false;

            // Gives a longer results delay during the tutorial; End sets it back to 0.1 seconds.
            Level.Controller.ShowResultsDelay = 2.0f;
            // Starts Step1 with label 0.
            NextStep();
        }

        public void End()
        {
            Game.Hud.HintsButton.SetEnabled(true, false);
            Game.Hud.UndoButton.SetEnabled(true, false);
            Game.Hud.RedoButton.SetEnabled(true, false);
            Level.Controller.ShowResultsDelay = 0.1f;

            StopAllCoroutines();
        }

        private void NextStep()
        {
            // This can stop the very coroutine that called it, which is why every step calls
            // NextStep as its last statement.
            StopAllCoroutines();

            // Past the last step only the stop and the increment happen, so a press after Step6
            // has started just stops it.
            if (_step < _steps.Count)
            {
                Message.sprite = LabelSprites[_step];
                StartCoroutine(_steps[_step]());
            }

            // Incremented even past the end, so _step keeps growing with extra presses while the
            // range check stays false.
            _step++;
        }

        private IEnumerator Step1()
        {
            // Leaves the first label on screen for three seconds with no animation.
            yield return new WaitForSeconds(3.0f);
            NextStep();
        }

        private IEnumerator Step2()
        {
            Hand.SetActive(true);
            // Each move swipes from a tile to the tile two positions away in one direction. Here
            // three links fan out from (0, -1), then one more goes down from (2, 1).
            var position = new TilePosition(0, -1);
            var tile = Level.TileManager.GetTile(position);
            var startVector = tile.gameObject.transform.position;

            var nextPosition = position.Translate(Direction.DownLeft).Translate(Direction.DownLeft);
            var endVector = Level.TileManager.GetTile(nextPosition).gameObject.transform.position;
            AnimateHand(startVector, endVector);
            yield return new WaitForSeconds(0.4f);
            // Prepare and Save run before AddEdge, so whatever History records is taken while the
            // link is still absent; Step4 later calls Undo and Redo on it.
            Level.History.Prepare();
            Level.History.Save();
            // The edge appears 0.4 seconds into the 1.5-second swipe. The 2-second wait that
            // follows gives each move 2.4 seconds before the next one starts.
            Level.EdgeController.AddEdge(tile, Direction.DownLeft);
            yield return new WaitForSeconds(2.0f);

            nextPosition = position.Translate(Direction.Down).Translate(Direction.Down);
            endVector = Level.TileManager.GetTile(nextPosition).gameObject.transform.position;
            AnimateHand(startVector, endVector);
            yield return new WaitForSeconds(0.4f);
            Level.History.Prepare();
            Level.History.Save();
            Level.EdgeController.AddEdge(tile, Direction.Down);
            yield return new WaitForSeconds(2.0f);

            nextPosition = position.Translate(Direction.DownRight).Translate(Direction.DownRight);
            endVector = Level.TileManager.GetTile(nextPosition).gameObject.transform.position;
            AnimateHand(startVector, endVector);
            yield return new WaitForSeconds(0.45f);
            Level.History.Prepare();
            Level.History.Save();
            Level.EdgeController.AddEdge(tile, Direction.DownRight);
            yield return new WaitForSeconds(2.0f);

            position = new TilePosition(2, 1);
            tile = Level.TileManager.GetTile(position);
            startVector = tile.gameObject.transform.position;

            nextPosition = position.Translate(Direction.Down).Translate(Direction.Down);
            endVector = Level.TileManager.GetTile(nextPosition).gameObject.transform.position;
            AnimateHand(startVector, endVector);
            yield return new WaitForSeconds(0.4f);
            Level.History.Prepare();
            Level.History.Save();
            Level.EdgeController.AddEdge(tile, Direction.Down);
            yield return new WaitForSeconds(2.0f);
            Hand.SetActive(false);
            yield return new WaitForSeconds(0.5f);

            NextStep();
        }

        private IEnumerator Step3()
        {
            Hand.SetActive(true);
            var position = new TilePosition(0, -1);
            var tile = Level.TileManager.GetTile(position);
            var startVector = tile.gameObject.transform.position;

            // Redraws the DownRight link only when it is missing, as happens when the button skips
            // Step2 before its third move.
            if (!tile.Edges.DownRight.State.IsActive)
            {
                var nextPosition = position.Translate(Direction.DownRight).Translate(Direction.DownRight);
                var endVector = Level.TileManager.GetTile(nextPosition).gameObject.transform.position;
                AnimateHand(startVector, endVector);
                yield return new WaitForSeconds(0.4f);
                Level.History.Prepare();
                Level.History.Save();
                Level.EdgeController.AddEdge(tile, Direction.DownRight);
                yield return new WaitForSeconds(2.0f);
            }

            position = new TilePosition(2, 1);
            tile = Level.TileManager.GetTile(position);
            startVector = tile.gameObject.transform.position;
            // The hand turns red for a swipe that never calls AddEdge; Step4 sets it back to
            // white.
            HandRenderer.color = Color.red;
            // Three repeats of 2.4 seconds each, 7.2 seconds in all, before moving on.
            for (var i = 0; i < 3; ++i)
            {
                var nextPosition = position.Translate(Direction.DownLeft).Translate(Direction.DownLeft);
                var endVector = Level.TileManager.GetTile(nextPosition).gameObject.transform.position;
                AnimateHand(startVector, endVector);
                yield return new WaitForSeconds(2.4f);
            }

            NextStep();
        }

        private IEnumerator Step4()
        {
            Hand.SetActive(true);
            HandRenderer.color = Color.white;
            var position = new TilePosition(0, -1);
            var tile = Level.TileManager.GetTile(position);
            var startVector = tile.gameObject.transform.position;

            if (!tile.Edges.DownRight.State.IsActive)
            {
                var nextPosition = position.Translate(Direction.DownRight).Translate(Direction.DownRight);
                var endVector = Level.TileManager.GetTile(nextPosition).gameObject.transform.position;
                AnimateHand(startVector, endVector);
                yield return new WaitForSeconds(0.4f);
                Level.History.Prepare();
                Level.History.Save();
                Level.EdgeController.AddEdge(tile, Direction.DownRight);
                yield return new WaitForSeconds(2.0f);
            }

            // The hand is still where the last swipe left it in world space. TransformPosition
            // re-expresses that point for the HUD camera so the hand can travel on to the undo
            // button.
            var startPosition = TransformPosition(Hand.transform.position, Camera.main, Game.Hud.Camera);
            var endPosition = Game.Hud.UndoButton.transform.position;
            AnimateHand(startPosition, endPosition);
            yield return new WaitForSeconds(1.5f);
            // The tap effect plays at the button and the hand hides; Undo runs half a second
            // later, so it lines up with the simulated press.
            Tap.SetActive(true);
            Tap.GetComponent<AnimatedSprite>().Play();
            Tap.transform.position = endPosition;
            ClickAudio.Play();
            Hand.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            Level.History.Undo();

            yield return new WaitForSeconds(1.5f);
            Hand.SetActive(true);
            // The redo demonstration starts from tile (0, 0) instead of the hand's last position.
            startPosition = TransformPosition(Level.TileManager.GetTile(new TilePosition(0, 0)).gameObject.transform.position, Camera.main, Game.Hud.Camera);
            endPosition = Game.Hud.RedoButton.transform.position;
            AnimateHand(startPosition, endPosition);
            yield return new WaitForSeconds(1.5f);
            Tap.SetActive(true);
            Tap.GetComponent<AnimatedSprite>().Play();
            Tap.transform.position = endPosition;
            ClickAudio.Play(); 
            Hand.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            Level.History.Redo();
            Hand.SetActive(false);

            yield return new WaitForSeconds(2.0f);
            NextStep();
        }

        private IEnumerator Step5()
        {
            Hand.SetActive(true);
            HandRenderer.color = Color.white;
            var startPosition = TransformPosition(Level.TileManager.GetTile(new TilePosition(0, 0)).gameObject.transform.position, Camera.main, Game.Hud.Camera);
            var endPosition = Game.Hud.HintsButton.transform.position;
            AnimateHand(startPosition, endPosition);
            yield return new WaitForSeconds(1.5f);
            Tap.SetActive(true);
            Tap.GetComponent<AnimatedSprite>().Play();
            Tap.transform.position = endPosition;
            ClickAudio.Play();
            Hand.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            Level.Solver.UseHint(false);
            // Set only after 2 seconds of this step have passed; pressing the button before then
            // leaves it false for Step6.
            _hasUsedHint = true;
            yield return new WaitForSeconds(2.0f);

            NextStep();
        }

        private IEnumerator Step6()
        {
            // Covers a Step5 that was cut short before its hint, so a hint has been used before
            // the final move.
            if (!_hasUsedHint)
            {
                ClickAudio.Play();
                Level.Solver.UseHint(false);
                _hasUsedHint = true;
            }
            // The info panel goes away for the final move.
            Info.gameObject.SetActive(false);
            Hand.SetActive(true);
            var position = new TilePosition(-2, 2);
            var tile = Level.TileManager.GetTile(position);
            var startVector = tile.gameObject.transform.position;

            var nextPosition = position.Translate(Direction.Down).Translate(Direction.Down);
            var endVector = Level.TileManager.GetTile(nextPosition).gameObject.transform.position;
            AnimateHand(startVector, endVector);
            yield return new WaitForSeconds(0.4f);
            // Unlike the earlier moves, this one is not preceded by a History Prepare and Save.
            Level.EdgeController.AddEdge(tile, Direction.Down);
            yield return new WaitForSeconds(1.1f);
            // Step6 never calls NextStep, so the chain stops here with the hand hidden.
            Hand.SetActive(false);
        }

        private void AnimateHand(Vector3 startVector, Vector3 endVector)
        {
            // Snaps the hand to the start first, so a repeated or restarted move begins from the
            // same point. The tween then runs for 1.5 seconds with sine easing.
            Hand.transform.position = startVector;
            AnimatePosition.Start(Hand, startVector, endVector, Interpolate.EaseType.EaseInOutSine, 1.5f);
        }

        private Vector3 TransformPosition(Vector3 position, Camera sourceCamera, Camera destCamera)
        {
            // Keeps the point's offset from the camera, taking each camera's position and rotation
            // into account. For example, a point 3 units in front of the main camera comes back 3
            // units in front of the HUD camera.
            var uiPosition = sourceCamera.transform.InverseTransformPoint(position);
            return destCamera.transform.TransformPoint(uiPosition);
        }
    }
}
