/*
 * Turns typed command lines into pointer, key and UI input for a scene that runs without a
 * renderer, and describes what would be on screen. Run splits a line into words, parses every word
 * after the first as an invariant-culture number, and picks a case by the first word and the shape
 * of its arguments. Input commands go through Input, then advance Engine one FrameTime per frame,
 * and most of them add SettleFrames more before returning. Look walks the active objects under
 * Engine.Roots and yields the sprites that each screen camera would draw. Print turns that list,
 * plus UI values, into text, and tap by name reuses Look to find its target.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Scripts.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// The frame loop of the player: each typed command becomes pointer or key input over a few frames,
    /// and `look` stands in for the renderer.
    /// </summary>
    public class Commands
    {
        /// <summary>
        /// One frame at 30 frames per second; every frame advances the engine by this fixed step,
        /// and wait converts seconds into a count of these frames.
        /// </summary>
        public const float FrameTime = 1 / 30f;
        /// <summary>
        /// Run adds these frames after tap, swipe, key, type, check and pick, so the effects of the
        /// input play out before the next command.
        /// </summary>
        public const int SettleFrames = 10;
        /// <summary>
        /// A swipe passes through this many positions after the press point, one frame each; the
        /// last one is the end point.
        /// </summary>
        public const int SwipeSteps = 8;
        /// <summary>
        /// Returned for any line that matches no case, including a known command with wrong or
        /// missing arguments.
        /// </summary>
        public const string Help = "commands: tap X Y | tap NAME | swipe X1 Y1 X2 Y2 | key NAME | wait SECONDS | look | quit"
            + " | designer: move X Y | type FIELD TEXT | check TOGGLE on|off | pick FILE";

        /// <summary>One thing the cameras see: the object, its place in screen pixels and its renderer.</summary>
        public class Seen
        {
            public GameObject Object;
            public Vector3 Screen;
            public SpriteRenderer Renderer;
        }

        /// <summary>
        /// A count of zero or less runs no frame.
        /// </summary>
        public void Frames(int count)
        {
            for (var i = 0; i < count; i++) { Engine.Frame(FrameTime); }
        }

        /// <summary>Runs one command line and returns what it prints (empty for most).</summary>
        public string Run(string line)
        {
            // Null separators split on any whitespace, and dropping empty entries ignores repeated
            // spaces; a blank line returns at once.
            var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) { return ""; }
            // n holds one entry per argument, with NaN for a word that is not a number, so
            // Numbers(count) checks both the count and that all are numeric; "swipe 10 20 x 40"
            // gives [10, 20, NaN, 40] and fails Numbers(4).
            var n = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : float.NaN).ToArray();
            bool Numbers(int count) => n.Length == count && n.All(x => !float.IsNaN(x));
            switch (words[0])
            {
                // Case order matters: "tap 100 200" is a position, while "tap Play" or even "tap
                // 5" falls to the name case below.
                case "tap" when Numbers(2):
                    Tap(new Vector3(n[0], n[1]));
                    break;
                case "tap" when words.Length == 2:
                    // A visible object matches if it or its parent has the name, ignoring case;
                    // the first in Look's camera-then-hierarchy order wins.
                    var seen = Look().FirstOrDefault(x => Named(x.Object.transform, words[1]) || Named(x.Object.transform.parent, words[1]));
                    if (seen == null) { return "nothing named " + words[1] + " is visible"; }
                    Tap(seen.Screen);
                    break;
                case "swipe" when Numbers(4):
                    Swipe(new Vector3(n[0], n[1]), new Vector3(n[2], n[3]));
                    break;
                // The key name is parsed case-insensitively against KeyCode; a name that does not
                // parse falls to the help text.
                case "key" when words.Length == 2 && Enum.TryParse<KeyCode>(words[1], true, out var key):
                    Input.PressKey(key);
                    Frames(1);
                    break;
                case "move" when Numbers(2):
                    // move only places the pointer with the button up, runs a single frame and
                    // skips the settle frames.
                    Input.SetPointer(new Vector3(n[0], n[1]), false);
                    Frames(1);
                    return "";
                case "type" when words.Length >= 2 && Find<InputField>(words[1]) is InputField field:
                    // Every word after the field name is joined with single spaces, so runs of
                    // spaces collapse; with no words the field is emptied.
                    field.text = string.Join(" ", words.Skip(2));
                    // An exception from an end-edit listener is returned as text, and the settle
                    // frames are then skipped.
                    try { field.onEndEdit.Invoke(field.text); }
                    catch (Exception e) { return "error: " + e.Message; }
                    break;
                case "check" when words.Length == 3 && Find<Toggle>(words[1]) is Toggle toggle && (words[2] == "on" || words[2] == "off"):
                    toggle.isOn = words[2] == "on";
                    break;
                // A null name makes Find return the file browser whose window is active; with none
                // open the line gets the help text.
                case "pick" when words.Length >= 2 && Find<UI_FileBrowser>(null) is UI_FileBrowser browser:
                    browser.Pick(string.Join(" ", words.Skip(1)));
                    break;
                case "wait" when Numbers(1) && n[0] >= 0:
                    // Seconds become frames rounded up, and the 0.001 keeps an exact multiple from
                    // gaining a frame through float error: 1 second gives 30 frames, 0 gives none.
                    Frames((int)Math.Ceiling(n[0] / FrameTime - 0.001f));
                    return "";
                case "look" when words.Length == 1:
                    return Print();
                case "quit" when words.Length == 1:
                    Application.Quit();
                    return "";
                default:
                    return "cannot run '" + line.Trim() + "'; " + Help;
            }
            Frames(SettleFrames);
            return "";
        }

        /// <summary>The first active T of that name, or (name null) the file browser whose window is open.</summary>
        private static T Find<T>(string name) where T : Component => Engine.Roots.SelectMany(x => x.GetComponentsInChildren<T>())
            .FirstOrDefault(x => name == null ? (x as UI_FileBrowser)?.FileBrowserWindow.activeSelf == true : Named(x.transform, name));

        /// <summary>
        /// A null transform, such as the parent of a root, never matches.
        /// </summary>
        private static bool Named(Transform t, string name) => t != null && string.Equals(t.name, name, StringComparison.OrdinalIgnoreCase);

        public void Tap(Vector3 position)
        {
            // A tap takes two frames: press and release at the same point.
            Pointer(position, true);
            Pointer(position, false);
        }

        public void Swipe(Vector3 from, Vector3 to)
        {
            Pointer(from, true);
            // With 8 steps the pointer is held over 9 frames (press plus 8 moves) and released on
            // the 10th, all at the end point from step 8 on.
            for (var i = 1; i <= SwipeSteps; i++) { Pointer(Vector3.Lerp(from, to, (float)i / SwipeSteps), true); }
            Pointer(to, false);
        }

        private void Pointer(Vector3 position, bool down)
        {
            Input.SetPointer(position, down);
            Frames(1);
        }

        /// <summary>The current screen's name (or "-"), then one line per visible object.</summary>
        public string Print()
        {
            // The navigation manager is searched including inactive objects; without one, or
            // without a current screen, the header reads "-".
            var navigation = Engine.Roots.Select(x => x.GetComponentInChildren<NavigationManager>(true)).FirstOrDefault(x => x != null);
            var screen = navigation != null && navigation.CurrentScreen != null ? navigation.CurrentScreen.name : "-";
            var text = new StringBuilder("screen " + screen + "\n");
            foreach (var seen in Look())
            {
                Color32 c = seen.Renderer.color;
                var particles = seen.Object.GetComponent<ParticleSystem>();
                // Each line is name, screen x and y to whole pixels, sprite name, colour as RRGGBB
                // hex with alpha added only below 255 (half-transparent red gives FF000080), and "
                // particles" while emission is on.
                text.AppendFormat("{0} {1:0} {2:0} {3} {4:X2}{5:X2}{6:X2}{7}{8}\n", seen.Object.name, seen.Screen.x, seen.Screen.y,
                    seen.Renderer.sprite.name, c.r, c.g, c.b, c.a < 255 ? c.a.ToString("X2") : "",
                    particles != null && particles.emission.enabled ? " particles" : "");
            }
            // Only active components are listed, and the file browser only while its window is
            // open.
            foreach (var ui in Engine.Roots.SelectMany(x => x.GetComponentsInChildren<MonoBehaviour>()))
            {
                var value = ui is Text t ? t.text : ui is InputField f ? f.text : ui is Toggle g ? (g.isOn ? "on" : "off")
                    : ui is UI_FileBrowser b && b.FileBrowserWindow.activeSelf ? "files " + string.Join(" ", b.Files) : null;
                if (value != null) { text.AppendFormat("{0}: {1}\n", ui.name, value); }
            }
            return text.ToString().TrimEnd('\n');
        }

        /// <summary>
        /// What the renderer would draw: sprites of active objects, enabled, not fully transparent and inside the
        /// view of an enabled camera that draws to the screen, camera by camera in depth order, each in hierarchy order.
        /// </summary>
        public IEnumerable<Seen> Look()
        {
            // Inactive roots and every inactive subtree are skipped; the list is built once so all
            // cameras test the same objects.
            var objects = Engine.Roots.Where(x => x.activeSelf).SelectMany(x => Active(x.transform)).ToList();
            // Only enabled cameras drawing to the screen count, lowest depth first.
            var cameras = objects.Select(x => x.GetComponent<Camera>()).Where(x => x != null && x.enabled && x.targetTexture == null).OrderBy(x => x.depth).ToList();
            foreach (var camera in cameras)
            {
                foreach (var o in objects)
                {
                    var r = o.GetComponent<SpriteRenderer>();
                    // Alpha is tested after rounding to bytes, so a colour that rounds to alpha 0
                    // counts as invisible.
                    if (r == null || !r.enabled || r.sprite == null || ((Color32)r.color).a == 0) { continue; }
                    var p = camera.WorldToScreenPoint(o.transform.position);
                    // A point behind the camera (negative z) is dropped; an object inside two
                    // cameras' views is yielded once per camera.
                    if (p.z >= 0 && camera.pixelRect.Contains(p))
                    {
                        yield return new Seen { Object = o, Screen = p, Renderer = r };
                    }
                }
            }
        }

        /// <summary>
        /// Depth first, each parent before its children, in child index order.
        /// </summary>
        private static IEnumerable<GameObject> Active(Transform t)
        {
            yield return t.gameObject;
            for (var i = 0; i < t.childCount; i++)
            {
                var child = t.GetChild(i);
                if (!child.gameObject.activeSelf) { continue; }
                foreach (var o in Active(child)) { yield return o; }
            }
        }
    }
}
