// One short test for each job, through the example's own scene and frame. The scripts share static
// state (Time, Input, TacFollowAgent2.reset, the console), so the tests stay in this one class,
// where they run one at a time, and each builds its own scene.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ScriptTests
{
    Program program;
    StringWriter log = new StringWriter();
    float[] observations;
    float reward;
    bool done;
    int resetSeen;

    // Builds the example's scene, keeping the console and what the trainer is handed.
    void Start(string agentName)
    {
        Console.SetOut(log);
        program = new Program(agentName);
        program.academy.trainer = (o, r, d) =>
        {
            observations = o;
            reward = r;
            done = d;
            resetSeen = TacFollowAgent2.reset;
        };
    }

    void Place(float x, float z)
    {
        program.pad.transform.position = new Vector3(x, 1f, z);
    }

    Vector3 Observed(int index)
    {
        return new Vector3(observations[index], observations[index + 1], observations[index + 2]);
    }

    static float ToTarget(float x, float z)
    {
        return Vector3.Distance(new Vector3(11f, 1f, -8f), new Vector3(x, 1f, z));
    }

    static void AssertNear(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 1e-4f, "expected " + expected + ", got " + actual);
    }

    // Outside the box x in [-2, 14], z in [-10, 2] (TacReal's is wider), inside the 50-unit radius.
    void AssertEachSideOfBoxEnds(float[,] outside)
    {
        for (int i = 0; i < outside.GetLength(0); i++)
        {
            program.Frame("0 0");
            Place(outside[i, 0], outside[i, 1]);
            program.Frame("0 0");
            Assert.True(done, "not done at " + outside[i, 0] + ", " + outside[i, 1]);
        }
    }

    [Fact]
    public void TacFollowAgent2ResetsObservesPaysAndEndsAtTarget()
    {
        Start("TacFollowAgent2");
        Place(3f, 3f);
        program.Frame("50 0");
        Assert.Equal(1, resetSeen);
        Assert.Equal(279, observations.Length);
        AssertNear(new Vector3(0f, 1f, 0f), Observed(0));
        AssertNear(new Vector3(11f, 1f, -8f), Observed(3));

        // The move of one unit took effect in the physics step, into the left segment.
        program.Frame("0 0");
        Assert.Equal(-10f + 11f + 10f / (ToTarget(1f, 0f) + 1f), reward, 4);
        Assert.False(done);

        Place(10.5f, -8f);
        program.Frame("0 0");
        Assert.True(done);
        program.Frame("0 0");
        Assert.False(done);
        AssertNear(new Vector3(0f, 1f, 0f), Observed(0));
    }

    [Fact]
    public void TacFollowAgent3PaysOverlappingBandsAndEndsPast50Units()
    {
        Start("TacFollowAgent3");
        program.Frame("0 0");
        // Its reset redraws the pad's parameters too.
        Assert.Equal(2, Regex.Matches(log.ToString(), "Deformation Parameters").Count);

        Place(2f, 0f);
        program.Frame("0 0");
        Assert.Equal(2f + (2f - 9f) + 5f - ToTarget(2f, 0f), reward, 4);
        Assert.False(done);

        Place(60f, 0f);
        program.Frame("0 0");
        Assert.Equal(2f - 55f * 55f + 5f - ToTarget(60f, 0f) - 50f, reward, 2);
        Assert.True(done);
    }

    [Fact]
    public void TacFollowAgent4ObservesThePinAndEndsOutsideTheBox()
    {
        Start("TacFollowAgent4");
        program.Frame("0 0");
        Place(13.9f, -9.9f);
        program.Frame("0 0");
        Assert.Equal(276, observations.Length);
        AssertNear(new Vector3(13.9f, 1f, -9.9f), Observed(0));
        Assert.False(done);

        AssertEachSideOfBoxEnds(new float[,] { { 14.1f, -5f }, { -2.1f, 0f }, { 5f, 2.1f }, { 5f, -10.1f } });
    }

    [Fact]
    public void TacFollowAgent5ObservesTheMeanContactOnceAndOnlyForThreePoints()
    {
        Start("TacFollowAgent5");
        program.Frame("0 0");
        // Offsets from the pin (0, 1, 0) of (0.5, 0, 0), (0, 0, 0.5) and (-0.5, 0, 1).
        program.Frame("0 0 0.5,1,0 0,1,0.5 -0.5,1,1");
        program.Frame("0 0 0.5,1,0 0,1,0.5 -0.5,1,1");
        AssertNear(new Vector3(0f, 0f, 0.5f), Observed(0));
        AssertNear(new Vector3(0f, 1f, 0f), Observed(3));
        program.Frame("0 0");
        AssertNear(Vector3.zero, Observed(0));

        program.Frame("0 0 0.5,1,0 0,1,0.5");
        program.Frame("0 0");
        AssertNear(Vector3.zero, Observed(0));
    }

    [Fact]
    public void TacRealStartsOnAnEdgePaysProgressAndEndsOutsideTheBox()
    {
        Start("TacReal");
        // Each reset draws its edge at random, so twenty are drawn.
        for (int i = 0; i < 20; i++)
        {
            program.Frame("0 0");
            Vector3 pin = Observed(0);
            Assert.Equal(1f, pin.y);
            bool onLongEdge = (pin.z == 0f || pin.z == -10f) && pin.x >= 0f && pin.x <= 20f;
            bool onShortEdge = (pin.x == 0f || pin.x == 20f) && pin.z >= -10f && pin.z <= 0f;
            Assert.True(onLongEdge || onShortEdge, "not on an edge: " + pin);
            Place(30f, 0f);
            program.Frame("0 0");
        }
        program.Frame("0 0");

        // Half a unit off the edge z = 0, moved 0.02 along it: 1 - 0.25 + 0.02.
        Place(5f, 0.5f);
        program.Frame("1 0");
        program.Frame("0 0");
        Assert.Equal(0.77f, reward, 4);

        AssertEachSideOfBoxEnds(new float[,] { { 22.1f, -5f }, { -2.1f, -5f }, { 10f, 2.1f }, { 10f, -12.1f } });
    }

    [Fact]
    public void TacRealPaysProgressInItsOwnDirectionOnTheOtherEdgesAndNothingOffThem()
    {
        Start("TacReal");
        program.Frame("0 0");
        // x = 20 is moved along toward -z, z = -10 toward -x, and x = 0 toward +z.
        float[,] cases = { { 20.5f, -5f, 0f, -1f, 0.77f }, { 10f, -10.5f, -1f, 0f, 0.77f }, { -0.5f, -5f, 0f, 1f, 0.77f }, { 10f, -5f, 1f, 0f, 0f } };
        for (int i = 0; i < cases.GetLength(0); i++)
        {
            Place(cases[i, 0], cases[i, 1]);
            program.Frame(cases[i, 2] + " " + cases[i, 3]);
            program.Frame("0 0");
            Assert.Equal(cases[i, 4], reward, 4);
        }
    }

    [Fact]
    public void MeshDeformer1PushesVerticesAwaySpringsBackAndRedrawsOnReset()
    {
        Start("TacFollowAgent2");
        program.Frame("0 0");
        Assert.Equal(0, TacFollowAgent2.reset);
        MatchCollection draws = Regex.Matches(log.ToString(), "Deformation Parameters: force (\\S+) springForce (\\S+) damping (\\S+)");
        Assert.Equal(2, draws.Count);
        float[] bases = { 20f, 30f, 20f };
        for (int i = 0; i < 3; i++)
        {
            float drawn = float.Parse(draws[1].Groups[i + 1].Value);
            Assert.InRange(drawn, bases[i] * 0.8f, bases[i] * 1.2f);
        }

        float[] rest = observations;
        Vector3 contact = new Vector3(0.1f, 1f, 0.1f);
        for (int i = 0; i < 100; i++)
        {
            program.Frame("0 0 0.1,1,0.1");
        }
        program.Frame("0 0");
        float[] pushed = observations;
        // While touching, the weaker pull-back lets the nearest vertex settle over 0.3 away; the
        // tenfold one would keep every vertex within 0.1.
        Assert.True(Enumerable.Range(6, rest.Length - 6).Max(i => Math.Abs(pushed[i] - rest[i])) > 0.2f);
        for (int i = 6; i < rest.Length; i += 3)
        {
            Vector3 before = new Vector3(rest[i], rest[i + 1], rest[i + 2]);
            Vector3 after = new Vector3(pushed[i], pushed[i + 1], pushed[i + 2]);
            Assert.True(Vector3.Distance(after, contact) > Vector3.Distance(before, contact), "vertex " + i / 3 + " not pushed away");
        }

        for (int i = 0; i < 100; i++)
        {
            program.Frame("0 0");
        }
        Assert.True(Displacement(observations, rest) < Displacement(pushed, rest) / 10f);
    }

    static float Displacement(float[] vertices, float[] rest)
    {
        return Enumerable.Range(6, rest.Length - 6).Sum(i => Math.Abs(vertices[i] - rest[i]));
    }

    [Fact]
    public void PinVertexLogsTheVertexNearestTheMarker()
    {
        Start("TacFollowAgent2");
        // Nearest grid vertex (1.25, 1, -0.55): row 35, column 53.
        program.target.transform.position = new Vector3(1.23f, 1f, -0.57f);
        program.Frame("0 0");
        AssertLogged(2923, (float)Math.Sqrt(0.0008));

        // None within 100 units.
        program.target.transform.position = new Vector3(500f, 1f, 0f);
        program.Frame("0 0");
        AssertLogged(0, 100f);
    }

    void AssertLogged(int index, float distance)
    {
        Match last = Regex.Matches(log.ToString(), "min distance vertex index:  (\\d+)  min distance: (\\S+)").Last();
        Assert.Equal(index, int.Parse(last.Groups[1].Value));
        Assert.Equal(distance, float.Parse(last.Groups[2].Value), 4);
    }

    [Fact]
    public void CameraFollowKeepsItsOffsetInXAndZAndItsHeight()
    {
        Start("TacFollowAgent2");
        program.Frame("50 -50");
        AssertNear(new Vector3(1f, 1f, -1f), program.pad.transform.position);
        // It started at (5, 10, -4) above the pad at (0, 1, 0).
        AssertNear(new Vector3(6f, 10f, -5f), program.camera.transform.position);
    }

    [Fact]
    public void AdjustTrainingTimescaleKeysSetOrDoubleTheScale()
    {
        Start("TacFollowAgent2");
        try
        {
            for (int key = 1; key <= 9; key++)
            {
                program.Frame("0 0 Alpha" + key);
                Assert.Equal(key, Time.timeScale);
            }
            program.Frame("0 0 Alpha0");
            Assert.Equal(18f, Time.timeScale);
        }
        finally
        {
            Time.timeScale = 1f;
        }
    }
}
