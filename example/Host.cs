// Does the phone's and Unity's part for a player at a terminal: turns typed commands into taps,
// drags, swipes and keys, runs the frames, and prints what the screen shows.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Reads a typed command, acts on it through Input and Engine, then lets Engine run about one
/// second of game time; Show reports what the screen shows. Command splits the line into words and
/// picks a case by the verb and the number of words. Tap, drag, swipe, key and focus change
/// pointer, key or focus state, and drag and swipe also step frames themselves. Install saves the
/// package list to InstalledApps, and send calls a method by name on an object. Show lists every
/// active object that has a Camera, each with its texts, letter grid, level map, editor words and
/// buttons.
/// </summary>
public static class Host
{
    /// <summary>
    /// Printed for an unknown verb and for a known verb with the wrong number of words; in both
    /// cases no game time passes.
    /// </summary>
    public const string Usage = "Commands: tap NAME | drag X,Y X,Y | swipe DY | key Escape|Space | wait SECONDS | install PACKAGE | focus | send OBJECT METHOD [ARG] | show | quit";

    /// <summary>
    /// The apps installed on the stand-in phone, kept in the player's save folder as a phone keeps them.
    /// </summary>
    public static string InstalledApps
    {
        // Install rewrites this file with the whole of Engine.InstalledPackages, one package per
        // line.
        get { return Path.Combine(Application.persistentDataPath, "InstalledApps.txt"); }
    }

    /// <summary>
    /// Runs one command, then about a second of game time.
    /// </summary>
    public static void Command(string line)
    {
        // Empty entries are dropped, so extra spaces do no harm. No argument can hold a space, so
        // the ARG of send is one word.
        var words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        float seconds = 1f;
        // The case key joins the verb and the word count, so "tap Start" gives "tap/2". A bare
        // "tap" gives "tap/1", which falls to default.
        switch (words[0] + "/" + words.Length)
        {
            case "tap/2":
                var target = Engine.Find(words[1]);
                // GetComponentInChildren also searches the object's children. If Tap returns
                // false, the same message is printed as when no button is found.
                var button = target == null ? null : target.GetComponentInChildren<tk2dButton>();
                if (button == null || !button.Tap())
                {
                    Engine.Print("Nothing to tap: " + words[1]);
                }
                break;
            case "drag/3":
                // Cell throws ArgumentException for a name with no matching cell. Command does not
                // catch it, so the exception goes to whoever called Command.
                Drag(Cell(words[1]), Cell(words[2]));
                break;
            case "swipe/2":
                // The swipe starts at the centre of the screen. The pointer goes down at six
                // points, i = 0..5, each a fifth of dy further, with one frame at each point. For
                // dy = 100 the offsets are 0, 20, 40, 60, 80 and 100, and the pointer is released
                // at 100. Vector3.up means that a positive dy moves up the screen.
                var from = new Vector3(Screen.width / 2f, Screen.height / 2f);
                // The invariant culture parses "1.5" the same way under any system locale. Text
                // that is not a number throws FormatException.
                float dy = float.Parse(words[1], CultureInfo.InvariantCulture);
                for (int i = 0; i <= 5; i++)
                {
                    Input.SetPointer(from + Vector3.up * (dy * i / 5), true);
                    Engine.Frame();
                }
                Input.SetPointer(from + Vector3.up * dy, false);
                break;
            case "key/2":
                // Enum.Parse here is case-sensitive, and a name that KeyCode does not have throws
                // ArgumentException.
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                break;
            case "wait/2":
                // Only wait changes how long Engine.Run goes on; "wait 3" runs 3 seconds instead
                // of 1.
                seconds = float.Parse(words[1], CultureInfo.InvariantCulture);
                break;
            case "install/2":
                Engine.InstalledPackages.Add(words[1]);
                // The save folder is created first, because File.WriteAllLines throws when the
                // folder does not exist.
                Directory.CreateDirectory(Application.persistentDataPath);
                File.WriteAllLines(InstalledApps, Engine.InstalledPackages);
                Engine.Print("Installed " + words[1]);
                break;
            case "focus/1":
                // Focus is lost for exactly one frame and then given back, so code that watches
                // focus sees both changes.
                Engine.Focus(false);
                Engine.Frame();
                Engine.Focus(true);
                break;
            case "send/3":
            case "send/4":
                // Matches the exact name on any object in Engine.Objects, whether active or not.
                var receiver = Engine.Objects.FirstOrDefault(g => g.name == words[1]);
                if (receiver == null)
                {
                    Engine.Print("No object " + words[1]);
                    break;
                }
                // The optional fourth word is passed as a string argument; without it the argument
                // is null.
                receiver.SendMessage(words[2], words.Length > 3 ? words[3] : null);
                break;
            case "show/1":
                Engine.Print(Show());
                // Show and quit return early, so they do not call Engine.Run.
                return;
            case "quit/1":
                Application.Quit();
                return;
            default:
                Engine.Print(Usage);
                return;
        }
        Engine.Run(seconds);
    }

    private static GameObject Cell(string name)
    {
        // Only active objects that have a BoxCollider count as cells. This tells apart grids whose
        // cells share names like "2,3", because only the visible grid's cells pass the
        // activeInHierarchy test.
        var cell = Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy && g.GetComponent<BoxCollider>() != null);
        if (cell == null)
        {
            throw new ArgumentException("No grid cell " + name);
        }
        return cell;
    }

    /// <summary>
    /// Finger down on the first cell, along the straight line over each cell, up on the last.
    /// </summary>
    private static void Drag(GameObject first, GameObject last)
    {
        // Cell names must have the form "x,y" with whole numbers; any other name throws
        // FormatException.
        var start = first.name.Split(',').Select(int.Parse).ToArray();
        var end = last.name.Split(',').Select(int.Parse).ToArray();
        // The number of steps is the larger of the x and y distances. A drag from 0,0 to 3,3 gives
        // 3 steps over 0,0 1,1 2,2 3,3. A drag from 2,5 to 2,1 gives 4 steps, with x fixed and y
        // going down.
        int steps = Math.Max(Math.Abs(end[0] - start[0]), Math.Abs(end[1] - start[1]));
        var camera = CameraOf(first);
        // Keeps the screen point of the last cell visited, so the finger lifts where it last
        // pressed.
        Vector3 point = Vector3.zero;
        for (int i = 0; i <= steps; i++)
        {
            var cell = Cell((start[0] + Math.Sign(end[0] - start[0]) * i) + "," + (start[1] + Math.Sign(end[1] - start[1]) * i));
            point = camera.WorldToScreenPoint(cell.transform.position);
            Input.SetPointer(point, true);
            Engine.Frame();
        }
        Input.SetPointer(point, false);
    }

    private static Camera CameraOf(GameObject obj)
    {
        var transform = obj.transform;
        // Walks up the parents until it reaches an object with a Camera, so the object must sit
        // somewhere below a camera.
        while (transform.GetComponent<Camera>() == null)
        {
            transform = transform.parent;
        }
        return transform.GetComponent<Camera>();
    }

    /// <summary>
    /// The active screens, each with its visible texts, the buttons that can be tapped, the level
    /// map's marked levels, the editor's typed words and the letter grid with found cells in [ ].
    /// </summary>
    public static string Show()
    {
        var text = new StringBuilder();
        // Every active object with a Camera counts as one screen and is headed with its name in
        // brackets.
        foreach (var screen in Engine.Objects.Where(g => g.activeInHierarchy && g.GetComponent<Camera>() != null))
        {
            text.AppendLine("[" + screen.name + "]");
            foreach (var mesh in screen.GetComponentsInChildren<tk2dTextMesh>())
            {
                var renderer = mesh.GetComponent<Renderer>();
                // Skips empty texts. It also skips grid letters, whose parent is NodeHolder,
                // because the grid is drawn below. Texts with a disabled renderer are left out, as
                // are level numbers under a LevelBtn.
                if (mesh.text != string.Empty && mesh.transform.parent.name != "NodeHolder" && (renderer == null || renderer.enabled) && mesh.transform.parent.GetComponent<LevelBtn>() == null)
                {
                    text.AppendLine("  " + mesh.name + ": " + mesh.text.Replace("\n", " / "));
                }
            }
            var levels = screen.GetComponent<LevelsCam>();
            if (levels != null)
            {
                // Levels are placed 1.6 apart upward, so the map's level comes from LevelsParent's
                // y. For y = -3.2: 1 - (-2) = 3. A level is listed as marked when the renderer of
                // its first child's first child is enabled, together with the sprite name of that
                // first child.
                text.AppendLine("  map at level " + (int)Math.Round(1 - levels.LevelsParent.position.y / 1.6f) + "; marked: " + string.Join(" ", levels.levelSet
                    .Where(l => l.GetChild(0).GetChild(0).GetComponent<Renderer>().enabled)
                    .Select(l => l.name + "=" + l.GetChild(0).GetComponent<tk2dBaseSprite>().CurrentSprite.name)));
            }
            foreach (var field in screen.GetComponentsInChildren<WordEditor>().Where(f => !f.IsTitle))
            {
                // Each active letter cell's sprite name is one letter, so joining them gives the
                // typed word. The title field is left out.
                text.AppendLine("  " + field.name + ": " + string.Concat(field.Letters.Where(l => l.gameObject.activeSelf).Select(l => l.CurrentSprite.name)));
            }
            var cells = screen.GetComponentsInChildren<tk2dTextMesh>().Where(m => m.transform.parent.name == "NodeHolder").ToList();
            if (cells.Count > 0)
            {
                var player = screen.GetComponent<Player>();
                // Assumes a square grid: 81 cells give side 9 and 100 give 10.
                int side = (int)Math.Round(Math.Sqrt(cells.Count));
                for (int y = 0; y < side; y++)
                {
                    text.Append("  ");
                    for (int x = 0; x < side; x++)
                    {
                        var cell = cells.FirstOrDefault(c => c.name == x + "," + y);
                        // A cell counts as found when its text is blue, or when its Node's last
                        // back colour equals FoundNodeBack of the current episode. LevelEpisode
                        // counts from 1, and 0 skips the colour test.
                        bool found = cell != null && (cell.color == Color.blue || (player != null && player.LevelEpisode > 0 && cell.GetComponent<Node>().LastBackColour == player.EpisodeColour[player.LevelEpisode - 1].FoundNodeBack));
                        // Each cell takes three characters: " . " when missing or empty, "[x]"
                        // when found, " x " otherwise. This keeps single letters in columns.
                        text.Append(cell == null || cell.text == string.Empty ? " . " : found ? "[" + cell.text + "]" : " " + cell.text + " ");
                    }
                    text.AppendLine();
                }
            }
            // Level buttons are left out of this list and shown as one range, Level1..LevelN.
            var buttons = screen.GetComponentsInChildren<tk2dButton>().Where(b => b.enabled && b.GetComponent<LevelBtn>() == null).Select(b => b.name).ToList();
            if (levels != null)
            {
                buttons.Add("Level1..Level" + levels.levelSet.Length);
            }
            text.AppendLine("  buttons: " + string.Join(" ", buttons));
        }
        // TrimEnd drops the newline after the last screen.
        return text.ToString().TrimEnd();
    }
}
