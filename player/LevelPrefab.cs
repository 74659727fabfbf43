using System;
using System.Linq;
using Scripts;
using Scripts.Effects;
using Scripts.Level;
using Scripts.Level.Tile;
using Scripts.Level.TileSpecializations;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using static Player.GameScene;

namespace Player
{
    /// <summary>
    /// The level object tree that the game scene and the designer scene both put in place: the level's
    /// components, the children the code finds by name, and the pools with their prefabs.
    /// </summary>
    public static class LevelPrefab
    {
        /// <summary>
        /// Builds "Level" under parent. forGame adds LevelController, LevelSolver, LevelHistory, the
        /// swipe guide and the tutorial, which need a Game above them. The level is built inactive and activated at the end,
        /// so its messages run once the whole tree exists (or when an inactive parent is activated).
        /// </summary>
        public static GameObject Build(Transform parent, bool forGame)
        {
            var level = new GameObject("Level");
            level.SetActive(false);
            level.transform.parent = parent;
            level.transform.localPosition = Vector3.zero;
            Add(level, typeof(Level), typeof(TileManager), typeof(EdgeManager), typeof(PathManager),
                typeof(AllowedActions), typeof(SwipeController), typeof(EdgeController));
            if (forGame)
            {
                Add(level, typeof(LevelController), typeof(LevelSolver), typeof(LevelHistory));
            }
            level.GetComponent<PathManager>().PathSprites = Art.Sprites("Path", 27);
            level.GetComponent<SwipeController>().Threshold = 0.3f;
            level.GetComponent<SwipeController>().FinishOnThreshold = false;
            var root = level.transform;

            Child(root, "TileContainer");
            var sounds = Child(root, "SoundSources").transform;
            Child(sounds, "Win", typeof(AudioSource));
            Child(sounds, "UseHint", typeof(AudioSource));

            // Prefabs live under an inactive holder, so no search for active children finds them.
            var prefabs = Child(root, "Prefabs").transform;
            prefabs.gameObject.SetActive(false);
            var pools = Child(root, "Pools", typeof(LevelObjectPools)).transform;

            var tile = Child(prefabs, "Tile", typeof(Tile), typeof(Edges), typeof(SpriteRenderer), typeof(CircleCollider2D));
            tile.GetComponent<CircleCollider2D>().radius = Tile.Radius;
            for (var i = 1; i <= 6; i++)
            {
                Child(tile.transform, "PathPart" + i, typeof(PathPart), typeof(SpriteRenderer)).SetActive(false);
            }
            Pool(pools, "Tiles", tile);

            var toggle = Child(prefabs, "Toggle", typeof(Toggle), typeof(SpriteRenderer), typeof(AllowedActions));
            var actions = toggle.GetComponent<AllowedActions>();
            actions.CanRedirect = actions.CanSplit = actions.CanMerge = true;
            // Only the designer shows a toggle's hint.
            if (!forGame)
            {
                toggle.AddComponent<DesignerToggle>();
                Child(toggle.transform, "HintOverlay", typeof(SpriteRenderer));
            }
            Pool(pools, "Toggles", toggle);

            Pool(pools, "ColorSources", Child(prefabs, "ColorSource", typeof(ColorSource), typeof(SpriteRenderer)));
            var target = Child(prefabs, "ColorTarget", typeof(ColorTarget), typeof(SpriteRenderer), typeof(ParticleSystem));
            target.GetComponent<ColorTarget>().RequiredSprite = Art.Sprite("TargetRequired");
            target.GetComponent<ColorTarget>().OptionalSprite = Art.Sprite("TargetOptional");
            Pool(pools, "ColorTargets", target);
            Pool(pools, "PlaceHolders", Child(prefabs, "PlaceHolder", typeof(PlaceHolder), typeof(SpriteRenderer)));
            Pool(pools, "Inverts", Child(prefabs, "Invert", typeof(Invert), typeof(SpriteRenderer)));
            Pool(pools, "BlackHoles", Child(prefabs, "BlackHole", typeof(BlackHole), typeof(SpriteRenderer)));
            Pool(pools, "PathParts", Child(prefabs, "PathPart", typeof(PathPart), typeof(SpriteRenderer)));

            if (forGame)
            {
                var guide = Child(root, "SwipeGuide", typeof(SwipeGuide)).transform;
                Child(guide, "Hand", typeof(SpriteRenderer)).SetActive(false);
                BuildTutorial(root);
            }

            // Blank sprites named after their objects; path parts get theirs from PathManager.
            foreach (var renderer in level.GetComponentsInChildren<SpriteRenderer>(true).Where(x => x.sprite == null && x.GetComponent<PathPart>() == null))
            {
                renderer.sprite = Art.Sprite(renderer.gameObject.name);
            }
            level.SetActive(true);
            return level;
        }

        private static void BuildTutorial(Transform root)
        {
            var tutorial = Child(root, "Tutorial", typeof(LevelTutorial), typeof(AudioSource)).transform;
            tutorial.GetComponent<LevelTutorial>().LabelSprites = Art.Sprites("TutorialLabel", 6);
            var hand = Child(tutorial, "Hand");
            Child(hand.transform, "HandSprite", typeof(SpriteRenderer));
            hand.SetActive(false);
            var tap = Child(tutorial, "Tap", typeof(SpriteRenderer), typeof(AnimatedSprite));
            tap.GetComponent<AnimatedSprite>().Sprites = Art.Sprites("Tap", 4);
            tap.SetActive(false);

            // The overlay sits away from every screen, so its own camera shows only the blurred
            // picture, the next button and the message; its render camera looks at the level.
            var overlay = Child(tutorial, "Overlay", typeof(Overlay)).transform;
            overlay.localPosition = new Vector3(500, 500, 0);
            var camera = Child(overlay, "Camera", typeof(Camera)).GetComponent<Camera>();
            camera.orthographicSize = 5;
            camera.depth = 10;
            camera.transform.localPosition = new Vector3(0, 0, -20);
            var renderCamera = Child(overlay, "RenderCamera", typeof(Camera), typeof(BlurOptimized)).GetComponent<Camera>();
            renderCamera.orthographicSize = 5;
            renderCamera.enabled = false;
            renderCamera.transform.localPosition = new Vector3(-500, -500, -20);
            var canvas = Child(overlay, "Canvas", typeof(RectTransform), typeof(Canvas));
            Child(canvas.transform, "RawImage", typeof(RectTransform), typeof(UnityEngine.UI.RawImage));
            var next = Child(overlay, "NextButton", typeof(Scripts.Button), typeof(SpriteRenderer), typeof(BoxCollider2D));
            next.transform.localPosition = new Vector3(0, -3.5f, 0);
            next.GetComponent<BoxCollider2D>().size = new Vector2(2.5f, 1);
            var info = Child(overlay, "Info");
            info.transform.localPosition = new Vector3(0, 1.5f, 0);
            Child(info.transform, "Message", typeof(SpriteRenderer));
        }

        private static void Pool(Transform pools, string name, GameObject prefab)
        {
            Child(pools, name, typeof(ObjectPool)).GetComponent<ObjectPool>().Prefab = prefab;
        }
    }
}
