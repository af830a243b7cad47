/*
 * Drives the runner level's effect objects through the engine and checks their motion against
 * values worked out from the motion itself: the line mover, two pendulums and the mesh wave. Each
 * test starts the level through HostTest.Start, which resets the engine first, then moves time on
 * by whole frames or by timed wait commands, so positions are read at known moments. Expected
 * numbers are compared to a few decimal places to absorb float error.
 */
using System;
using UnityEngine;
using Xunit;

public class FxTests : HostTest
{
    /// <summary>
    /// For a rotation about z only, q is (0, 0, sin(a/2), cos(a/2)), so twice atan2(z, w) gives a
    /// back in degrees; e.g. 45° gives z≈0.383, w≈0.924, atan2 22.5°, doubled 45. Any x or y part
    /// in q is ignored.
    /// </summary>
    static double AngleZ(Quaternion q) { return 2 * Math.Atan2(q.z, q.w) * 180 / Math.PI; }

    [Fact]
    public void LineMoverIdlesUntilInitThenSwingsOnACosineAndStopsWhilePaused()
    {
        Start("game_runner");
        Transform t = Find("linemover").transform;
        // Before Init the mover must stay put, so a full second of waiting still leaves it at the
        // origin.
        Run("wait 1");
        Assert.Equal(Vector3.zero, t.position);
        Run("send linemover Init");
        Run("send linemover UnPauseGame");
        Assert.Equal(0, t.position.x, 3);
        Frames(60);
        Assert.Equal(4, t.position.x, 3);
        Assert.Equal(2, Find("linemover").GetComponent<FX_LineMover>().GetCurrentSpeed().x, 3);
        // Escape pauses the game, and the position must then match exactly, with no tolerance.
        Run("key Escape");
        float x = t.position.x;
        Run("wait 1");
        Assert.Equal(x, t.position.x);
        Run("press Resume");
        Run("wait 0.5");
        Assert.NotEqual(x, t.position.x);
    }

    [Fact]
    public void LineModeSleepsThenGoesBackAndForthOverDystans()
    {
        Start("game_runner");
        FX_LineMover mover = Find("linemover").GetComponent<FX_LineMover>();
        // Line mode, speed and sleep time are set on the component before Init is sent.
        mover.lineMove = true;
        mover.speed = 2;
        mover.sleepTime = 0.5f;
        Run("send linemover Init");
        Run("send linemover UnPauseGame");
        // 0.4 s is still inside the 0.5 s sleep, so x is exactly 0.
        Run("wait 0.4");
        Assert.Equal(0, mover.transform.position.x);
        Run("wait 2.1");
        // 2.5 s in, 2 s of moving at speed 2 is about 4, the end of the run; the range allows for
        // frame steps.
        Assert.InRange(mover.transform.position.x, 3.8f, 4.1f);
        Run("wait 1");
        Assert.InRange(mover.transform.position.x, 1.8f, 2.2f);
    }

    [Fact]
    public void PendulumSwingsItsChildrenBetweenMinusAndPlusAngle()
    {
        Start("game_runner");
        Frames(30);
        // weight1 hangs 2 below a pivot at y 5, turned 30°: x = 2·sin30 = 1, y = 5 − 2·cos30 ≈
        // 3.268; weight2 at 4 below gives x = 2.
        Assert.Equal(1, Find("weight1").transform.position.x, 3);
        Assert.Equal(5 - 2 * Math.Sqrt(3) / 2, Find("weight1").transform.position.y, 3);
        Assert.Equal(2, Find("weight2").transform.position.x, 3);
        Frames(60);
        // Sixty frames later the swing is mirrored to −30°.
        Assert.Equal(-1, Find("weight1").transform.position.x, 3);
        Assert.Equal(-2, Find("weight2").transform.position.x, 3);
    }

    [Fact]
    public void PendulumSpinsAtAngleDegreesASecondWithRotation()
    {
        // Zero start frames, so rotation is set before the pendulum's first update.
        Start("game_runner", 0);
        Find("pendulum").GetComponent<Pendulum>().rotation = true;
        Frames(91);
        // weight1 at (2, 5) is its 2-unit arm turned a full quarter to horizontal; weight2
        // likewise at 4.
        Assert.Equal(2, Find("weight1").transform.position.x, 3);
        Assert.Equal(5, Find("weight1").transform.position.y, 3);
        Assert.Equal(4, Find("weight2").transform.position.x, 3);
    }

    [Fact]
    public void PendulumTransformRotSwingsItsLocalRotation()
    {
        Start("game_runner");
        Frames(30);
        Assert.Equal(45, AngleZ(Find("pendulumrot").transform.localRotation), 2);
        Frames(60);
        Assert.Equal(-45, AngleZ(Find("pendulumrot").transform.localRotation), 2);
    }

    [Fact]
    public void WaveMovesTheInnerVerticesByPerlinNoiseAndKeepsTheBorder()
    {
        Start("game_runner");
        FX_Wave wave = Find("wave").GetComponent<FX_Wave>();
        Mesh mesh = Find("wave").GetComponent<MeshFilter>().mesh;
        Vector3[] v = mesh.vertices;
        float t = Time.time * wave.speed;
        for (int i = 0; i < v.Length; ++i)
        {
            // The mesh is a 4×4 vertex grid: row i/4, column i%4, and the first or last row or
            // column is border; e.g. vertex 5 is row 1, column 1, inside.
            bool border = i % 4 == 0 || i % 4 == 3 || i / 4 == 0 || i / 4 == 3;
            float height = Mathf.PerlinNoise(t + .1365143f + v[i].x * wave.wavesScale.x, t + 1.21688f + v[i].z * wave.wavesScale.y) * wave.scale;
            Assert.Equal(border ? 0 : height, v[i].y, 4);
        }
        // Ten frames on, inner vertex 5 has a new height that still lies between 0 and the wave's
        // scale.
        Frames(10);
        Assert.NotEqual(v[5].y, mesh.vertices[5].y);
        Assert.InRange(mesh.vertices[5].y, 0, wave.scale);
    }
}
