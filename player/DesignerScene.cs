using System;
using System.Linq;
using LevelDesigner.Scripts;
using Scripts.Level;
using Scripts.Level.Tile;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Player.GameScene;

namespace Player
{
    /// <summary>
    /// The level designer scene as Unity would load it, built under an inactive "Designer" root that is
    /// activated at the end: camera, the level (no Game) with its LevelEditor, LevelLoader and LevelDesigner, the colour source
    /// toggles above the grid, the file browser and the menu panel whose fields call LevelDesigner's Set... methods.
    /// </summary>
    public static class DesignerScene
    {
        public static GameObject Build()
        {
            var root = new GameObject("Designer");
            root.SetActive(false);
            var camera = Child(root.transform, "MainCamera", typeof(Camera));
            camera.tag = "MainCamera";
            camera.transform.localPosition = new Vector3(0, 0, -20);
            camera.GetComponent<Camera>().orthographicSize = 5;
            var level = LevelPrefab.Build(root.transform, false).GetComponent<Level>();
            level.gameObject.AddComponent<LevelEditor>();
            var loader = root.AddComponent<LevelLoader>();
            loader.Level = level;
            var designer = root.AddComponent<LevelDesigner.Scripts.LevelDesigner>();
            designer.LevelLoader = loader;
            designer.Level = level;
            designer.LevelsDirectory = "Assets/Resources/Levels";

            // A toggle on the tile just above each column of the area InitPlaceholders covers (7 columns by 9 rows,
            // and a tile more above each odd column): its colour source goes on a tile that holds no placeholder.
            designer.ColorSourceToggles = Child(root.transform, "ColorSourceToggles");
            foreach (var column in new LevelSize { Columns = 7, Rows = 9 }.GroupBy(p => p.Column).OrderBy(g => g.Key))
            {
                var tile = column.OrderBy(p => p.Row).First();
                tile.Row -= tile.Column % 2 != 0 ? 2 : 1;
                var y = (tile.Column / 2 - tile.Row + tile.Column % 2 * 0.5f) * Tile.Height;
                var toggle = Child(designer.ColorSourceToggles.transform, "ColorSourceToggle", typeof(ColorSourceToggle), typeof(SpriteRenderer), typeof(CircleCollider2D));
                toggle.transform.localPosition = new Vector3(tile.Column * Tile.ColumnOffset, y, 0);
                toggle.GetComponent<CircleCollider2D>().radius = Tile.Radius;
                var source = toggle.GetComponent<ColorSourceToggle>();
                source.TileManager = level.TileManager;
                source.TilePosition = tile;
                source.Color = source.NoColor = new Color32(255, 255, 255, 0);
                var renderer = toggle.GetComponent<SpriteRenderer>();
                renderer.sprite = Art.Sprite("ColorSourceToggle");
                renderer.color = source.Color;
            }

            designer.FileBrowserContainer = Child(root.transform, "FileBrowserContainer");
            designer.FileBrowser = Child(designer.FileBrowserContainer.transform, "FileBrowser", typeof(UI_FileBrowser)).GetComponent<UI_FileBrowser>();
            designer.FileBrowser.FileBrowserWindow = Child(designer.FileBrowser.transform, "FileBrowserWindow");
            designer.FileBrowser.FileBrowserWindow.SetActive(false);
            designer.ButtonText = Child(designer.FileBrowser.FileBrowserWindow.transform, "ButtonText", typeof(Text)).GetComponent<Text>();

            designer.MenuPanel = Child(root.transform, "MenuPanel");
            var panel = designer.MenuPanel.transform;
            designer.CanMergeToggle = MakeToggle(panel, "CanMergeToggle", designer.SetCanMerge);
            designer.CanSplitToggle = MakeToggle(panel, "CanSplitToggle", designer.SetCanSplit);
            designer.NameInput = Field(panel, "NameInput", designer.SetNameValue);
            designer.ChapterInput = Field(panel, "ChapterInput", designer.SetChapterValue);
            designer.LevelInputField = Field(panel, "LevelInputField", designer.SetLevelValue);
            designer.MaxScoreInput = Field(panel, "MaxScoreInput", designer.SetMaxScoreValue);
            designer.MaxTimeField = Field(panel, "MaxTimeField", designer.SetMaxTimeValue);
            root.SetActive(true);
            return root;
        }

        /// <summary>A toggle, on as a new level starts, that calls set when it changes.</summary>
        private static Toggle MakeToggle(Transform panel, string name, UnityAction<bool> set)
        {
            var toggle = Child(panel, name, typeof(Toggle)).GetComponent<Toggle>();
            toggle.isOn = true;
            toggle.onValueChanged.AddListener(set);
            return toggle;
        }

        private static InputField Field(Transform panel, string name, UnityAction<string> set)
        {
            var field = Child(panel, name, typeof(InputField)).GetComponent<InputField>();
            field.onEndEdit.AddListener(set);
            return field;
        }
    }
}
