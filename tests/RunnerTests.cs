/*
 * Exercises the runner level's player: the touch HUD, the pause and game-over screens, blinking
 * while isInviolability is set, and the guy's and weapon's sounds. HUD tests press buttons through
 * screen touches built from the HUD's own rects, then read both the input flags and the alpha of
 * each drawn button image. Sound tests send Play messages and read the AudioSource's current clip,
 * repeating random picks until both variants have been heard.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RunnerTests : HostTest
{
    /// <summary>
    /// Same order as Flags and the rect array in the touch test, so index i means one button
    /// throughout.
    /// </summary>
    static readonly string[] BUTTONS = { "imgJump", "imgSlide", "imgHit", "imgMoveL", "imgMoveR" };

    static GuyGUI Hud { get { return Find("guy").GetComponent<GuyGUI>(); } }
    /// <summary>
    /// Built again on every read, so it shows the flags of the current frame.
    /// </summary>
    static bool[] Flags { get { return new[] { Hud.IsJump, Hud.IsSlide, Hud.IsHit, Hud.IsMoveL, Hud.IsMoveR }; } }

    // A touch at the button's centre: a screen point, y from the bottom, the joy zone at the bottom.
    static void Touch(Rect r)
    {
        // c scales GUI units to pixels, e.g. 1600 / 800 = 2, matching GUI.matrix m00 below; y is
        // flipped from a top-based rect to a bottom-based touch. For r = (10, 20, 40, 40) and a
        // joy zone 200 high: x = 2·30 = 60, y = 2·(200 − 40) = 320. InvariantCulture keeps a dot
        // as the decimal sign.
        float c = Screen.width / 800.0f;
        Run(string.Format(CultureInfo.InvariantCulture, "touch {0} {1}", c * (r.x + r.width / 2), c * (Hud.joyZone.height - r.y - r.height / 2)));
    }

    [Fact]
    public void HudDrawsEnergyButtonsPauseDistanceAndZombiesScaledToTheScreen()
    {
        Screen.width = 1600;
        Screen.height = 960;
        Start("game_runner");
        // z 12.7 is drawn as " 12", so the distance is cut, not rounded.
        Find("guy").transform.position = new Vector3(0, 0, 12.7f);
        PlayerPrefs.SetInt(DatasProfile.SPLATTE_COUNT_CURENT, 7);
        Run("send guy TakeEnergy 0.5");
        Run("wait 3");
        Assert.Equal(2, GUI.matrix.m00);
        Assert.InRange(Drawn("group").rect.width, 99, 101);
        // Buttons that are not pressed are drawn at alpha 0.25.
        Assert.All(BUTTONS, b => Assert.Equal(0.25f, Drawn(b).color.a, 3));
        Assert.NotNull(Drawn("imgPause"));
        Assert.NotNull(Drawn(" 12"));
        Assert.NotNull(Drawn(" 7"));
    }

    [Fact]
    public void TouchOnAButtonSetsItsFlagForThatFrameAndDrawsItBrighter()
    {
        Screen.width = 1600;
        Screen.height = 960;
        Start("game_runner");
        Rect[] rects = { Hud.buttonJumpPosition, Hud.buttonSlidePosition, Hud.buttonHitPosition, Hud.buttonMoveLPosition, Hud.buttonMoveRPosition };
        for (int i = 0; i < rects.Length; ++i)
        {
            Touch(rects[i]);
            // Exactly the touched button's flag is set, its image goes to alpha 1, and the sum is
            // 1 + 4·0.25 = 2.
            Assert.Equal(i, System.Array.IndexOf(Flags, true));
            Assert.Single(Flags, true);
            Assert.Equal(1.0f, Drawn(BUTTONS[i]).color.a);
            Assert.Equal(2.0f, BUTTONS.Sum(b => Drawn(b).color.a), 3);
        }
        // One frame later every flag is clear again, so a flag lasts only for the frame of its
        // touch.
        Run("wait 0.03");
        Assert.DoesNotContain(true, Flags);
        // A touch high on the screen, away from every button, sets no flag.
        Run("touch 800 900");
        Assert.DoesNotContain(true, Flags);
    }

    [Fact]
    public void FlippedLayoutWhenTheProfileSaysSo()
    {
        PlayerPrefs.SetInt(DatasProfile.FLIP_VIRTUAL_CONTROL, 1);
        Start("game_runner");
        // The flipped rect is used both for the hit test and for drawing.
        Touch(Hud.buttonJumpPositionF);
        Assert.True(Hud.IsJump);
        Assert.Equal(Hud.buttonJumpPositionF, Drawn("imgJump").rect);
    }

    [Fact]
    public void EscapeOrThePauseButtonPausesAndResumeGoesOn()
    {
        Start("game_runner");
        GUIPause pause = Find("pause").GetComponent<GUIPause>();
        Pendulum pendulum = Find("pendulum").GetComponent<Pendulum>();
        // Both ways of pausing run in turn; the second relies on the first having resumed.
        foreach (string command in new[] { "key Escape", "press imgPause" })
        {
            Run(command);
            Assert.True(pause.enabled);
            Assert.False(pendulum.enabled);
            Run("wait 1");
            Assert.Null(Drawn("imgJump"));
            Run("press Resume");
            Assert.False(pause.enabled);
            Assert.True(pendulum.enabled);
            Run("wait 1");
            Assert.Equal(0.25f, Drawn("imgJump").color.a, 3);
        }
    }

    [Fact]
    public void EnergyRunningOutIsGameOverAndEscapeIsThenIgnored()
    {
        Start("game_runner");
        Guy guy = Find("guy").GetComponent<Guy>();
        // 0.4 plus 0.6 takes all the energy, and only the second take kills the guy.
        Run("send guy TakeEnergy 0.4");
        Assert.False(guy.IsDie);
        Run("send guy TakeEnergy 0.6");
        Assert.True(guy.IsDie);
        Assert.True(Find("gameover").GetComponent<GUIGameOver>().enabled);
        Run("wait 1");
        Assert.Null(Drawn("imgJump"));
        Assert.NotNull(Drawn("Game over"));
        // Once the guy is dead, Escape no longer opens the pause screen.
        Run("key Escape");
        Assert.False(Find("pause").GetComponent<GUIPause>().enabled);
    }

    [Fact]
    public void BlinksWhileInviolableEndsShownAndStopBlinkStopsItTillTheNextStart()
    {
        Start("game_runner");
        Guy guy = Find("guy").GetComponent<Guy>();
        Renderer body = Find("body").GetComponent<Renderer>();
        Renderer hat = Find("hat").GetComponent<Renderer>();
        guy.isInviolability = true;
        Run("send body StartBlink");
        int changes = 0;
        // Counts body toggles over 18 frames; the hat must match the body on every frame, and the
        // range allows for where the blink phase falls.
        for (int i = 0; i < 18; ++i)
        {
            bool was = body.enabled;
            Frames(1);
            Assert.Equal(body.enabled, hat.enabled);
            changes += was != body.enabled ? 1 : 0;
        }
        Assert.InRange(changes, 5, 6);
        // Clearing isInviolability ends the blink with both renderers shown.
        guy.isInviolability = false;
        Run("wait 0.5");
        Assert.True(body.enabled && hat.enabled);

        guy.isInviolability = true;
        Run("send body StartBlink");
        Run("wait 0.1");
        Assert.False(body.enabled || hat.enabled);
        // StopBlink shows both renderers at once, and they stay shown although isInviolability is
        // still set.
        Run("send body StopBlink");
        Assert.True(body.enabled && hat.enabled);
        Run("wait 0.5");
        Assert.True(body.enabled && hat.enabled);
        // StartBlink works again after StopBlink.
        Run("send body StartBlink");
        Run("wait 0.1");
        Assert.False(body.enabled || hat.enabled);
    }

    [Fact]
    public void EachGuySoundPlaysItsClipAndThePairsPickOneAtRandom()
    {
        Start("game_runner");
        AudioSource sound = Find("guy").GetComponent<AudioSource>();
        // Each public field declared on GuySound is a clip, and its message is Play plus the
        // capitalised name; e.g. a field jump1 is sent as PlayJump1 and expects clip jump1.
        foreach (FieldInfo clip in typeof(GuySound).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            Run("send guy Play" + char.ToUpper(clip.Name[0]) + clip.Name.Substring(1));
            Assert.Equal(clip.Name, sound.clip.name);
            Assert.True(sound.isPlaying && !sound.mute);
        }
        foreach (string pair in new[] { "Bat", "GetHit", "Jump" })
        {
            HashSet<string> heard = new HashSet<string>();
            for (int i = 0; i < 60; ++i)
            {
                Run("send guy Play" + pair);
                heard.Add(sound.clip.name);
            }
            // "Jump" becomes "jump", and the sorted set must be exactly jump1 and jump2.
            string clip = char.ToLower(pair[0]) + pair.Substring(1);
            Assert.Equal(new[] { clip + "1", clip + "2" }, heard.OrderBy(h => h));
        }
    }

    [Fact]
    public void AHitClipPlayingIsNotRestarted()
    {
        Start("game_runner");
        // Silence at 0.5 s after the first send holds only if the second send, 0.3 s in, left the
        // playing clip running.
        Run("send guy PlayGetHit1");
        Run("wait 0.3");
        Run("send guy PlayGetHit1");
        Run("wait 0.2");
        Assert.False(Find("guy").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void WeaponHitPicksOneOfTwoAndColliPlaysTheAnimation()
    {
        Start("game_runner");
        GameObject weapon = Find("weapon");
        HashSet<string> heard = new HashSet<string>();
        // Forty sends, so both hit clips get heard; each send must also leave the source playing.
        for (int i = 0; i < 40; ++i)
        {
            Run("send weapon PlayHit");
            Assert.True(weapon.GetComponent<AudioSource>().isPlaying);
            heard.Add(weapon.GetComponent<AudioSource>().clip.name);
        }
        Assert.Equal(new[] { "hit1", "hit2" }, heard.OrderBy(h => h));
        Run("send weapon PlayColli");
        Assert.True(weapon.GetComponent<Animation>().isPlaying);
    }

    [Fact]
    public void TheProfilesSoundMuteMutesTheGuyAndTheWeapon()
    {
        // Mute is set before Start, so the level reads it as it starts.
        PlayerPrefs.SetInt(DatasProfile.SOUND_MUTE, 1);
        Start("game_runner");
        Assert.True(Find("guy").GetComponent<AudioSource>().mute);
        Assert.True(Find("weapon").GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void TestTurnsItsRendererOnAtStart()
    {
        // Zero start frames means no update has run yet, so the renderer is still off until the
        // first frame.
        Start("game_runner", 0);
        Assert.False(Find("test").GetComponent<Renderer>().enabled);
        Frames(1);
        Assert.True(Find("test").GetComponent<Renderer>().enabled);
    }
}
