// The program's start. Unity is not here: this plays the engine's part on the stand-in in stubs/UnityEngine.
// It opens the first scene (the Load_menu loader), makes each level's objects as its scene would hold them,
// takes the player's input from standard input, one command a line, and after each one prints what the
// player would see and hear: the level, each object, and what the frame's OnGUI drew.
//   touch X Y [PHASE DX DY] | key Escape | press TEXT | type TEXT | send OBJECT MESSAGE [NUMBER]
//   load LEVEL | wait SECONDS
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

public class Program
{
    /// <summary>
    /// One frame is a thirtieth of a second of game time, and wait turns seconds into frames with
    /// it.
    /// </summary>
    public static readonly float STEP = 1.0f / 30.0f;

    /// <summary>
    /// Each non-blank line is echoed after "&gt; " and run as a command, then a print of the whole
    /// scene follows it.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) { continue; }
            Console.WriteLine("> " + line);
            Command(line);
            Print(Console.Out);
        }
    }

    /// <summary>
    /// Engine.Frame builds a pending level through onLoadLevel, so the hook is set before the
    /// loader's first frame can ask for a level.
    /// </summary>
    public static void Start()
    {
        Engine.onLoadLevel = Build;
        new GameObject("loader").AddComponent<Load_menu>();
    }

    public static void Command(string line)
    {
        // Words are split on single spaces, but rest keeps everything after the first word with
        // its spaces, so "press New game" presses the button labelled New game.
        string[] w = line.Trim().Split(' ');
        string rest = line.Trim().Substring(w[0].Length).Trim();
        // Each command except wait runs one frame, so that frame's scripts see its input before
        // Engine.Frame clears it.
        int frames = 1;
        switch (w[0])
        {
            case "touch":
                // Phase defaults to Began and delta to zero, so "touch 50 150" begins a touch at
                // (50, 150), inside both joyZone and the left move button (x 10 to 100, y 100 to
                // 190).
                Input.touches.Add(new Touch
                {
                    position = new Vector2(Number(w[1]), Number(w[2])),
                    phase = w.Length > 3 ? (TouchPhase)Enum.Parse(typeof(TouchPhase), w[3]) : TouchPhase.Began,
                    deltaPosition = w.Length > 5 ? new Vector2(Number(w[4]), Number(w[5])) : Vector2.zero,
                });
                break;
            case "key": Input.keys.Add((KeyCode)Enum.Parse(typeof(KeyCode), rest)); break;
            // A button answers true in the coming frame if its label, or its texture's name,
            // equals this text; Fill names textures after their fields.
            case "press": GUI.pressed = rest; break;
            case "type": GUI.typed = rest; break;
            case "send":
                // The message goes to the first object with that name, and a name that no object
                // has throws. NUMBER reaches the receiver as a float, or as null when it is
                // missing.
                Engine.objects.Find(g => g.name == w[1]).SendMessage(w[2], w.Length > 3 ? (object)Number(w[3]) : null);
                break;
            case "load":
                // The level is picked by which loader component the new object gets, and an
                // unknown name gets Load_roofrunner.
                GameObject loader = new GameObject("loader");
                switch (w[1])
                {
                    case "menu_main": loader.AddComponent<Load_menu>(); break;
                    case "game_runner": loader.AddComponent<Load>(); break;
                    case "game_splatter": loader.AddComponent<Load_splatter>(); break;
                    default: loader.AddComponent<Load_roofrunner>(); break;
                }
                break;
            // wait 1 runs 30 frames; wait 0.01 rounds 0.3 down to 0, so no frame runs and only the
            // state is printed.
            case "wait": frames = (int)Math.Round(Number(w[1]) / STEP); break;
            default: Console.WriteLine("unknown command: " + w[0]); return;
        }
        for (int i = 0; i < frames; ++i)
        {
            Engine.Frame(STEP);
        }
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    public static void Print(TextWriter o)
    {
        o.WriteLine("level {0}, time {1:F2}", Application.loadedLevelName, Time.time);
        foreach (GameObject g in Engine.objects)
        {
            Quaternion q = g.transform.localRotation;
            Renderer r = g.GetComponent<Renderer>();
            AudioSource a = g.GetComponent<AudioSource>();
            Animation n = g.GetComponent<Animation>();
            o.WriteLine("  {0} {1}{2}{3}{4}{5}", g.name, g.transform.position,
                q.z != 0 ? string.Format(" rot z {0:F1}", 2 * Math.Atan2(q.z, q.w) * 180 / Math.PI) : "",
                r == null ? "" : r.enabled ? " shown" : " hidden",
                a == null || !a.isPlaying ? "" : " plays " + a.clip.name + (a.mute ? " (muted)" : ""),
                n == null || !n.isPlaying ? "" : " animates");
        }
        // Only the last frame's GUI shows, because Engine.Frame empties GUI.drawn just before
        // OnGUI.
        foreach (GUI.Drawn d in GUI.drawn)
        {
            o.WriteLine("  gui {0} {1} rgba {2:0.##} {3:0.##} {4:0.##} {5:0.##}", d.what.Replace('\n', ' '), d.rect, d.color.r, d.color.g, d.color.b, d.color.a);
        }
    }

    // The level's objects with their inspector values; textures and clips are blank placeholders.
    public static void Build(string level)
    {
        // The main menu holds only the high score table, and every other level gets the same set
        // of objects below.
        if (level == "menu_main")
        {
            HighScore score = Fill(new GameObject("highscore").AddComponent<HighScore>());
            score.selectColor = new Color(1, 0, 0, 1);
            score.tableColor = Color.black;
            return;
        }

        GameObject guy = new GameObject("guy");
        guy.tag = Tags.GUY;
        guy.AddComponent<Guy>();
        guy.AddComponent<AudioSource>();
        Fill(guy.AddComponent<GuySound>());
        GuyGUI gui = Fill(guy.AddComponent<GuyGUI>());
        gui.joyZone = new Rect(0, 0, 800, 200);
        gui.buttonMoveLPosition = new Rect(10, 100, 90, 90);
        gui.buttonMoveRPosition = new Rect(110, 100, 90, 90);
        gui.buttonHitPosition = gui.buttonMoveLPositionF = new Rect(600, 100, 90, 90);
        gui.buttonJumpPosition = new Rect(700, 10, 90, 90);
        gui.buttonSlidePosition = new Rect(700, 110, 90, 90);
        gui.buttonJumpPositionF = new Rect(10, 10, 90, 90);
        gui.buttonSlidePositionF = new Rect(10, 110, 90, 90);
        // Rect is a struct, so this copies the right move button's rect.
        gui.buttonHitPositionF = gui.buttonMoveRPosition;
        gui.buttonMoveRPositionF = new Rect(700, 100, 90, 90);
        gui.imgGuiEPos = gui.energyPosition = new Rect(10, 10, 200, 30);
        gui.imgELivePos = new Rect(0, 0, 200, 30);
        gui.txtPos = new Rect(600, 10, 150, 30);
        gui.txtKilledZombie = new Rect(600, 40, 150, 30);
        gui.imgPausePos = new Rect(370, 10, 60, 60);
        gui.guiPause = new GameObject("pause").AddComponent<GUIPause>();
        gui.guiGameOver = new GameObject("gameover").AddComponent<GUIGameOver>();

        GameObject body = new GameObject("body");
        body.AddComponent<SkinnedMeshRenderer>();
        body.AddComponent<GuyInviolability>().hat = new GameObject("hat").AddComponent<MeshRenderer>();

        GameObject weapon = new GameObject("weapon");
        weapon.AddComponent<AudioSource>();
        weapon.AddComponent<Animation>();
        Fill(weapon.AddComponent<GuyWeaponSound>());

        FX_LineMover mover = new GameObject("linemover").AddComponent<FX_LineMover>();
        mover.speed = 90;
        mover.dystans = 4;

        Pendulum pendulum = new GameObject("pendulum").AddComponent<Pendulum>();
        pendulum.transform.position = new Vector3(0, 5, 0);
        pendulum.angle = 30;
        for (int i = 1; i <= 2; ++i)
        {
            Transform weight = new GameObject("weight" + i).transform;
            weight.position = new Vector3(0, 5 - 2 * i, 0);
            weight.parent = pendulum.transform;
        }

        new GameObject("pendulumrot").AddComponent<PendulumTransformRot>().angle = 45;

        GameObject wave = new GameObject("wave");
        Vector3[] grid = new Vector3[16];
        for (int i = 0; i < grid.Length; ++i)
        {
            // i % 4 is x and i / 4 is z, so i 6 gives (2, 0, 1), and the points form a 4 by 4 grid
            // from 0 to 3.
            grid[i] = new Vector3(i % 4, 0, i / 4);
        }
        wave.AddComponent<MeshFilter>().mesh = new Mesh { vertices = grid };
        wave.AddComponent<FX_Wave>().border = new Vector2(4, 4);

        GameObject test = new GameObject("test");
        test.AddComponent<MeshRenderer>().enabled = false;
        test.AddComponent<TEST>();
    }

    /// <summary>
    /// Gives each public AudioClip and Texture2D field a blank named after the field, with clips
    /// 0.5 s long, so press can name a texture button by its field.
    /// </summary>
    static T Fill<T>(T script)
    {
        foreach (FieldInfo f in typeof(T).GetFields())
        {
            if (f.FieldType == typeof(AudioClip)) { f.SetValue(script, new AudioClip { name = f.Name, length = 0.5f }); }
            if (f.FieldType == typeof(Texture2D)) { f.SetValue(script, new Texture2D { name = f.Name }); }
        }
        return script;
    }
}
