/*
 * Checks the level tools, blops, ball tail, effects and splatter scripts on small scenes built by
 * hand. Inactive makes disabled objects so components can be added and their fields set before
 * SetActive(true) runs their start-up code. Engine.Step, Engine.Run and Click then advance frames.
 * Positions and rotations are compared with the results that the given spacing, offsets and layers
 * should produce.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The level tools, blops, ball and effect scripts, each on a small scene of its own.
public class PartTests : Test
{
    static GameObject Inactive(string name)
    {
        GameObject g = new GameObject(name);
        g.SetActive(false);
        return g;
    }

    [Fact]
    public void LineSpacingMakesTwelveLinesAndRepositionSpreadsTheGivenOnes()
    {
        GameObject block = Inactive("Block");
        LineSpacing spacing = block.AddComponent<LineSpacing>();
        spacing.autoGenerate = true;
        spacing.prefab = new GameObject("Line") { tag = "Line" };
        // The prefab's parent is inactive, so the tag search below finds only the twelve generated
        // lines.
        spacing.prefab.transform.SetParent(Inactive("Prefabs").transform);
        block.SetActive(true);
        Transform[] lines = GameObject.FindGameObjectsWithTag("Line").Select(l => l.transform).ToArray();
        Assert.Equal(12, block.transform.childCount);
        Assert.Equal(11 * 8f / 12 + spacing.lineHeight / 2, lines[11].localPosition.y, 4);
        Assert.Equal(Quaternion.Euler(Vector3.up * 11 * -15), lines[11].localRotation);
        spacing.lines = lines.Take(4).ToArray();
        spacing.Reposition();
        Assert.Equal(3 * 2 + spacing.lineHeight / 2, lines[3].localPosition.y, 4);
        Assert.Equal(Quaternion.Euler(Vector3.up * 3 * -45), lines[3].localRotation);
    }

    [Fact]
    public void BlockRotationTurnsEachBlockByItsIndex()
    {
        BlockRotation rotation = new GameObject("Tower").AddComponent<BlockRotation>();
        rotation.rotationOffset = 30;
        rotation.blocks = new[] { new GameObject("0").transform, new GameObject("1").transform, new GameObject("2").transform };
        rotation.Rotate();
        // Block index 2 times the 30-degree offset gives 60 degrees.
        Assert.Equal(Quaternion.Euler(Vector3.up * 60), rotation.blocks[2].rotation);
    }

    [Fact]
    public void PainterMakesAnUncutableBlopCutable()
    {
        GameObject painter = new GameObject("Painter");
        painter.AddComponent<Rigidbody>();
        painter.AddComponent<Collider>();
        painter.AddComponent<BladePainter>();
        GameObject blop = new GameObject("Blop") { tag = "Uncutable" };
        blop.AddComponent<Collider>();
        blop.AddComponent<MeshRenderer>();
        // One step lets the painter's collider meet the blop.
        Engine.Step();
        Assert.Equal("Cutable", blop.tag);
        Assert.Equal("Blop Default", blop.GetComponent<MeshRenderer>().material.name);
    }

    [Theory]
    [InlineData("Cutable", "blop")]
    [InlineData("Uncutable", null)]
    public void OnlyCutableBlopsWobble(string tag, string state)
    {
        GameObject blop = Inactive("Blop");
        blop.tag = tag;
        // The animator is assigned before activation so the blop's start-up code can use it.
        Animator anim = blop.AddComponent<Blop>().anim = blop.AddComponent<Animator>();
        blop.SetActive(true);
        // A cutable blop starts state "blop" at a time in 0..1 with a speed of 1 to 2.5; an
        // uncutable one starts no state.
        Assert.Equal(state, anim.state);
        Assert.InRange(anim.stateTime, 0, 1);
        Assert.InRange(anim.GetFloat("speed"), state == null ? 0 : 1, 2.5f);
    }

    [Fact]
    public void TailTopFollowsTheBallAndItsBottomEasesAfter()
    {
        GameObject tail = Inactive("Tail");
        LineRenderer line = tail.AddComponent<LineRenderer>();
        Transform ball = tail.AddComponent<BallTail>().ball = new GameObject("Ball").transform;
        tail.SetActive(true);
        ball.position = new Vector3(1, -10, 0);
        Engine.Step();
        Assert.Equal(-10, line.GetPosition(0).y);
        // The top point jumps to the ball at -10, while the bottom moves only to -0.5 in one step.
        Assert.Equal(-0.5f, line.GetPosition(1).y, 4);
    }

    [Fact]
    public void EffectsStopAfterTheirDurationTurnAroundTheCentreAndDeleteAfterTheDelay()
    {
        GameObject effect = new GameObject("Effect");
        effect.AddComponent<CFX_AutoStopLoopedEffect>();
        CFX_Demo_Translate move = effect.AddComponent<CFX_Demo_Translate>();
        ParticleSystem particles = effect.GetComponent<ParticleSystem>();
        particles.Play();
        CFX_Demo_RotateCamera camera = new GameObject("Camera").AddComponent<CFX_Demo_RotateCamera>();
        camera.transform.position = new Vector3(10, 0, 0);
        camera.rotationCenter = new GameObject("Centre").transform;
        new GameObject("Doomed").AddComponent<WFX_Demo_DeleteAfterDelay>();
        // At 2.4 s the effect still plays and the delayed object is deleted; by 2.6 s the effect
        // and the mover have stopped; by 3.0 s the mover is at x 2.5 and the camera has swung from
        // x 10 round to z -10.
        Engine.Run(2.4f);
        Assert.True(particles.isPlaying);
        Assert.Null(GameObject.Find("Doomed"));
        Engine.Run(0.2f);
        Assert.False(particles.isPlaying || move.enabled);
        Engine.Run(0.4f);
        Assert.Equal(2.5f, effect.transform.position.x, 1);
        Assert.Equal(-10, camera.transform.position.z, 3);
    }

    // A camera, a wall on the splatter layer and the script under test with its splatter prefab.
    static T Splatters<T>() where T : MonoBehaviour
    {
        // The camera at z -10 looks at the z = 0 plane, and the mask 1 << 8 selects only the
        // wall's layer 8.
        new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        Collider2D wall = new GameObject("Wall") { layer = 8 }.AddComponent<Collider2D>();
        wall.transform.position = new Vector3(5, 0, 0);
        GameObject splatter = new GameObject("Splatter") { tag = "Splatter" };
        splatter.transform.SetParent(Inactive("Prefabs").transform);
        GameObject script = Inactive("Script");
        script.AddComponent<LineRenderer>();
        T t = script.AddComponent<T>();
        // splatter is a public field and splatterLayer a private one, so they are set by
        // reflection.
        typeof(T).GetField("splatter").SetValue(t, splatter.AddComponent<Splatter>());
        typeof(T).GetField("splatterLayer", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(t, new LayerMask { value = 1 << 8 });
        script.SetActive(true);
        return t;
    }

    static void Click(float x, float y)
    {
        // Sets the mouse position, presses button 0 and runs one frame so the script sees the
        // click.
        Input.mousePosition = new Vector3(x, y, 0);
        Engine.Press(0);
        Engine.Step();
    }

    [Fact]
    public void ShooterAimsAtTheMouseAndAClickSplattersWhereTheRayHits()
    {
        Shooter shooter = Splatters<Shooter>();
        shooter.transform.position = Vector3.up;
        Click(500, 0);
        // The aim line ends on the wall at x 5, and the splatter lands half a unit in front of it.
        Assert.Equal(5, shooter.GetComponent<LineRenderer>().GetPosition(1).x);
        Assert.Equal(4.5f, Object.FindObjectOfType<Splatter>().transform.position.x, 4);
    }

    [Fact]
    public void TapOnTheSplatterLayerSplattersAndATapElsewhereDoesNot()
    {
        Splatters<SplashOnTap>();
        Click(500, 30);
        // The tap at (500, 30) hits the layer at y 0.3; the tap at (0, 1000) misses it, so only
        // one splatter exists.
        Assert.Equal(0.3f, Object.FindObjectOfType<Splatter>().transform.position.y, 4);
        Click(0, 1000);
        Assert.Single(GameObject.FindGameObjectsWithTag("Splatter"));
    }
}
