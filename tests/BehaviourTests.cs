// Behaviours that no example level uses, each in a small scene of its own.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BehaviourTests
{
    /// <summary>
    /// A new GameObject registers itself with the engine. AddComponent adds any RequireComponent
    /// types and wakes the component before returning it.
    /// </summary>
    static T Make<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>
    /// Maps the 0 to 360 Euler range onto -180 to 180 so small tilts either way compare directly;
    /// for example, 358 gives -2.
    /// </summary>
    static float Signed(float angle)
    {
        return angle > 180 ? angle - 360 : angle;
    }

    [Fact]
    public void CameraRotatorRollsOneWayThenTheOtherThenLevelsAndStops()
    {
        Host.Reset();
        CameraRotator rotator = Make<CameraRotator>("Camera");
        rotator.Speed = 50;
        // The first frame lets the component start before Rotate is called, and the roll is
        // expected to set off a vibration, which Handheld.Vibrate prints.
        Host.Frames(1);
        rotator.Rotate();
        Assert.Contains("vibrate", Host.Output);
        float least = 0, most = 0;
        for (int i = 0; i < 40; i++)
        {
            Host.Frames(1);
            least = Mathf.Min(least, Signed(rotator.transform.eulerAngles.z));
            most = Mathf.Max(most, Signed(rotator.transform.eulerAngles.z));
        }
        // Within 40 frames the roll has to reach between -2 and -3 degrees one way and between 2
        // and 3 the other.
        Assert.InRange(least, -3, -2);
        Assert.InRange(most, 2, 3);
        // After ten more frames the roll must be over. The rotation then stays frozen for 20
        // frames, left within a degree of level.
        Host.Frames(10);
        Quaternion still = rotator.transform.rotation;
        Host.Frames(20);
        Assert.Equal(still, rotator.transform.rotation);
        Assert.InRange(Signed(still.eulerAngles.z), -1, 0.01f);
    }

    [Fact]
    public void RotateTurnsTheNeedleByItsValueAndHidesItOutsideZeroToOne()
    {
        Host.Reset();
        Rotate gauge = Make<Rotate>("Gauge");
        gauge.minAngle = -90;
        gauge.maxAngle = 90;
        gauge.currentValue = 0.75f;
        gauge.mainRect = new Rect(100, 100, 20, 80);
        gauge.rotatingObjectTexture = new Texture2D(1, 1) { name = "needle" };
        gauge.backgroundTexture = new Texture2D(1, 1) { name = "dial" };
        Host.Frames(1);
        // With minAngle -90 and maxAngle 90, a value of 0.75 is expected to put the needle at -90
        // + 0.75 * 180 = 45 degrees while the dial stays unrotated.
        Assert.Equal(0, Game.Drawn("dial").angle);
        Assert.Equal(45, Game.Drawn("needle").angle, 3);
        // A value above 1 hides the needle, but the dial is still drawn.
        gauge.currentValue = 1.5f;
        Host.Frames(1);
        Assert.NotNull(Game.Drawn("dial"));
        Assert.Null(Game.Drawn("needle"));
    }

    [Fact]
    public void RotatorsOrbitAPointOrSpinInPlaceOrAboutTheBoundsCentre()
    {
        Host.Reset();
        RotateAroundScript orbit = Make<RotateAroundScript>("Moon");
        orbit.RotatePoint = new GameObject("Earth").transform;
        orbit.transform.position = new Vector3(10, 0, 0);
        orbit.Speed = 90;
        RotatorScript spin = Make<RotatorScript>("Top");
        spin.Speed = 90;
        RotatorScript pivot = Make<RotatorScript>("Door");
        pivot.gameObject.AddComponent<Renderer>();
        // The mesh bounds centre, (5, 0, 0), becomes the pivot once BoundsCenterMode is set.
        Host.SetMesh(pivot.renderer, new Bounds(new Vector3(5, 0, 0), Vector3.one));
        pivot.BoundsCenterMode = true;
        pivot.Speed = 90;
        // At a time scale of 1, 50 frames of 0.02 s are one second. At 90 degrees per second that
        // is a quarter turn, which carries the moon about the origin from (10, 0, 0) to (0, 0,
        // -10).
        Host.Frames(50);
        Game.Near(new Vector3(0, 0, -10), orbit.transform.position);
        // After 100 frames, a half turn in all: the top stays at the origin with a yaw of 180. The
        // door, turned half round the pivot at x 5, moves from the origin to x 10.
        Host.Frames(50);
        Game.Near(Vector3.zero, spin.transform.position);
        Assert.InRange(spin.transform.eulerAngles.y, 179.9f, 180.1f);
        Game.Near(new Vector3(10, 0, 0), pivot.transform.position);
    }

    [Fact]
    public void SmoothFollow2DFollowsXAndYAndKeepsItsZ()
    {
        Host.Reset();
        SmoothFollow2D follow = Make<SmoothFollow2D>("Camera");
        follow.transform.position = new Vector3(0, 0, -10);
        follow.target = new GameObject("Hero").transform;
        follow.target.position = new Vector3(10, 5, 3);
        follow.damperX = 0.3f;
        follow.damperY = 0.3f;
        // After ten frames the camera must lie between start and target in x, so it moves
        // gradually, not in one jump.
        Host.Frames(10);
        Assert.InRange(follow.transform.position.x, 1, 9);
        Host.Frames(100);
        // After 110 frames it sits on the hero's x and y but keeps its own z of -10, not the
        // hero's 3.
        Game.Near(new Vector3(10, 5, -10), follow.transform.position);
    }

    [Fact]
    public void SteeringWheelTurnsWithTouchesWithinLimitsAndEasesBack()
    {
        Host.Reset();
        Interface.Reinit();
        // Angle is static, so it is zeroed both before and after the test.
        SteeringWheel.Angle = 0;
        SteeringWheel wheel = Make<SteeringWheel>("Wheel");
        wheel.texture = new Texture2D(1, 1) { name = "wheel" };
        Host.Frames(1);
        Host.SetTouches(new Touch { position = new Vector2(350, 250), deltaPosition = new Vector2(10, 0) });
        Host.Frames(5);
        // Five frames of a sideways touch add 10 degrees each, 50 in all.
        Assert.Equal(50, SteeringWheel.Angle);
        // A vertical drag at another spot is expected to bring the angle back to 0 within five
        // frames.
        Host.SetTouches(new Touch { position = new Vector2(450, 100), deltaPosition = new Vector2(0, 10) });
        Host.Frames(5);
        Assert.Equal(0, SteeringWheel.Angle);
        Host.SetTouches(new Touch { position = new Vector2(350, 250), deltaPosition = new Vector2(10, 0) });
        Host.Frames(100);
        // 100 frames at 10 degrees would reach 1000, so 710 is the expected limit. 710 is two
        // turns less 10 degrees, which is why the texture is drawn at -10.
        Assert.Equal(710, SteeringWheel.Angle);
        Assert.Equal(-10, Game.Drawn("wheel").angle, 2);
        // With no touches the wheel eases back, but after 100 frames it is still between 80 and
        // 100 degrees.
        Host.SetTouches();
        Host.Frames(100);
        Assert.InRange(SteeringWheel.Angle, 80, 100);
        SteeringWheel.Angle = 0;
    }

    [Fact]
    public void WaterScrollsItsTextureEveryPhysicsStep()
    {
        Host.Reset();
        GameObject water = new GameObject("Water");
        Renderer surface = water.AddComponent<Renderer>();
        water.AddComponent<WaterSimpleScript>().offestValue = new Vector2(0.01f, 0.02f);
        Host.Frames(10);
        // Ten steps of (0.01, 0.02) add up to (0.1, 0.2).
        Game.Near(new Vector2(0.1f, 0.2f), surface.material.mainTextureOffset);
        // With timeScale 0 the offset has to stay where it was.
        Time.timeScale = 0;
        Host.Frames(10);
        Game.Near(new Vector2(0.1f, 0.2f), surface.material.mainTextureOffset);
    }

    /// <summary>
    /// Builds a SplineMove scene with levels Level0 to the given level registered and that level
    /// loaded, since the result may depend on the level. The sphere template is marked as a prefab,
    /// so GameObject.Live is false for it and only its clones are counted.
    /// </summary>
    static SplineMove Spline(int level, bool preview)
    {
        Host.Reset();
        for (int i = 0; i <= level; i++)
        {
            Host.RegisterLevel("Level" + i, () => { });
        }
        Host.LoadLevel(level);
        SplineMove spline = Make<SplineMove>("Launcher");
        spline.target = new GameObject("Goal").transform;
        spline.target.position = new Vector3(10, 0, 0);
        spline.SpheresCount = 15;
        spline.displayPreview = preview;
        spline.spherePrefab = new GameObject("Sphere");
        Host.MarkPrefab(spline.spherePrefab);
        Host.Frames(1);
        return spline;
    }

    [Fact]
    public void SplineMoveArcsOverTheMidpointAndPlacesPreviewSpheres()
    {
        SplineMove spline = Spline(0, true);
        // The arc peaks at a quarter of the 10-unit distance, so the midpoint is (5, 2.5, 0).
        Assert.Equal(new Vector3(5, 2.5f, 0), spline.curve.GetPoint(0.5f));
        GameObject[] spheres = GameObject.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(g => g.name == "Sphere(Clone)").ToArray();
        Assert.Equal(15, spheres.Length);
        // Until the preview is shown, all 15 clones are parked at (-9999, -9999, -9999).
        Assert.All(spheres, s => Assert.Equal(new Vector3(-9999, -9999, -9999), s.transform.position));
        spline.ShowPreview();
        Host.Frames(1);
        Game.Near(spline.curve.GetPoint(14 / 15f), spheres[14].transform.position);
        // Moving the goal to x 20 doubles the arc, giving a midpoint of (10, 5, 0), and the shown
        // spheres follow the new curve.
        spline.target.position = new Vector3(20, 0, 0);
        Host.Frames(1);
        Assert.Equal(new Vector3(10, 5, 0), spline.curve.GetPoint(0.5f));
        Game.Near(spline.curve.GetPoint(14 / 15f), spheres[14].transform.position);
        spline.HidePreview();
        Assert.Equal(new Vector3(-9999, -9999, -9999), spheres[14].transform.position);
        // On level 5 without a preview, the count set to 15 is replaced by 40.
        Assert.Equal(40, Spline(5, false).SpheresCount);
    }

    [Fact]
    public void LevelLoaderLoadsTheNextLevelTheBlockingWay()
    {
        Game.Load(0);
        // From level 0, LoadLevel(0) is expected to load level 1 once the frame ends. LoadLevel(2)
        // asks for level 3, which is not registered, so an error is logged and level 1 stays
        // loaded.
        LevelLoader.LoadLevel(0);
        Host.Frames(1);
        Assert.Equal(1, Application.loadedLevel);
        LevelLoader.LoadLevel(2);
        Host.Frames(1);
        Assert.Equal(1, Application.loadedLevel);
        Assert.Contains(Host.Output, line => line.StartsWith("error: Level 3 couldn't be loaded"));
    }

    [Fact]
    public void RandomPicksComeFromTheItemsAndOutOfRangeIsNull()
    {
        Host.Reset();
        int[] items = { 1, 2, 3 };
        HashSet<int> seen = new HashSet<int>();
        for (int i = 0; i < 100; i++)
        {
            // Drawing from three items 200 times makes missing one very unlikely, about 3 *
            // (2/3)^200.
            seen.Add(items.Rnd());
            seen.Add(new List<int>(items).Rnd());
        }
        Assert.Equal(new[] { 1, 2, 3 }, seen.OrderBy(i => i));
        Assert.ThrowsAny<System.Exception>(() => new int[0].Rnd());
        // Get returns null instead of throwing for an index outside the array, and GetRandom
        // returns null for an empty one.
        RandomFactory factory = new RandomFactory { Objects = new[] { new GameObject("A"), new GameObject("B") } };
        Assert.Equal("B", factory.Get(1).name);
        Assert.Null(factory.Get(2));
        Assert.Null(factory.Get(-1));
        Assert.Contains(factory.GetRandom().name, new[] { "A", "B" });
        factory.Objects = new GameObject[0];
        Assert.Null(factory.GetRandom());
    }

    [Fact]
    public void XmlNodesFollowPathsAndListsPushAndPop()
    {
        XMLNode first = new XMLNode(), second = new XMLNode(), a = new XMLNode(), root = new XMLNode();
        first["name"] = "first";
        second["name"] = "second";
        XMLNodeList items = new XMLNodeList();
        // Push returns the list's new count.
        Assert.Equal(1, items.Push(first));
        Assert.Equal(2, items.Push(second));
        a["item"] = items;
        root["a"] = a;
        // Path parts are separated by '>' and a number indexes a list. Parts after a string value
        // are ignored, as the next lookup shows.
        Assert.Equal("second", root.GetValue("a>item>1>name"));
        Assert.Equal("first", root.GetValue("a>item>0>name>ignored"));
        Assert.Same(items, root.GetNodeList("a>item"));
        Assert.Same(first, root.GetNode("a>item>0"));
        // A path that ends on a string rather than a node gives null from GetNode.
        Assert.Null(root.GetNode("a>item>0>name"));
        Assert.Same(second, items.Pop());
        Assert.Single(items);
        items.Pop();
        // Popping an empty list throws.
        Assert.ThrowsAny<System.Exception>(() => items.Pop());
    }
}
