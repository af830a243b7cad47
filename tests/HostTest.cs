/*
 * Base of every test: the constructor resets the engine so each test starts from an empty world,
 * and the helpers wrap the program's entry points. Start runs the program, loads the level unless
 * it is the menu, then steps frames; Run passes text commands; Find and Drawn search the engine's
 * objects and the GUI's draw records by name. Engine, GUI and PlayerPrefs state are static, so
 * tests run one at a time.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the user of the program: a fresh engine, the program's start, then its commands.
public class HostTest
{
    public static readonly string LEADERBOARD = "http://127.0.0.1:5392";

    /// <summary>
    /// A module initializer runs before any test, so the variable is set before the first request.
    /// </summary>
    [ModuleInitializer]
    internal static void PointAtLeaderboard()
    {
        Environment.SetEnvironmentVariable("http_proxy", LEADERBOARD);
    }

    public HostTest()
    {
        Engine.Reset();
    }

    // The program's start, then the level loaded by its loader and run for that many frames.
    protected static void Start(string level, int frames = 1)
    {
        Program.Start();
        Run("wait 0.1");
        if (level != "menu_main") { Run("load " + level); }
        Frames(frames);
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; ++i) { Engine.Frame(Program.STEP); }
    }

    protected static void Run(string command) { Program.Command(command); }
    protected static GameObject Find(string name) { return Engine.objects.Find(g => g.name == name); }
    protected static GUI.Drawn Drawn(string what) { return GUI.drawn.Find(d => d.what == what); }
}
