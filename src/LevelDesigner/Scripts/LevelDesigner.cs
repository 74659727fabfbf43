/*
 * Runs an in-editor level designer: it turns key presses and the hovered tile or colour source
 * into edits of the live Level, and moves levels to and from disk as LevelData. Update is the
 * single dispatcher. F11 and F12 open the file browser and record whether its chosen path is for
 * loading or saving, and later frames poll that path. Loading goes through LevelLoader, then sets
 * up colour-source toggles and hidden placeholders. Saving writes the level file and then runs a
 * coroutine that screenshots the initial and final edge states. Every edit to edges or
 * specializations ends by invalidating the level's EdgeManager and PathManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Scripts;
using Scripts.Data;
using Scripts.Data.Level;
using Scripts.Level;
using Scripts.Level.Tile;
using TileSpecializations = Scripts.Level.TileSpecializations;
using UnityEngine;
using UnityEngine.UI;

namespace LevelDesigner.Scripts
{
    public class LevelDesigner : MonoBehaviour
    {
        /// <summary>
        /// Its GetPath result is polled every frame in Update, and it opens at LevelsDirectory.
        /// </summary>
        public UI_FileBrowser FileBrowser;
        public LevelLoader LevelLoader;
        /// <summary>
        /// The live level being edited; every edit and save reads or writes it directly.
        /// </summary>
        public Level Level;
        public string LevelsDirectory;

        public Text ButtonText;
        public GameObject ColorSourceToggles;
        public GameObject FileBrowserContainer;
        public GameObject MenuPanel;
        public Toggle CanMergeToggle;
        public Toggle CanSplitToggle;
        public InputField NameInput;
        public InputField ChapterInput;
        public InputField LevelInputField;
        public InputField MaxScoreInput;
        public InputField MaxTimeField;

        /// <summary>
        /// Reusable capture buffer, sized once in Awake and overwritten by each cropped screenshot.
        /// </summary>
        private Texture2D _texture;

        /// <summary>
        /// _open and _save mark which action the next non-null path from the file browser is for;
        /// at most one is set, and both are cleared once the path is used.
        /// </summary>
        private bool _open;
        private bool _save;
        /// <summary>
        /// Maps a key to a colour for SetColor; Update checks every entry each frame.
        /// </summary>
        private readonly IDictionary<KeyCode, Color32> _colorKeyMap;

        /// <summary>
        /// Builds the colour key table: digits 1 to 6 and the keys Q, W, E, R, T, Y each pick one
        /// ColorHelper colour.
        /// </summary>
        public LevelDesigner()
        {
            _colorKeyMap = new Dictionary<KeyCode, Color32>
            {
                { KeyCode.Alpha1, ColorHelper.Blue },
                { KeyCode.Alpha2, ColorHelper.Red },
                { KeyCode.Alpha3, ColorHelper.Yellow },
                { KeyCode.Alpha4, ColorHelper.Violet },
                { KeyCode.Alpha5, ColorHelper.Orange },
                { KeyCode.Alpha6, ColorHelper.Green },
                { KeyCode.Q, ColorHelper.BlueViolet },
                { KeyCode.W, ColorHelper.RedViolet },
                { KeyCode.E, ColorHelper.RedOrange },
                { KeyCode.R, ColorHelper.YellowOrange },
                { KeyCode.T, ColorHelper.YellowGreen },
                { KeyCode.Y, ColorHelper.BlueGreen }
            };
        }

        public void SetCanMerge(bool value)
        {
            Level.AllowedActions.CanMerge = value;
        }

        public void SetCanSplit(bool value)
        {
            Level.AllowedActions.CanSplit = value;
        }

        public void SetNameValue(string value)
        {
            Level.Name = value;
        }

        /// <summary>
        /// Reads the level number, replaces only Chapter and assigns it back to the property. Empty
        /// or null text becomes 0, while text that is not an integer makes int.Parse throw.
        /// </summary>
        public void SetChapterValue(string value)
        {
            var level = Level.LevelNumber;
            level.Chapter = int.Parse(!string.IsNullOrEmpty(value) ? value : "0");
            Level.LevelNumber = level;
        }

        /// <summary>
        /// Same read, modify and assign pattern as SetChapterValue, but for the Level part of the
        /// number.
        /// </summary>
        public void SetLevelValue(string value)
        {
            var level = Level.LevelNumber;
            level.Level = int.Parse(!string.IsNullOrEmpty(value) ? value : "0");
            Level.LevelNumber = level;
        }

        /// <summary>
        /// An empty field stores 0; text that is not an integer makes int.Parse throw.
        /// </summary>
        public void SetMaxTimeValue(string value)
        {
            Level.MaxTime = int.Parse(!string.IsNullOrEmpty(value) ? value : "0");
        }

        public void SetMaxScoreValue(string value)
        {
            Level.MaxScore = int.Parse(!string.IsNullOrEmpty(value) ? value : "0");
        }

        /// <summary>
        /// Sizes the capture texture to full screen height with a 9:16 width. For a 1080-pixel-high
        /// screen the width is 1080*9/16 = 607 after integer division.
        /// </summary>
        protected void Awake()
        {
            var height = Screen.height;
            var width = height * 9 / 16;

            _texture = new Texture2D(width, height);
        }

        /// <summary>
        /// Handles one frame of designer input. The order inside this method matters: F11 and F12
        /// set the pending mode before the file browser's path is polled, and loading takes
        /// precedence over saving when both see the same result.
        /// </summary>
        protected void Update()
        {
            // F11 and F12 open the same browser in the same directory; only the button caption and
            // the mode flags differ.
            if (Input.GetKeyDown(KeyCode.F11))
            {
                FileBrowserContainer.SetActive(true);
                FileBrowser.Open(LevelsDirectory);
                ButtonText.text = "Open";

                _open = true;
                _save = false;
            }

            if (Input.GetKeyDown(KeyCode.F12))
            {
                FileBrowserContainer.SetActive(true);
                FileBrowser.Open(LevelsDirectory);
                ButtonText.text = "Save";

                _open = false;
                _save = true;
            }

            if (Input.GetKeyDown(KeyCode.Escape) && FileBrowserContainer.activeSelf)
            {
                FileBrowser.Cancel();
            }

            // Polled every frame, so a path chosen in the browser is acted on in the frame it
            // appears, as long as a mode flag is still set.
            var result = FileBrowser.GetPath();
            if (result != null && _open)
            {
                LoadLevel(result);

                _open = false;
                _save = false;
            }

            if (result != null && _save)
            {
                SaveLevel(result);
                _open = false;
                _save = false;
            }

            // Hides the container once the browser window itself has closed, whether by choosing a
            // file or by Escape.
            if (!FileBrowser.FileBrowserWindow.activeSelf)
            {
                FileBrowserContainer.SetActive(false);
            }

            if (Input.GetKeyDown(KeyCode.Insert))
            {
                CreateEmptyLevel();
            }

            if (Input.GetKeyDown(KeyCode.A))
            {
                SetPlaceholder();
            }

            if (Input.GetKeyDown(KeyCode.S))
            {
                SetToggle();
            }

            if (Input.GetKeyDown(KeyCode.D))
            {
                SetColorTarget();
            }

            if (Input.GetKeyDown(KeyCode.F))
            {
                SetInvert();
            }

            // The tile-editing keys below act on whatever lies under the mouse. A key that matches
            // no hovered target does nothing.
            foreach (var colorKey in _colorKeyMap)
            {
                if (Input.GetKeyDown(colorKey.Key))
                {
                    SetColor(colorKey.Value);
                }
            }

            // The backquote key clears the hovered colour-source toggle back to its NoColor value
            // and refreshes its display.
            if (Input.GetKeyDown(KeyCode.BackQuote))
            {
                var colorSource = GetColorSourceToggleUnderMouse();
                if (colorSource != null)
                {
                    colorSource.Color = colorSource.NoColor;
                    colorSource.UpdateColor();
                    Level.EdgeManager.Invalidate();
                    Level.PathManager.Invalidate();
                }
            }

            if (Input.GetKeyDown(KeyCode.Home))
            {
                LoadInitialState();
            }

            if (Input.GetKeyDown(KeyCode.End))
            {
                LoadFinalState();
            }

            if (Input.GetKeyDown(KeyCode.Return))
            {
                SaveFinalState();
            }

            // Z, X, C and V store hint values 0 to 3 on a hovered Toggle tile.
            if (Input.GetKeyDown(KeyCode.Z))
            {
                SetHint(0);
            }

            if (Input.GetKeyDown(KeyCode.X))
            {
                SetHint(1);
            }

            if (Input.GetKeyDown(KeyCode.C))
            {
                SetHint(2);
            }

            if (Input.GetKeyDown(KeyCode.V))
            {
                SetHint(3);
            }

            // F5 starts the batch resave of every level file found for the known chapters.
            if (Input.GetKeyDown(KeyCode.F5))
            {
                StartCoroutine(LoadAndSaveAllLevels());
            }
        }

        /// <summary>
        /// Sets the hint on the hovered tile only if its specialization is a Toggle; any other tile
        /// is left unchanged. Hints do not touch edges, so no invalidation follows.
        /// </summary>
        private void SetHint(int hint)
        {
            var tile = GetTileUnderMouse();

            if (tile == null || tile.Specialization == null || !(tile.Specialization is TileSpecializations.Toggle)) return;

            var toggle = (TileSpecializations.Toggle) tile.Specialization;
            toggle.Hint = hint;
        }

        /// <summary>
        /// Records the current edge states as each edge's FinalState, which SaveLevel writes as the
        /// level's final edges.
        /// </summary>
        private void SaveFinalState()
        {
            foreach (var tile in Level.TileManager)
            {
                foreach(var edge in tile.Edges)
                {
                    edge.FinalState = edge.State;
                }
            }
        }

        /// <summary>
        /// Shows the recorded final state by assigning FinalState back to State on every edge of
        /// every tile.
        /// </summary>
        private void LoadFinalState()
        {
            foreach (var tile in Level.TileManager)
            {
                foreach(var edge in tile.Edges)
                {
                    edge.State = edge.FinalState;
                }
            }
            Level.EdgeManager.Invalidate();
            Level.PathManager.Invalidate();
        }

        /// <summary>
        /// Calls Reset on every edge's current State. The final states are left untouched.
        /// </summary>
        private void LoadInitialState()
        {
            foreach (var tile in Level.TileManager)
            {
                foreach(var edge in tile.Edges)
                {
                    edge.State.Reset();
                }
            }
            Level.EdgeManager.Invalidate();
            Level.PathManager.Invalidate();
        }

        /// <summary>
        /// Replaces the hovered tile's specialization with a pooled Toggle. Tiles with no
        /// specialization are skipped, so only cells that already hold one, such as a placeholder,
        /// can be converted; a tile that is already a Toggle is also left alone.
        /// </summary>
        private void SetToggle()
        {
            var tile = GetTileUnderMouse();

            if (tile == null || tile.Specialization == null || tile.Specialization is TileSpecializations.Toggle) return;

            // The old specialization goes back to its pool before the new one is obtained for this
            // tile.
            tile.Specialization.GetComponent<PooledObject>().Free();
            
            var toggleObject = Level.ObjectPools.Toggles.Obtain(tile.gameObject);
            var toggle = toggleObject.GetComponent<TileSpecializations.Toggle>();
            
            tile.Specialization = toggle;
            
            Level.EdgeManager.Invalidate();
            Level.PathManager.Invalidate();
        }

        /// <summary>
        /// Same swap as SetToggle but back to a placeholder, whose sprite is disabled so the cell
        /// looks empty while still counting as a specialized tile.
        /// </summary>
        private void SetPlaceholder()
        {
            var tile = GetTileUnderMouse();

            if (tile == null || tile.Specialization == null || tile.Specialization is TileSpecializations.PlaceHolder) return;

            tile.Specialization.GetComponent<PooledObject>().Free();
            
            var placeholderObject = Level.ObjectPools.PlaceHolders.Obtain(tile.gameObject);
            var placeholder = placeholderObject.GetComponent<TileSpecializations.PlaceHolder>();
            
            placeholder.GetComponent<SpriteRenderer>().enabled = false;
            tile.Specialization = placeholder;
            
            Level.EdgeManager.Invalidate();
            Level.PathManager.Invalidate();
        }

        /// <summary>
        /// Swaps in a pooled ColorTarget and then colours it blue through SetColor, which looks up
        /// what is under the mouse again.
        /// </summary>
        private void SetColorTarget()
        {
            var tile = GetTileUnderMouse();

            if (tile == null || tile.Specialization == null || tile.Specialization is TileSpecializations.ColorTarget) return;

            tile.Specialization.GetComponent<PooledObject>().Free();
            
            var colorTargetObject = Level.ObjectPools.ColorTargets.Obtain(tile.gameObject);
            var colorTarget = colorTargetObject.GetComponent<TileSpecializations.ColorTarget>();
            
            tile.Specialization = colorTarget;

            SetColor(ColorHelper.Blue);
            
            Level.EdgeManager.Invalidate();
            Level.PathManager.Invalidate();
        }

        /// <summary>
        /// Same pooled swap as SetToggle, producing an Invert tile.
        /// </summary>
        private void SetInvert()
        {
            var tile = GetTileUnderMouse();

            if (tile == null || tile.Specialization == null || tile.Specialization is TileSpecializations.Invert) return;

            tile.Specialization.GetComponent<PooledObject>().Free();
            
            var invertObject = Level.ObjectPools.Inverts.Obtain(tile.gameObject);
            var invert = invertObject.GetComponent<TileSpecializations.Invert>();
            
            tile.Specialization = invert;
            
            Level.EdgeManager.Invalidate();
            Level.PathManager.Invalidate();
        }

        /// <summary>
        /// Applies the colour to a hovered colour-source toggle first, and returns at once when one
        /// is found. Otherwise it applies the colour to a hovered ColorTarget tile, and does
        /// nothing for any other tile.
        /// </summary>
        private void SetColor(Color32 color)
        {
            var colorSource = GetColorSourceToggleUnderMouse();
            if (colorSource != null)
            {
                colorSource.Color = color;
                colorSource.UpdateColor();
                Level.EdgeManager.Invalidate();
                Level.PathManager.Invalidate();
                return;
            }
            var tile = GetTileUnderMouse();

            if (tile == null || !(tile.Specialization is TileSpecializations.ColorTarget)) return;

            var colorTarget = (TileSpecializations.ColorTarget)tile.Specialization;
            colorTarget.Color = color;
        
            Level.EdgeManager.Invalidate();
            Level.PathManager.Invalidate();
        }

        /// <summary>
        /// Casts a ray from z = -20 along +z through the mouse's world x and y and collects every
        /// 2D collider hit. Among hits that carry a Tile, it picks the one whose centre is closest
        /// to its hit point by squared distance. For example, hits at squared distances 0.3 and 0.1
        /// give the second tile. Returns null when no Tile is hit.
        /// </summary>
        private Tile GetTileUnderMouse()
        {
            var mousePos = Input.mousePosition;
            var worldPos = Camera.main.ScreenToWorldPoint(mousePos);
            var hits = Physics2D.GetRayIntersectionAll(new Ray(new Vector3(worldPos.x, worldPos.y, -20), Vector3.forward));
            Tile result = null;

            // Starting bound for the search: hits whose squared distance is 1000 or more are never
            // chosen.
            var closestTileDistance = 1000f;

            foreach (var hit in hits)
            {
                var tile = hit.collider.GetComponent<Tile>();
                if (tile != null)
                {
                    var mag = (hit.point - (Vector2) tile.transform.position).sqrMagnitude;
                    if (mag < closestTileDistance)
                    {
                        result = tile;
                        closestTileDistance = mag;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Uses the same ray as GetTileUnderMouse but returns the first ColorSourceToggle in the
        /// hit array, or null if none is hit.
        /// </summary>
        private ColorSourceToggle GetColorSourceToggleUnderMouse()
        {
            var mousePos = Input.mousePosition;
            var worldPos = Camera.main.ScreenToWorldPoint(mousePos);
            var hits = Physics2D.GetRayIntersectionAll(new Ray(new Vector3(worldPos.x, worldPos.y, -20), Vector3.forward));

            foreach (var hit in hits)
            {
                var toggle = hit.collider.GetComponent<ColorSourceToggle>();
                if (toggle != null)
                {
                    return toggle;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds a blank 19-row by 13-column level numbered 0:0 with splitting, merging and
        /// redirecting all allowed, and loads it like a file.
        /// </summary>
        private void CreateEmptyLevel()
        {
            var levelNumber = new LevelNumber
            {
                Chapter = 0,
                Level = 0
            };

            var level = new LevelData
            {
                Name = "Level 0:0",
                LevelNumber = levelNumber,
                Rows = 19,
                Columns = 13,
                CanSplit = true,
                CanMerge = true,
                CanRedirect = true
            };

            // Loaded with the level's own columns and without placeholders, which LevelLoaded adds
            // itself, so the designer can edit every cell.
            LevelLoader.Load(level, () => LevelLoaded(), loadPlaceholders: false, adjustColumnsToScreen: false);
        }

        /// <summary>
        /// Reads the file into LevelData, copies its settings into the menu controls, then hands
        /// the data to LevelLoader.
        /// </summary>
        private void LoadLevel(string path, Action callback = null)
        {
            var level = LevelData.Load(path);
            // The level number is needed as a LevelNumber to read Chapter and Level for the input
            // fields.
            var number = (LevelNumber)level.LevelNumber;

            CanMergeToggle.isOn = level.CanMerge;
            CanSplitToggle.isOn = level.CanSplit;
            NameInput.text = level.Name;
            ChapterInput.text = number.Chapter.ToString();
            LevelInputField.text = number.Level.ToString();
            MaxTimeField.text = level.MaxTime.ToString();
            MaxScoreInput.text = level.MaxScore.ToString();

            // The callback runs only after LevelLoader finishes and the colour sources and
            // placeholders are set up. The level keeps its own columns, and LevelLoaded adds the
            // placeholders.
            LevelLoader.Load(level, () => LevelLoaded(callback), loadPlaceholders: false, adjustColumnsToScreen: false);
        }

        /// <summary>
        /// Runs after LevelLoader finishes. Colour sources and placeholders must be set up before
        /// the callback, because the batch resave saves from inside that callback.
        /// </summary>
        private void LevelLoaded(Action callback = null)
        {
            InitColorSources();
            InitPlaceholders();

            if (callback != null)
            {
                callback();
            }
        }

        /// <summary>
        /// Each colour-source toggle under the ColorSourceToggles object reads its state from its
        /// tile.
        /// </summary>
        private void InitColorSources()
        {
            var colorSources = ColorSourceToggles.GetComponentsInChildren<ColorSourceToggle>();
            foreach (var source in colorSources)
            {
                source.InitFromTile();
            }
        }

        /// <summary>
        /// Gives hidden placeholders to cells that exist in the level and have no specialization
        /// yet. The positions are the cells of a 7-column by 9-row LevelSize plus eight listed
        /// extra positions. Cells that already hold a specialization and positions missing from the
        /// level are skipped.
        /// </summary>
        private void InitPlaceholders()
        {
            var size = new LevelSize {Columns = 7, Rows = 9};
            var positions = size.ToList();

            positions.AddRange(new List<TilePosition>
            {
                new TilePosition(-3, -6),
                new TilePosition(-1, -5),
                new TilePosition(1, -4),
                new TilePosition(3, -3),
                new TilePosition(-3, 3),
                new TilePosition(-1, 4),
                new TilePosition(1, 5),
                new TilePosition(3, 6)
            });

            foreach (var position in positions)
            {
                if (!Level.TileManager.HasTile(position)) continue;

                var tile = Level.TileManager.GetTile(position);
                if (tile.Specialization != null) continue;

                var placeholderObject = Level.ObjectPools.PlaceHolders.Obtain(tile.gameObject);
                var placeholder = placeholderObject.GetComponent<TileSpecializations.PlaceHolder>();

                placeholder.GetComponent<SpriteRenderer>().enabled = false;
                tile.Specialization = placeholder;
            }

            Level.EdgeManager.Invalidate();
            Level.PathManager.Invalidate();
        }

        /// <summary>
        /// Turns the live level into LevelData and writes it to the path. A screenshot coroutine
        /// runs afterwards, and the callback fires only when that coroutine ends, not when the file
        /// is written.
        /// </summary>
        private void SaveLevel(string path, Action callback = null)
        {
            var level = this.Level;
            var actions = level.AllowedActions;

            var data = new LevelData
            {
                Name = level.Name,
                MaxTime = level.MaxTime,
                MaxScore = level.MaxScore,
                LevelNumber = level.LevelNumber,
                Columns = level.Size.Columns,
                Rows = level.Size.Rows,
                CanRedirect = actions.CanRedirect,
                CanSplit = actions.CanSplit,
                CanMerge = actions.CanMerge
            };

            // Tiles are gathered from the level's child objects here, not from TileManager as the
            // other methods do.
            var tiles = level.GetComponentsInChildren<Tile>();
            foreach (var tile in tiles)
            {
                var edges = tile.Edges;
                // For each edge from GetDowns, the current state goes to Edges and the final state
                // to EdgesFinal when each is active. One edge can appear in both lists, and
                // inactive edges are not written.
                foreach (var edge in edges.GetDowns())
                {
                    if (edge.State.IsActive)
                    {
                        var edgeData = new EdgeData
                        {
                            Position = tile.Position,
                            Color = edge.State.Color.ToHex(),
                            Direction = edge.Direction
                        };
                        data.Edges.Add(edgeData);
                    }

                    if (edge.FinalState.IsActive)
                    {
                        var edgeData = new EdgeData
                        {
                            Position = tile.Position,
                            Color = edge.FinalState.Color.ToHex(),
                            Direction = edge.Direction
                        };
                        data.EdgesFinal.Add(edgeData);
                    }
                }

                // Only the first specialization found under the tile is saved. The type checks run
                // in order Toggle, ColorSource, ColorTarget, Invert, BlackHole, and a
                // specialization matching none of them adds nothing to the data.
                var specialization = tile.GetComponentInChildren<TileSpecializations.TileSpecialization>();
                if (specialization != null)
                {
                    var toggle = specialization as TileSpecializations.Toggle;
                    var colorSource = specialization as TileSpecializations.ColorSource;
                    var colorTarget = specialization as TileSpecializations.ColorTarget;
                    var invert = specialization as TileSpecializations.Invert;
                    var blackHole = specialization as TileSpecializations.BlackHole;

                    if (toggle != null)
                    {
                        var toggleData = new ToggleData {Position = tile.Position, Hint = toggle.Hint};
                        data.Toggles.Add(toggleData);
                    } 
                    else if (colorSource != null)
                    {
                        var sourceData = new ColorSourceData
                        {
                            Position = tile.Position, Color = colorSource.Color.ToHex(),
                            Direction = colorSource.Direction
                        };
                        data.ColorSources.Add(sourceData);
                    }
                    else if (colorTarget != null)
                    {
                        var targetData = new ColorTargetData
                        {
                            Position = tile.Position, Color = colorTarget.Color.ToHex(),
                            IsRequired = colorTarget.IsRequired
                        };
                        data.ColorTargets.Add(targetData);
                    }
                    else if (invert != null)
                    {
                        var invertData = new InvertData
                        {
                            Position = tile.Position
                        };
                        data.Inverts.Add(invertData);
                    }
                    else if (blackHole != null)
                    {
                        var blackHoleData = new BlackHoleData
                        {
                            Position = tile.Position
                        };
                        data.BlackHoles.Add(blackHoleData);
                    }
                }
            }

            data.Save(path);

            // The level number is passed in so both screenshot file names match the saved level.
            StartCoroutine(CaptureScreenshot(Level.LevelNumber, callback));
        }

        /// <summary>
        /// Loads and resaves each existing Levels/ChapterN/LevelM.json file, for chapters 1 to
        /// ChapterCount and levels 1 to 9. For chapter 2, level 3 the path is
        /// Assets/Resources/Levels/Chapter2/Level3.json.
        /// </summary>
        private IEnumerator LoadAndSaveAllLevels()
        {
            var gameData = GameData.Load("Assets/Resources/GameData.json");

            for (var chapter = 1; chapter <= gameData.ChapterCount; chapter++)
            {
                for (var level = 1; level <= 9; level++)
                {
                    var path = "Assets/Resources/Levels/Chapter" + chapter + "/Level" + level + ".json";
                    if (File.Exists(path))
                    {
                        var finished = false;
                        // Load, save and screenshots are chained through callbacks, and the loop
                        // below waits frame by frame for the final callback. Levels are therefore
                        // processed one at a time and never overlap in the shared Level.
                        LoadLevel(path, () =>
                        {
                            SaveLevel(path, () =>
                            {
                                finished = true;
                            });
                        });

                        while (!finished)
                        {
                            yield return new WaitForEndOfFrame();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hides the designer overlays, then captures the initial state and the final state to two
        /// PNG files. Afterwards it puts the edges back in the initial state, shows the overlays
        /// again, and only then calls the callback. Each state change is followed by a yield so the
        /// change is rendered before pixels are read.
        /// </summary>
        private IEnumerator CaptureScreenshot(LevelNumber number, Action callback = null)
        {
            PrepareToScreenshot();

            // Waiting for the end of the frame lets the hidden overlays disappear from the
            // rendered image before the first capture.
            yield return new WaitForEndOfFrame();
            
            LoadInitialState();

            yield return new WaitForEndOfFrame();

            if (!Directory.Exists("LevelScreenshots/"))
            {
                    Directory.CreateDirectory("LevelScreenshots/");
            }

            // The chapter is padded to three digits and the level is not padded. Chapter 2, level
            // 3 gives LevelScreenshots/CH002-L3.png, and the final image is CH002-L3-Final.png.
            var path = "LevelScreenshots/CH" + number.Chapter.ToString().PadLeft(3, '0') + "-L" + number.Level + ".png";
            TakeCroppedScreenshot(path);

            yield return new WaitForEndOfFrame();

            LoadFinalState();

            // Waits half a second after switching to the final state before the second capture.
            yield return new WaitForSeconds(.5f);

            var pathF = "LevelScreenshots/CH" + number.Chapter.ToString().PadLeft(3, '0') + "-L" + number.Level + "-Final.png";
            TakeCroppedScreenshot(pathF);
            
            yield return new WaitForEndOfFrame();

            // Leaves the designer showing the initial state after a save, whatever state was on
            // screen before.
            LoadInitialState();

            yield return new WaitForEndOfFrame();

            RestoreAfterScreenshot();

            yield return new WaitForEndOfFrame();

            if (callback != null)
            {
                callback();
            }
        }

        /// <summary>
        /// Copies a horizontally centred strip of the screen, as wide and high as the capture
        /// texture, into the texture and writes it as PNG. For example, with a 1920x1080 screen the
        /// texture is 607 pixels wide, so xOffset = (1920 - 607) / 2 = 656.
        /// </summary>
        private void TakeCroppedScreenshot(string path)
        {
            var xOffset = (Screen.width - _texture.width) / 2;

            _texture.ReadPixels(new Rect(xOffset, 0, _texture.width, _texture.height),
                0, 0);
            _texture.Apply();

            var bytes = _texture.EncodeToPNG();
            File.WriteAllBytes(path, bytes);
        }

        /// <summary>
        /// Hides the colour-source toggles, the menu, every Toggle's hint overlay and every
        /// placeholder object so none of them appear in the screenshots.
        /// </summary>
        private void PrepareToScreenshot()
        {
            ColorSourceToggles.SetActive(false);
            MenuPanel.SetActive(false);
            
            foreach (var tile in Level.TileManager)
            {
                var toggle = tile.Specialization as TileSpecializations.Toggle;
                if (toggle != null)
                {
                    var hintOverlay = toggle.GetComponent<TileSpecializations.DesignerToggle>().HintOverlayRenderer;
                    hintOverlay.enabled = false;
                }

                var placeholder = tile.Specialization as TileSpecializations.PlaceHolder;
                if (placeholder != null)
                {
                    placeholder.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Shows everything PrepareToScreenshot hid; the two methods must stay in step.
        /// </summary>
        private void RestoreAfterScreenshot()
        {
            ColorSourceToggles.SetActive(true);
            MenuPanel.SetActive(true);
            
            foreach (var tile in Level.TileManager)
            {
                var toggle = tile.Specialization as TileSpecializations.Toggle;
                if (toggle != null)
                {
                    var hintOverlay = toggle.GetComponent<TileSpecializations.DesignerToggle>().HintOverlayRenderer;
                    hintOverlay.enabled = true;
                }

                var placeholder = tile.Specialization as TileSpecializations.PlaceHolder;
                if (placeholder != null)
                {
                    placeholder.gameObject.SetActive(true);
                }
            }
        }
    }
}
