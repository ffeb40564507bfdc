// The example's level 1: fly, fire rockets, collect targets; then the flight rules.
using UnityEngine;
using Xunit;

public class FlightTests
{
    /// <summary>
    /// Loads level 1 through Game.Load, which also runs one frame, and returns the warplane
    /// component, so each test starts from the level's spawn state.
    /// </summary>
    static PlayerRocketWarplane Plane()
    {
        Game.Load(1);
        return Game.Find<PlayerRocketWarplane>("Warplane");
    }

    /// <summary>
    /// Maps Unity's 0–360 Euler angles to −180..180 so that small tilts below level compare as
    /// negative: 350 gives −10, 30 stays 30, and exactly 180 stays 180.
    /// </summary>
    static float Signed(float angle)
    {
        return angle > 180 ? angle - 360 : angle;
    }

    [Fact]
    public void HoldingLeftControlFliesFasterAndFarther()
    {
        PlayerRocketWarplane plane = Plane();
        // Left Control throttles up: after 100 frames the speed must sit in 800–805 with the plane
        // more than 75 units along z. Left Shift for 300 frames then brings it down to about
        // 95–100.
        Host.Press(KeyCode.LeftControl);
        Host.Frames(100);
        Assert.InRange(plane.speed, 800, 805);
        Assert.True(plane.transform.position.z > 75);
        Host.Release(KeyCode.LeftControl);
        Host.Press(KeyCode.LeftShift);
        Host.Frames(300);
        Assert.InRange(plane.speed, 95, 100.1f);
    }

    [Fact]
    public void OnScreenThrottleButtonsWorkEverywhere()
    {
        PlayerRocketWarplane plane = Plane();
        // On Android the on-screen throttle buttons are drawn, and holding 10 px inside each
        // button's rect presses it.
        Host.SetPlatform(RuntimePlatform.Android);
        Rect up = Game.Drawn("moveUp").rect;
        Host.Hold(up.x + 10, up.y + 10);
        Host.Frames(20);
        Assert.True(plane.speed > 760);
        Rect down = Game.Drawn("moveDown").rect;
        Host.Hold(down.x + 10, down.y + 10);
        Host.Frames(40);
        Assert.True(plane.speed < 650);
        // Releases the held pointer so the down button stops being pressed.
        Host.Drop();
    }

    [Fact]
    public void SpeedDriftsTo700WithoutThrottleAndLiftFollowsIt()
    {
        PlayerRocketWarplane plane = Plane();
        // Without throttle, nearby speeds drift back to 700: both 650 and 760 read exactly 700
        // after 30 frames, and lift is then 0.
        plane.speed = 650;
        Host.Frames(30);
        Assert.Equal(700, plane.speed);
        plane.speed = 760;
        Host.Frames(30);
        Assert.Equal(700, plane.speed);
        Assert.Equal(0, plane.upLift);
        // At 500 the speed is left alone and lift turns to −5, so below the drift range the plane
        // sinks.
        plane.speed = 500;
        Host.Frames(10);
        Assert.Equal(500, plane.speed);
        Assert.Equal(-5, plane.upLift);
        Host.Press(KeyCode.LeftControl);
        Host.Frames(70);
        // After 70 frames of throttle the lift has reached 5, and over the next 50 frames the
        // height must rise by 5 ± 0.1.
        float y = plane.transform.position.y;
        Host.Frames(50);
        Assert.Equal(5, plane.upLift);
        Assert.InRange(plane.transform.position.y - y, 4.9f, 5.1f);
    }

    [Fact]
    public void PitchAndBankStayWithinLimitsAndLevelBack()
    {
        PlayerRocketWarplane plane = Plane();
        Host.Press(KeyCode.UpArrow);
        Host.Press(KeyCode.RightArrow);
        float pitch = 0, bank = 0;
        // Samples every frame and keeps the largest pitch and bank, because the angles may
        // overshoot and then settle. Bank is negated because rolling right drives the signed z
        // angle negative.
        for (int i = 0; i < 100; i++)
        {
            Host.Frames(1);
            pitch = Mathf.Max(pitch, Signed(plane.transform.eulerAngles.x));
            bank = Mathf.Max(bank, -Signed(plane.transform.eulerAngles.z));
        }
        Assert.InRange(pitch, 30, 80);
        Assert.InRange(bank, 30, 70.5f);
        Host.Release(KeyCode.UpArrow);
        Host.Release(KeyCode.RightArrow);
        // With both keys released, 150 frames must bring pitch and roll back within 1.5° of level.
        Host.Frames(150);
        Assert.InRange(Signed(plane.transform.eulerAngles.x), -1.5f, 1.5f);
        Assert.InRange(Signed(plane.transform.eulerAngles.z), -1.5f, 1.5f);
    }

    [Fact]
    public void OnTheGroundThePlaneYawsSlowlyNeverPitchesAndMayStop()
    {
        PlayerRocketWarplane plane = Plane();
        // With onGround forced at speed 600, Up is ignored: pitch stays within 0.01° and height is
        // unchanged to 3 decimals. Right turns the nose to about 30° in 50 frames.
        plane.onGround = true;
        plane.speed = 600;
        float y = plane.transform.position.y;
        Host.Press(KeyCode.UpArrow);
        Host.Press(KeyCode.RightArrow);
        Host.Frames(50);
        Assert.InRange(plane.transform.eulerAngles.y, 29, 31);
        Assert.InRange(Signed(plane.transform.eulerAngles.x), -0.01f, 0.01f);
        Assert.Equal(y, plane.transform.position.y, 3);
        // Braking with Left Shift on the ground must bring the speed down to exactly 0.
        Host.Press(KeyCode.LeftShift);
        Host.Frames(150);
        Assert.Equal(0, plane.speed);
    }

    [Fact]
    public void SensorsTiltTheNoseOnlyUnder605()
    {
        PlayerRocketWarplane plane = Plane();
        plane.speed = 500;
        plane.onGround = true;
        // At 500 on the ground the rear sensor raises the nose to about 20°. Switching to the
        // front sensor levels it again, and at 700 the nose stays level.
        plane.rearSensor = true;
        Host.Frames(50);
        Assert.InRange(Signed(plane.transform.eulerAngles.x), 19, 21);
        plane.rearSensor = false;
        plane.frontSensor = true;
        Host.Frames(50);
        Assert.InRange(Signed(plane.transform.eulerAngles.x), -1, 1);
        plane.speed = 700;
        Host.Frames(50);
        Assert.InRange(Signed(plane.transform.eulerAngles.x), -1, 1);
    }

    [Fact]
    public void APhoneFliesByTiltAndTheRotorSpins()
    {
        PlayerRocketWarplane plane = Plane();
        Quaternion rotor = plane.rotor.localRotation;
        Host.SetPlatform(RuntimePlatform.Android);
        // Tilt plus the Right arrow must put the yaw in 20–30° after 25 frames while pitch stays
        // near 0. The rotor's local rotation must also differ from its value before these frames.
        Host.Tilt(new Vector3(0.5f, -0.5f, 0));
        Host.Press(KeyCode.RightArrow);
        Host.Frames(25);
        Assert.InRange(plane.transform.eulerAngles.y, 20, 30);
        Assert.InRange(Signed(plane.transform.eulerAngles.x), -0.5f, 0.5f);
        Assert.NotEqual(rotor, plane.rotor.localRotation);
    }

    [Fact]
    public void SpaceFiresARocketThatExplodesOnTheFirstTarget()
    {
        Plane();
        // The rocket must already exist right after the tap, before any frame runs.
        Host.Tap(KeyCode.Space);
        Assert.NotNull(GameObject.Find("Rocket(Clone)"));
        Host.Frames(30);
        Assert.Contains("speaker: rocket", Host.Output);
        Assert.Null(GameObject.Find("Rocket(Clone)"));
        GameObject explosion = GameObject.Find("Explosion(Clone)");
        Assert.True(explosion.transform.position.z > 50);
        Host.Frames(55);
        // Uses == instead of Assert.Null because Unity's overloaded equality reports a destroyed
        // object as null while the C# reference is still set.
        Assert.True(explosion == null);
    }

    [Fact]
    public void ARocketSpeedsUpToMaxSpeedAndIsRemovedPast5000()
    {
        PlayerRocketWarplane plane = Plane();
        // The rocket is spawned high at 4000 and pitched −90° about x so it flies straight up.
        // After 150 frames its vertical velocity must have levelled off at 300–310.
        GameObject rocket = (GameObject)Object.Instantiate(plane.rocketPrefab, new Vector3(0, 4000, 0), Quaternion.Euler(-90, 0, 0));
        Host.Frames(150);
        Assert.InRange(rocket.GetComponent<Rigidbody>().velocity.y, 300, 310);
        Host.Frames(200);
        Assert.True(rocket == null);
    }

    [Fact]
    public void FlyingIntoTheTargetsCountsThemAndWins()
    {
        PlayerRocketWarplane plane = Plane();
        Collectioner collectioner = plane.GetComponent<Collectioner>();
        // Level 1's targets lie on the starting path. After 100 frames the first is collected:
        // count 1, "1/3" on screen, and Target1 replaced by an explosion. 250 more frames collect
        // all three and switch the interface to Win.
        Host.Frames(100);
        Assert.Equal(1, collectioner.CurrentCount);
        Assert.NotNull(Game.Drawn("1/3"));
        Assert.Null(GameObject.Find("Target1"));
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Host.Frames(250);
        Assert.Equal(3, collectioner.TotalCount);
        Assert.NotNull(Game.Drawn("3/3"));
        Assert.Equal(InterfaceMode.Win, UserInterface.Instance.Mode);
    }

    [Fact]
    public void NoTaggedTargetsWinsAtOnce()
    {
        // Repeats Game.Load without its trailing frame, so the targets are untagged before the
        // first frame counts them. One frame later the total is 0 and the level is already won.
        Host.Reset();
        Levels.Register();
        Host.LoadLevel(1);
        foreach (GameObject target in GameObject.FindGameObjectsWithTag("Target"))
        {
            target.tag = "Untagged";
        }
        Host.Frames(1);
        Assert.Equal(0, Game.Find<Collectioner>("Warplane").TotalCount);
        Assert.Equal(InterfaceMode.Win, UserInterface.Instance.Mode);
    }
}
