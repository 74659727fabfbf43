/*
 * Builds the game scene in code under a "Game" root that stays inactive until every object and
 * field is set, so component messages run once the tree is complete. The managers go on the root,
 * then the main camera, a HUD with its own camera, and one main button, logo and lines object that
 * several menu screens share. Menu screens all stand at place 0, while level screens, the level
 * buy screen and one InfoScreen per info code take increasing places along x. Every object is made
 * through Child, which parents and positions an object before adding its components. At the end,
 * every renderer still without a sprite, apart from those listed in setByCode, gets a blank one
 * named after its object.
 */
using System;
using System.Linq;
using Scripts;
using Scripts.Data;
using Scripts.Level;
using Scripts.LevelNavigation;
using Scripts.Managers;
using Scripts.Menu;
using Scripts.Screens;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Button = Scripts.Button;

namespace Player
{
    /// <summary>
    /// The game scene as Unity would load it: built under an inactive "Game" root that is activated at the end.
    /// Menu screens stand at the world origin (they show and hide themselves; MenuUnlockLevel's question sits in
    /// its background overlay, which its Enter and Exit show and hide), the level screens at x = 100, 200, ...,
    /// the HUD at (0, 1000) under its own camera.
    /// </summary>
    public static class GameScene
    {
        /// <summary>
        /// The HUD sits 1000 above the screens, which stand at y = 0, so its elements never overlap
        /// theirs; its own camera is a child at the same x and y.
        /// </summary>
        public static readonly Vector3 HudPlace = new Vector3(0, 1000, 0);
        /// <summary>
        /// Level-side screens stand at x = place * 100, so place 1 is at 100 and place 3 at 300.
        /// </summary>
        public const float ScreenSpacing = 100;

        public static GameObject Build()
        {
            var game = new GameObject("Game");
            game.SetActive(false);
            // The managers and LevelLoader sit on the root object itself, not on children.
            Add(game, typeof(Game), typeof(GameDataManager), typeof(PlayerDataManager), typeof(SettingsManager), typeof(NavigationManager),
                typeof(CameraManager), typeof(InfoScreenManager), typeof(Scripts.Analytics), typeof(LevelLoader), typeof(NeverSleep));
            var root = game.transform;
            Child(Child(root, "SoundSources", 0, 0).transform, "Back", 0, 0, typeof(AudioSource));
            // The main camera (depth 0) clears to a solid colour; the HUD camera (depth 1) clears
            // only depth, so it draws on top.
            MakeCamera(root, "MainCamera", 0, CameraClearFlags.SolidColor).tag = "MainCamera";
            // Digit0 to Digit9, one array shared by the HUD, timer, chapter info and both score
            // counters.
            var digits = Art.Sprites("Digit", 10);
            BuildHud(root, digits);

            // Created once at the root and handed to each menu screen that uses them.
            var mainButton = MakeButton(root, "MainButton", 0, 0, true, typeof(MainButton)).GetComponent<MainButton>();
            var logo = Child(root, "Logo", 0, 0, typeof(Logo), typeof(SpriteRenderer)).GetComponent<Logo>();
            var lines = Child(root, "Lines", 0, 0, typeof(Lines), typeof(SpriteRenderer)).GetComponent<Lines>();

            var menuMain = MakeScreen<MenuMain>(root, 0);
            menuMain.MainButton = mainButton;
            menuMain.Logo = logo;
            menuMain.Lines = lines;
            menuMain.Icon = Art.Sprite("IconPlay");
            MakeButton(menuMain.transform, "SettingsButton", 0, -3, false);
            // MenuMain is given to the NavigationManager as its NextScreen.
            game.GetComponent<NavigationManager>().NextScreen = menuMain;

            var chapter = MakeScreen<MenuChapter>(root, 0);
            chapter.MainButton = mainButton;
            chapter.Logo = logo;
            chapter.Lines = lines;
            var info = Child(chapter.transform, "ChapterInfo", 0, 2.5f, typeof(ChapterInfo)).GetComponent<ChapterInfo>();
            info.DigitSprites = digits;
            info.ProgressSprites = Art.Sprites("Progress", 10);
            foreach (var name in new[] { "Digit10", "Digit1" }) { Child(info.transform, name, 0, 0, typeof(SpriteRenderer)); }
            Child(info.transform, "Progress", 0, -0.6f, typeof(SpriteRenderer));
            for (var i = 0; i < 9; i++)
            {
                // Nine buttons in a 3 by 3 grid: x = (i % 3 - 1) * 1.5 gives -1.5, 0 and 1.5;
                // integer i / 3 gives rows at y 0.8, -0.8 and -2.4, so i = 5 stands at (1.5,
                // -0.8).
                var button = MakeButton(chapter.transform, "Level" + (i + 1), (i % 3 - 1) * 1.5f, 0.8f - i / 3 * 1.6f, true, typeof(LevelButton));
                Child(button.transform, "Stars", 0, -0.6f, typeof(SpriteRenderer));
                var level = button.GetComponent<LevelButton>();
                // Number1 to Number9, a fresh array for each button.
                level.NumberSprites = Enumerable.Range(1, 9).Select(x => Art.Sprite("Number" + x)).ToArray();
                level.StarsSprites = Art.Sprites("Stars", 4);
                level.FinishedColor = new Color32(120, 200, 80, 255);
                level.UnfinishedColor = new Color32(255, 255, 255, 255);
                level.UnlockableColor = new Color32(240, 200, 60, 255);
                level.LockedColor = new Color32(128, 128, 128, 255);
            }

            var settings = MakeScreen<MenuSettings>(root, 0);
            settings.MainButton = mainButton;
            settings.SoundOnIcon = Art.Sprite("IconSoundOn");
            settings.SoundOffIcon = Art.Sprite("IconSoundOff");
            MakeButton(settings.transform, "SoundButton", 0, 1, true);
            MakeButton(settings.transform, "ResetButton", 0, -1, false);

            var reset = MakeScreen<MenuResetProgress>(root, 0);
            reset.MainButton = mainButton;
            reset.Icon = Art.Sprite("IconReset");
            MakeConfirm(reset.transform, "ResetQuestion");
            MakeLoading(reset.transform, -1);

            // MenuUnlockLevel stays active (it does not hide itself): its question is inside its overlay.
            var unlock = MakeScreen<MenuUnlockLevel>(root, 0, true);
            unlock.MainButton = mainButton;
            unlock.Icon = Art.Sprite("IconUnlock");
            // The overlay is a child of the screen and holds the confirm question.
            unlock.BackgroundOverlay = MakeOverlay(unlock.transform);
            MakeConfirm(unlock.BackgroundOverlay.transform, "UnlockQuestion");

            MakeBuy<MenuBuy>(root, 0);
            var empty = MakeScreen<MenuEmpty>(root, 0);
            empty.MainButton = mainButton;
            empty.Logo = logo;
            empty.Lines = lines;

            // Place counter for the level side: LevelMain takes 1 (x = 100) and is the only one of
            // them built active.
            var place = 0;
            var levelMain = MakeScreen<LevelMain>(root, ++place, true);
            // The game-side level tree goes under LevelMain, and the game's LevelLoader points at
            // it.
            var levelObject = LevelPrefab.Build(levelMain.transform, true);
            game.GetComponent<LevelLoader>().Level = levelObject.GetComponent<Scripts.Level.Level>();

            MakeLoading(MakeScreen<LevelLoading>(root, ++place).transform, 0);
            var pause = MakeScreen<LevelPause>(root, ++place).transform;
            MakeButton(pause, "ResumeButton", 0, 0.5f, false);
            MakeButton(pause, "MenuButton", 0, -1, false);
            var help = MakeScreen<LevelHelp>(root, ++place).transform;
            MakeButton(help, "HintButton", 0, 0.5f, false);
            MakeButton(help, "ContinueButton", 0, -1, false);
            var cleared = MakeScreen<LevelCleared>(root, ++place);
            cleared.StarsSprites = Art.Sprites("Stars", 4);
            Child(cleared.transform, "Stars", 0, 2, typeof(SpriteRenderer));
            MakeScore(cleared.transform, 0, 0.5f, digits);
            MakeButton(cleared.transform, "MenuButton", -1.2f, -2, false);
            MakeButton(cleared.transform, "NextButton", 1.2f, -2, false);
            MakeBuy<LevelBuy>(root, ++place);

            // Info screens follow the level screens: one for each InfoCode in the GameData
            // resource, then HINT_BONUS, each at the next place and named "Info_" plus its code.
            var codes = GameData.LoadFromResources("GameData").Infos.Select(x => x.InfoCode).Concat(new[] { "HINT_BONUS" });
            foreach (var code in codes)
            {
                var screen = MakeScreen<InfoScreen>(root, ++place);
                screen.name = "Info_" + code;
                screen.Code = code;
                screen.Message = Art.Sprite("Info_" + code);
                Child(screen.transform, "Message", 0, 1, typeof(SpriteRenderer));
                MakeButton(screen.transform, "CloseButton", 0, -2, false);
            }

            // Blank sprites named after their objects, except those the code sets (icons, digits, stars, messages).
            var setByCode = new[] { "Icon", "Stars", "Message", "Digit10", "Digit1", "Progress", "Tag" };
            // Inactive renderers are included, since most screens are built inactive; sprites
            // already set, such as the HUD digits, are left alone.
            foreach (var renderer in game.GetComponentsInChildren<SpriteRenderer>(true).Where(x => x.sprite == null && !setByCode.Contains(x.name)))
            {
                renderer.sprite = Art.Sprite(renderer.name);
            }
            // Activating the root runs the messages of the active objects; inactive screens run
            // theirs when first shown.
            game.SetActive(true);
            return game;
        }

        private static void BuildHud(Transform root, Sprite[] digits)
        {
            var hud = Child(root, "Hud", HudPlace.x, HudPlace.y, typeof(Hud)).transform;
            hud.GetComponent<Hud>().DigitSprites = digits;
            MakeCamera(hud, "Camera", 1, CameraClearFlags.Depth);
            MakeButton(hud, "BackButton", -2.1f, 4.3f, false);
            var number = Child(hud, "LevelNumber", -0.9f, 4.3f).transform;
            // Chapter and level digits start as digit zero, so the blank-sprite pass skips them.
            Child(number, "Chapter", -0.15f, 0, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = digits[0];
            Child(number, "Level", 0.15f, 0, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = digits[0];
            var timer = Child(hud, "Timer", 0.5f, 4.3f, typeof(Timer)).transform;
            timer.GetComponent<Timer>().DigitSprites = digits;
            var names = new[] { "MinutesA", "MinutesB", "SecondsA", "SecondsB" };
            for (var i = 0; i < 4; i++)
            {
                // Four timer digits at x -0.45, -0.15, 0.15 and 0.45.
                Child(timer, names[i], -0.45f + i * 0.3f, 0, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = digits[0];
            }
            MakeScore(hud, 1.9f, 4.3f, digits);
            MakeButton(hud, "UndoButton", -1.8f, -4.3f, false);
            MakeButton(hud, "HintsButton", 0, -4.3f, false);
            MakeButton(hud, "RedoButton", 1.8f, -4.3f, false);
        }

        /// <summary>A screen named after its type, at the origin (place 0) or at x = place * ScreenSpacing.</summary>
        private static T MakeScreen<T>(Transform root, int place, bool active = false) where T : GameScreen
        {
            // The screen is named after its type, so each type can be built only once per root
            // without clashing names.
            var screen = Child(root, typeof(T).Name, place * ScreenSpacing, 0, typeof(T));
            screen.SetActive(active);
            return screen.GetComponent<T>();
        }

        private static void MakeBuy<T>(Transform root, int place) where T : BuyScreen
        {
            var screen = MakeScreen<T>(root, place);
            // Pairs each hint pack count with its index; tags go down from y = 0.5 in steps of 1.3
            // (0.5, -0.8, -2.1) and are named "Hints" plus the count.
            foreach (var (count, i) in screen.HintPacks.Select((x, i) => (x, i)))
            {
                var tag = Child(screen.transform, "Hints" + count, 0, 0.5f - i * 1.3f, typeof(PriceTag), typeof(AudioSource), typeof(BoxCollider2D));
                tag.GetComponent<BoxCollider2D>().size = new Vector2(2, 1);
                tag.GetComponent<PriceTag>().PriceTagSprite = Art.Sprite("PriceTag" + count);
                // "Tag" is in setByCode, so this renderer keeps no sprite until PriceTag's code
                // sets one; "Overlay" gets a blank.
                Child(tag.transform, "Tag", 0, 0, typeof(SpriteRenderer));
                Child(tag.transform, "Overlay", 0, 0, typeof(SpriteRenderer));
            }
            MakeButton(screen.transform, "CancelButton", 0, -3.2f, false);
        }

        private static void MakeConfirm(Transform parent, string question)
        {
            // The question sits 0.5 below its parent, with confirm and cancel 1.2 to either side
            // and 1.5 lower still.
            var message = Child(parent, question, 0, -0.5f, typeof(ConfirmMessage), typeof(SpriteRenderer)).transform;
            MakeButton(message, "ConfirmButton", -1.2f, -1.5f, false);
            MakeButton(message, "CancelButton", 1.2f, -1.5f, false);
        }

        private static void MakeLoading(Transform parent, float y)
        {
            var loading = Child(parent, "LoadingIndicator", 0, y, typeof(LoadingIndicator)).transform;
            // Five squares at x -1, -0.5, 0, 0.5 and 1.
            for (var i = 1; i <= 5; i++) { Child(loading, "Square" + i, (i - 3) * 0.5f, 0, typeof(SpriteRenderer)); }
        }

        private static void MakeScore(Transform parent, float x, float y, Sprite[] digits)
        {
            var score = Child(parent, "ScoreCounter", x, y, typeof(ScoreCounter)).transform;
            score.GetComponent<ScoreCounter>().DigitSprites = digits;
            // Digit0 stands rightmost at x = 0.5 and Digit4 leftmost at -0.5.
            for (var i = 0; i < 5; i++) { Child(score, "Digit" + i, (2 - i) * 0.25f, 0, typeof(SpriteRenderer)); }
        }

        /// <summary>A background overlay: it renders once, hides itself, and its screen shows and hides it.</summary>
        private static Overlay MakeOverlay(Transform parent)
        {
            var overlay = Child(parent, "Overlay", 0, 0, typeof(Overlay)).transform;
            var render = Child(overlay, "RenderCamera", 0, 0, typeof(Camera), typeof(BlurOptimized)).GetComponent<Camera>();
            // Disabled, so Look never reports it as a screen camera.
            render.enabled = false;
            // Asking for RectTransform makes Child build the object with one instead of a plain
            // Transform.
            var canvas = Child(overlay, "Canvas", 0, 0, typeof(RectTransform), typeof(Canvas));
            Child(canvas.transform, "RawImage", 0, 0, typeof(RectTransform), typeof(RawImage));
            return overlay.GetComponent<Overlay>();
        }

        private static GameObject MakeCamera(Transform parent, string name, float depth, CameraClearFlags clear)
        {
            var camera = Child(parent, name, 0, 0, typeof(Camera));
            // Sprites stand at z = 0, so a camera at z = -20 has them in front of it.
            camera.transform.localPosition = new Vector3(0, 0, -20);
            var c = camera.GetComponent<Camera>();
            c.orthographicSize = 5;
            c.depth = depth;
            c.clearFlags = clear;
            return camera;
        }

        /// <summary>A tappable sprite: the given behaviours, then Button, SpriteRenderer and a 1x1 BoxCollider2D.</summary>
        private static GameObject MakeButton(Transform parent, string name, float x, float y, bool icon, params Type[] components)
        {
            // The given behaviours are added first, then Button, SpriteRenderer and BoxCollider2D;
            // the collider keeps its default size.
            var button = Child(parent, name, x, y, components.Concat(new[] { typeof(Button), typeof(SpriteRenderer), typeof(BoxCollider2D) }).ToArray());
            // "Icon" is in setByCode, so the icon renderer gets no blank sprite and waits for a
            // screen to set one.
            if (icon) { Child(button.transform, "Icon", 0, 0, typeof(SpriteRenderer)); }
            return button;
        }

        /// <summary>A child at its parent's origin; see the overload below.</summary>
        internal static GameObject Child(Transform parent, string name, params Type[] components)
        {
            return Child(parent, name, 0, 0, components);
        }

        /// <summary>
        /// A child at (x, y) of its parent (a RectTransform one when asked for); components are added once it is
        /// placed, so a tree built inactive runs no message before it is activated.
        /// </summary>
        internal static GameObject Child(Transform parent, string name, float x, float y, params Type[] components)
        {
            // A RectTransform has to be given when the object is created so it replaces the
            // Transform, and it is then kept out of the AddComponent list.
            var child = components.Contains(typeof(RectTransform)) ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            child.transform.parent = parent;
            // The position is local, so x and y are relative to the parent's own place.
            child.transform.localPosition = new Vector3(x, y, 0);
            Add(child, components.Where(t => t != typeof(RectTransform)).ToArray());
            return child;
        }

        internal static void Add(GameObject gameObject, params Type[] components)
        {
            // Components are added in the order given.
            foreach (var component in components) { gameObject.AddComponent(component); }
        }
    }
}
