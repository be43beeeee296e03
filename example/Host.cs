// The host's part: launches the game on the engine stand-in, turns typed commands into a player's
// touches, runs frames and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using CrossPlatForm;
using CTRL;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// One Host drives one launch: Launch prepares the engine, input and static game state, Run
    /// handles each command line, and Screen turns the live objects into text.
    /// </summary>
    public class Host
    {
        public const string Help =
@"Commands, one a line:
  press NAME          tap the on-screen button NAME (a path end such as GameOver/RePlay picks one of several)
  slider NAME VALUE   drag the slider NAME to VALUE (0 to 1)
  move X Y            hold the joystick at X (turn, -1..1) and Y (forward, -1..1); move 0 0 lets go
  hold NAME           press and keep holding the button NAME (Eat, Drink)
  release NAME        let go of the held button NAME
  touch X Y [X2 Y2]   keep one finger (or two) on the screen at those pixels; untouch lifts them
  wait SECONDS        let the game run that long
  show                print the screen
  quit                quit the game (progress is saved)";

        // Starts the program as a fresh launch: the saved prefs are read from prefsPath.
        public static Host Launch(string prefsPath, int seed = 1)
        {
            // Clearing the engine and the input first keeps objects, held buttons and axes from an
            // earlier launch in the same process out of this one.
            Engine.Reset();
            CrossPlatformInputManager.Clear();
            // The game's static state starts as a new process would have it.
            if (initial == null)
            {
                initial = new Dictionary<FieldInfo, object>();
                foreach (FieldInfo f in typeof(UserPrefs).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) initial[f] = f.GetValue(null);
            }
            foreach (KeyValuePair<FieldInfo, object> kv in initial) kv.Key.SetValue(null, kv.Value);
            // The prefs path and the seed are set before the scene loads, so the game's start-up
            // code reads this file, and the same seed gives the same random numbers.
            PlayerPrefs.FilePath = prefsPath;
            UnityEngine.Random.InitState(seed);
            // Register adds the prefab factories ahead of any scene, so Resources.Load calls made
            // while building a scene find them; the frame after LoadScene runs the menu once
            // before the first command.
            Scenes.Register();
            Engine.LoadScene(0);
            Engine.Frame();
            return new Host();
        }

        static Dictionary<FieldInfo, object> initial;
        /// <summary>
        /// Counts the entries of Engine.errors that Screen has already printed; only entries past
        /// it are new.
        /// </summary>
        int errorsShown;

        public bool Quitted { get; private set; }

        public string Run(string line)
        {
            // A null separator splits on any whitespace, and empty entries are dropped, so doubled
            // spaces do not shift the arguments.
            string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) return "";
            try
            {
                switch (w[0].ToLowerInvariant())
                {
                    case "help": return Help;
                    case "show": return Screen();
                    // The commands that return here add no frame at the end: wait runs the clock
                    // itself, and press and slider run Engine.Frame in their helpers. move, hold,
                    // release, touch and untouch break out and get the single frame below.
                    case "wait": Engine.RunSeconds(Number(w[1])); return "";
                    case "quit": Engine.Quit(); Quitted = true; return "Bye.";
                    case "press": return Press(w[1]);
                    case "slider": return SetSlider(w[1], Number(w[2]));
                    case "move":
                        CrossPlatformInputManager.SetAxis("Horizontal", Number(w[1]));
                        CrossPlatformInputManager.SetAxis("Vertical", Number(w[2]));
                        break;
                    case "hold": CrossPlatformInputManager.PressButton(w[1]); break;
                    case "release": CrossPlatformInputManager.ReleaseButton(w[1]); break;
                    case "touch":
                        // Arguments are taken as X Y pairs, and an odd one left over is dropped:
                        // touch 10 20 30 gives (4 - 1) / 2 = 1 point at (10, 20), while touch
                        // alone passes an empty array.
                        Vector2[] points = new Vector2[(w.Length - 1) / 2];
                        for (int i = 0; i < points.Length; i++) points[i] = new Vector2(Number(w[1 + 2 * i]), Number(w[2 + 2 * i]));
                        Input.SetTouches(points);
                        break;
                    case "untouch": Input.SetTouches(); break;
                    default: return "Unknown command: " + w[0] + ". Type help.";
                }
            }
            catch (IndexOutOfRangeException)
            {
                return "Missing argument. Type help.";
            }
            catch (FormatException)
            {
                return "Not a number. Type help.";
            }
            Engine.Frame();
            return "";
        }

        static float Number(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        string Press(string name)
        {
            // The button must match exactly once among visible ones; a name shared by several,
            // such as RePlay under more than one panel, is refused with the full paths, so the
            // player can give a longer path end.
            List<Button> found = Matching<Button>(name);
            if (found.Count == 0) return "No button " + name + " on the screen.";
            if (found.Count > 1) return "Several buttons " + name + ": " + string.Join(", ", found.Select(b => Path(b.transform)));
            Button button = found[0];
            if (!Interactable(button)) return "Button " + name + " is locked.";
            try
            {
                button.onClick.Invoke();
            }
            catch (TargetInvocationException e)
            {
                Engine.errors.Add(e.InnerException);
                Debug.LogError(e.InnerException);
            }
            Engine.Frame();
            return "";
        }

        string SetSlider(string name, float value)
        {
            List<Slider> found = Matching<Slider>(name);
            // No match and several matches get the same message; the value is set directly, and
            // the frame that follows lets the game react.
            if (found.Count != 1) return "No single slider " + name + " on the screen.";
            found[0].value = value;
            Engine.Frame();
            return "";
        }

        static List<T> Matching<T>(string name) where T : Component
        {
            List<T> list = new List<T>();
            foreach (T c in UnityEngine.Object.FindObjectsOfType<T>())
            {
                // Removing (Clone) lets a spawned prefab be named as built, and the slash in
                // EndsWith keeps matches to whole path parts: GameOver/RePlay matches
                // Canvas/GameOverInfo/GameOver/RePlay, but Play does not match RePlay.
                string path = Path(c.transform).Replace("(Clone)", "");
                if ((path == name || path.EndsWith("/" + name)) && Visible(c.transform)) list.Add(c);
            }
            return list;
        }

        public static string Path(Transform t)
        {
            return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
        }

        // On screen: active, not shrunk to nothing, not faded out and not slid off the screen.
        public static bool Visible(Transform t)
        {
            if (!t.gameObject.activeInHierarchy) return false;
            for (Transform p = t; p != null; p = p.parent)
            {
                // Only the x scale is checked; a zero there, as SetPnl has when the menu is built,
                // hides the whole subtree.
                if (p.localScale.x == 0f) return false;
                CanvasGroup g = p.GetComponent<CanvasGroup>();
                if (g != null && g.alpha <= 0f) return false;
            }
            // The position is taken in the root's own space, so the root canvas's scale does not
            // matter; a panel built at x 1000, such as AdventureUI, counts as off screen whenever
            // the screen is at most 1000 pixels wide.
            Vector3 local = t.root.InverseTransformPoint(t.position);
            return Math.Abs(local.x) < UnityEngine.Screen.width && Math.Abs(local.y) < UnityEngine.Screen.height;
        }

        static bool Interactable(Button b)
        {
            if (!b.interactable) return false;
            for (Transform p = b.transform; p != null; p = p.parent)
            {
                CanvasGroup g = p.GetComponent<CanvasGroup>();
                if (g != null && !g.interactable) return false;
            }
            return true;
        }

        public string Screen()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("-- scene " + Application.loadedLevel + ", time " + Time.time.ToString("F1", CultureInfo.InvariantCulture) + " s, time scale " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
            foreach (GameObject go in Engine.LiveObjects().ToList())
            {
                // Only root objects with a RectTransform start a tree, which covers the canvases
                // and any UI object left at the root, while the player and the world are reported
                // by World.
                if (go.transform.parent == null && go.transform is RectTransform) Widgets(go.transform, 0, sb);
            }
            Controller player = UnityEngine.Object.FindObjectOfType<Controller>();
            if (player != null) World(player, sb);
            foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>())
            {
                if (source.played.Count > 0) sb.AppendLine("Sound on " + source.name + ": " + string.Join(", ", source.played) + (source.mute ? " (muted)" : ""));
                // The played list is cleared once printed, so each show reports only sounds since
                // the last one; a looping music source is reported every time while it plays.
                source.played.Clear();
                if (source.loop && source.isPlaying) sb.AppendLine("Music playing on " + source.name + ", volume " + source.volume.ToString("F2", CultureInfo.InvariantCulture) + (source.mute ? ", muted" : ""));
            }
            if (Agent.Instance().shown.Count > 0) sb.AppendLine("Ads: " + string.Join(", ", Agent.Instance().shown));
            Agent.Instance().shown.Clear();
            foreach (Exception e in Engine.errors.Skip(errorsShown)) sb.AppendLine("Error: " + e.Message);
            errorsShown = Engine.errors.Count;
            return sb.ToString().TrimEnd();
        }

        static void Widgets(Transform t, int depth, StringBuilder sb)
        {
            // An invisible object prunes its whole subtree, and each level down adds two spaces of
            // indent.
            if (!Visible(t)) return;
            string line = t.name;
            Text text = t.GetComponent<Text>();
            Slider slider = t.GetComponent<Slider>();
            Button button = t.GetComponent<Button>();
            Image image = t.GetComponent<Image>();
            if (text != null) line += ": \"" + text.text + "\"";
            if (slider != null) line += " = " + slider.value.ToString("F2", CultureInfo.InvariantCulture);
            // Buttons are bracketed and marked locked by the same test that Press uses, so a
            // button shown as locked is one that press will refuse.
            if (button != null) line = "[" + line + "]" + (Interactable(button) ? "" : " (locked)");
            if (image != null && image.alpha <= 0f) line += " (faded)";
            sb.AppendLine(new string(' ', 2 * depth) + line);
            foreach (Transform child in t) Widgets(child, depth + 1, sb);
        }

        static void World(Controller player, StringBuilder sb)
        {
            PlayerStatsSystem stats = player.PlayerStats;
            CultureInfo c = CultureInfo.InvariantCulture;
            sb.AppendLine("Player at " + player.transform.position + ", heading " + player.transform.eulerAngles.y.ToString("F0", c)
                + (player.IsDeath ? ", dead" : "") + (stats.isActivePlayer ? "" : ", inactive"));
            sb.AppendLine("  health " + player.GetHealth().ToString("F0", c) + "/" + UserPrefs.CalHealth().ToString("F0", c)
                + ", hunger " + stats.curHunger + "/" + stats.maxHunger + ", thirst " + stats.curThirst + "/" + stats.maxThirst
                + ", stamina " + stats.curStamina + "/" + stats.maxStamina);
            sb.AppendLine("  level " + UserPrefs.CurrentLevel + ", xp " + UserPrefs.CurrentLevelXP + "/" + UserPrefs.CurrentMaxXP
                + ", meat " + UserPrefs.total_meat_num + ", kills " + UserPrefs.kills_num + ", power attacks " + UserPrefs.PowerAttack);
            SmoothFollow follow = Camera.main != null ? Camera.main.GetComponent<SmoothFollow>() : null;
            if (follow != null)
            {
                sb.AppendLine("Camera: rotation " + follow.RotationY.ToString("F1", c) + ", distance " + follow.distance.ToString("F1", c)
                    + ", height " + follow.height.ToString("F1", c) + ", field of view " + Camera.main.fieldOfView.ToString("F0", c));
            }
            List<Transform> near = new List<Transform>();
            foreach (Charactor a in UnityEngine.Object.FindObjectsOfType<Charactor>()) near.Add(a.transform);
            foreach (string tag in new[] { "RedRushroom", "BlueRushroom", "GreenRushroom", "Water" }) near.AddRange(GameObject.FindGameObjectsWithTag(tag).Select(g => g.transform));
            // The eight nearest are chosen by full 3D distance, while the distance printed is
            // horizontal, from x and z only.
            foreach (Transform t in near.OrderBy(t => Vector3.Distance(t.position, player.transform.position)).Take(8))
            {
                Vector3 d = t.position - player.transform.position;
                Vector3 f = player.transform.forward;
                // The bearing is the signed angle in the x-z plane from the player's forward to
                // the target: facing +z with a target at +x gives atan2(1, 0) = 90, a target
                // straight ahead gives 0, and one behind gives about 180 or -180.
                double bearing = Math.Atan2(f.z * d.x - f.x * d.z, f.x * d.x + f.z * d.z) * 180 / Math.PI;
                string line = "  " + t.name + " (" + t.tag + ") " + new Vector2(d.x, d.z).magnitude.ToString("F1", c) + " m, bearing " + bearing.ToString("F0", c);
                Charactor a = t.GetComponent<Charactor>();
                // Dead wins over everything; a living animal shows its current state only when
                // active, and otherwise it reads asleep.
                if (a != null) line += ", " + (a.IsDeath ? "dead" : a.isActive ? a.curState.ToString() : "asleep") + ", health " + a.GetHealth().ToString("F0", c);
                sb.AppendLine(line);
            }
        }
    }
}
