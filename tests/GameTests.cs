/*
 * Each test builds a Play, whose constructor runs the whole game and disposes it before returning,
 * so assertions read the final state or values the script captured. Scripts set fields, place
 * bubbles or waves and send mouse input at chosen frames, and set shot to grab pixels. The facts
 * cover the opening screen, intro clicks, swimming, the sound queue, bubble pops, the colour
 * picker, wave drain and a fish with no hp.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using jamProject;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;

/// <summary>
/// Runs Game1 a frame at a time under Xvfb, passing SDL's events in as its own loop does; the
/// script sees the game before each frame and ends it by returning false. Clicks are real X
/// input made with xdotool, seen from the next frame.
/// </summary>
class Play : Game1
{
    public bool shot;
    public Rectangle bounds;
    /// <summary>
    /// Row-major pixels of one frame, read through At as y * 1366 + x with no bounds check.
    /// </summary>
    public Color[] screen = new Color[1366 * 768];

    public Play(Func<Play, int, bool> script)
    {
        // Disposing a game shuts OpenAL down, and only the first game would start it again.
        typeof(SoundEffect).GetMethod("PlatformInitialize", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        SoundsPlayer.sound.Clear();
        // Platform and SdlRunLoop are non-public and reached by reflection; a missing name yields
        // null, and the following call on it throws.
        object platform = typeof(Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this);
        MethodInfo pump = platform.GetType().GetMethod("SdlRunLoop", BindingFlags.NonPublic | BindingFlags.Instance);
        RunOneFrame();
        bounds = Window.ClientBounds;
        // One frame has already run, so the script for frame f sees the state after f + 1 frames.
        for (int f = 0; script(this, f); f++)
        {
            pump.Invoke(platform, null);
            RunOneFrame();
        }
        Dispose();
    }

    protected override void EndDraw()
    {
        // Read before base.EndDraw presents, while the back buffer still holds this frame.
        if (shot) { GraphicsDevice.GetBackBufferData(screen); }
        base.EndDraw();
    }

    public Color At(int x, int y) { return screen[y * 1366 + x]; }

    public static void Mouse(string args) { Process.Start("xdotool", args).WaitForExit(); }

    /// <summary>A started game holding one bubble at pos, with rubbish of kind mode (0 none).</summary>
    public void OneBubble(Vector2 pos, int mode)
    {
        Start = true;
        Bolls b = new Bolls(txtBolls, pos, Vector2.Zero, Vector2.Zero);
        b.size = Vector2.One;
        b.modeForPl = mode;
        bolls.Clear();
        bolls.Add(b);
    }
}

public class GameTests
{
    [Fact]
    public void StartOpensOnTheSeaWithThePlayerAndTheFirstLine()
    {
        Play g = new Play((g, f) => { g.shot = f == 60; return f < 61; });

        Assert.Equal(new Rectangle(0, 0, 1366, 768), g.bounds);
        Assert.Equal(g.clrsBackgr[0], g.At(1000, 700));
        Assert.Equal(Color.White, g.At(683, 618));
        Assert.Contains(Enumerable.Range(40, 200), x => g.At(x, 50) != g.clrsBackgr[0]);
        Assert.Equal(0, g.pl.iClick);
        Assert.False(g.Start);
    }

    [Fact]
    public void ClicksCountOnceEachIntroLineIsShownThenSixStart()
    {
        bool down = false;
        int early = -1;
        Play g = new Play((g, f) =>
        {
            if (f == 0) { Play.Mouse("mousemove 683 400"); }
            else if (down) { Play.Mouse("mouseup 1"); down = false; }
            else if (f == 4 || (f > 8 && (g.fClrText >= 1 || g.pl.iClick >= 3) && g.pl.iClick < 6)) { Play.Mouse("mousedown 1"); down = true; }
            // Frame 4's press came while fClrText was still near 0.1, and this expects it went
            // uncounted.
            if (f == 8) { early = g.pl.iClick; }
            return !g.Start && f < 600;
        });

        Assert.Equal(0, early);
        Assert.True(g.Start);
        Assert.Equal(6, g.pl.iClick);
    }

    [Fact]
    public void AClickKicksThePlayerUpThenItSinksBackAndDrifts()
    {
        float top = 618;
        Play g = new Play((g, f) =>
        {
            if (f == 0) { g.pl.pos.X = 640; Play.Mouse("mousemove 683 400 mousedown 1"); }
            if (f == 2) { Play.Mouse("mouseup 1"); }
            top = Math.Min(top, g.pl.pos.Y);
            return f < 120;
        });

        Assert.True(top < 590);
        Assert.InRange(g.pl.pos.Y, 618, 620.1f);
        Assert.InRange(g.pl.pos.X, 683, 683.5f);
    }

    [Fact]
    public void SoundsQueueByDistanceAndSidePlayAtMostSixAndEmptyTheQueue()
    {
        // The private static queue, read by reflection; in each float[] entry, index 0 is a number
        // into SoundsPlayer.sound.
        List<float[]> queue = (List<float[]>)typeof(SoundsPlayer).GetField("queue", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        float[][] queued = null;
        Play g = new Play((g, f) =>
        {
            if (f == 1)
            {
                SoundsPlayer.PlayHeardFromCentre(g, "bulk", new Vector2(683, 384));
                SoundsPlayer.PlayHeardFromCentre(g, "bulk", new Vector2(883, 384));
                SoundsPlayer.PlayHeardFromCentre(g, "butilka", new Vector2(283, 384));
                SoundsPlayer.PlayHeardFromCentre(g, "syharik", new Vector2(683, 384));
                SoundsPlayer.PlayHeardFromCentre(g, "bulk", new Vector2(1383, 384));
                SoundsPlayer.PlayHeardFromCentre(g, "bumaga", new Vector2(683, 384));
                SoundsPlayer.PlayHeardFromCentre(g, "bulk", new Vector2(683, 384));
                SoundsPlayer.PlayHeardFromCentre(g, "bulk", new Vector2(683, 384));
                queued = queue.ToArray();
            }
            return f < 2;
        });

        // Of the eight calls, the one at x 1383, beyond the 1366 px view, is missing, and of the
        // seven left only the first six are queued.
        Assert.Equal(new[] { "bulk", "bulk", "butilka", "syharik", "bumaga", "bulk" }, queued.Select(s => SoundsPlayer.sound[(int)s[0]].named));
        // At the centre, index 1 is 1 and index 3 is 0; 200 px right gives index 1 below 1 and
        // index 3 above 0, and 400 px left a lower index 1 and index 3 of -1.
        Assert.Equal(1, queued[0][1]);
        Assert.Equal(0, queued[0][3]);
        Assert.True(queued[1][1] < 1 && queued[1][3] > 0);
        Assert.True(queued[2][1] < queued[1][1] && queued[2][3] == -1);
        Assert.Empty(queue);
    }

    [Theory]
    [InlineData(-1, 2, 1)]
    [InlineData(1, 3, 1)]
    [InlineData(-1, 0, 0)]
    public void ABubbleTouchingAFishPopsOnceAndItsRubbishScoresOnePoint(int anti, int mode, int points)
    {
        Bolls first = null;
        Play g = new Play((g, f) =>
        {
            if (f == 1)
            {
                g.OneBubble((anti < 0 ? g.pl : g.anti[anti]).pos, mode);
                first = g.bolls[0];
            }
            return f < 6;
        });

        Fish fish = anti < 0 ? g.pl : g.anti[anti];
        Assert.Equal(points, fish.Score);
        Assert.Equal(points, g.anti.Append(g.pl).Sum(a => a.Score));
        Assert.Single(g.bolls);
        // Still one bubble, but a different instance: the popped one was replaced in place.
        Assert.NotSame(first, g.bolls[0]);
    }

    [Theory]
    [InlineData(100, 0, 0, 10)]
    [InlineData(0, 100, 1, 0)]
    [InlineData(0, -100, 2, 0)]
    public void ThePickerTakesThePetalTheDragPointsAtAndANewColourCostsTen(int dx, int dy, int mode, int score)
    {
        Play g = new Play((g, f) =>
        {
            if (f == 0) { g.pl.Score = 10; Play.Mouse("mousemove 683 400 mousedown 1"); }
            // Here Mouse is the framework's Mouse class, not Play.Mouse, which is only in scope
            // inside Play.
            if (f == 2) { Mouse.SetPosition(683 + dx, 400 + dy); }
            if (f == 60) { Play.Mouse("mouseup 1"); }
            g.shot = f == 63;
            return f < 64;
        });

        Assert.Equal(mode, g.modeClr);
        Assert.Equal(score, g.pl.Score);
        Assert.Equal(g.clrsBackgr[mode], g.clrBackgr);
        Assert.Equal(g.clrsBackgr[mode], g.At(1300, 740));
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(0, false)]
    public void OnlyADrawnWaveDrainsTheFishItCovers(int waveMode, bool drains)
    {
        Play g = new Play((g, f) =>
        {
            if (f == 1)
            {
                g.Start = true;
                g.wave.modeClr = waveMode;
                // With the player near X 683, wave.pos.X is about 583 and the drain range starts
                // near 333, so anti[0] at X 120 stays outside it.
                g.wave.pos.X = g.pl.pos.X - 100;
            }
            return f < 10;
        });

        Assert.Equal(drains, g.pl.hp < 100);
        Assert.Equal(100, g.anti[0].hp);
    }

    [Fact]
    public void APlayerWithNoHpFloatsUpAndScoresNoMore()
    {
        Play g = new Play((g, f) =>
        {
            // hp 0 at frame 1 and Y 100: the player is expected near Y 40 by the end, and the
            // rubbish bubble put on it at frame 40 must not score.
            if (f == 1) { g.pl.hp = 0; g.pl.pos.Y = 100; }
            if (f == 40) { g.OneBubble(g.pl.pos, 1); }
            return f < 45;
        });

        Assert.InRange(g.pl.pos.Y, 37, 43);
        Assert.Equal(0, g.pl.Score);
        Assert.True(g.pl.openRot);
    }
}
