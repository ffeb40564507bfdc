// The example's levels 0 and 2: host, join, the match, network planes, buildings.
using System.Linq;
using UnityEngine;
using Xunit;

public class NetworkTests
{
    /// <summary>
    /// Collects the texts of everything the last frame drew, in draw order, for assertions that
    /// depend on order.
    /// </summary>
    static string[] Texts()
    {
        return Host.Screen.Select(d => d.text).ToArray();
    }

    /// <summary>
    /// Starts level 2 fresh. Connecting before the load makes this instance a client, otherwise it
    /// hosts, and the plane it spawns is returned.
    /// </summary>
    static NetworkPlayerWarplane Match(bool client)
    {
        Host.Reset();
        Levels.Register();
        if (client)
        {
            Network.Connect("127.0.0.1", 25000);
        }
        Host.LoadLevel(2);
        Host.Frames(1);
        return Game.Find<NetworkPlayerWarplane>("NetworkWarplane(Clone)");
    }

    [Fact]
    public void HostingShowsAddressStatusAndPlayersThenStartsOrGoesBack()
    {
        Game.Load(0);
        Game.ClickOn("Create Server");
        // An extra connection gives the player table a second row, with ID 2 next to the server's
        // 0.
        Host.AddConnection();
        Host.Frames(1);
        Assert.Equal(new[] { "Provide IP adress to your friends", "127.0.0.1", "Connection status", "Server",
            "Player ID | Player IP adress | Ping", "0 | 127.0.0.1 | 0", "2 | 127.0.0.1 | 0" }, Texts().Where(t => !t.EndsWith("Part")).Skip(1).Take(7));
        // Back disconnects the server and returns to the choice screen. Hosting again and pressing
        // Start Game loads level 2.
        Game.ClickOn("Back");
        Host.Frames(1);
        Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
        Assert.Contains("Create Server", Texts());
        Game.ClickOn("Create Server");
        Host.Frames(1);
        Game.ClickOn("Start Game");
        Assert.Equal(2, Application.loadedLevel);
        // From a disconnected lobby, Back only reloads the lobby: after the log is cleared, its
        // sole line is the reload of level 0.
        Host.LoadLevel(0);
        Network.Disconnect();
        Host.Frames(1);
        Host.Output.Clear();
        Game.ClickOn("Back");
        Assert.Equal(new[] { "loaded level 0 (Lobby)" }, Host.Output);
    }

    [Fact]
    public void JoiningConnectsToThisMachineAndDisconnectsBackToTheAddress()
    {
        Game.Load(0);
        Game.ClickOn("Join to Server");
        Host.Frames(1);
        Assert.Contains("Put server IP adress here", Texts());
        Game.ClickOn("192.168.9.175");
        // Thirteen backspaces erase the 13-character default address before the new host is typed.
        // An unreachable host leaves the status at Disconnected and keeps the typed text.
        Host.Type(new string('\b', 13) + "no.such.host");
        Game.ClickOn("Connect to Server");
        Host.Frames(1);
        Assert.Contains("no.such.host", Texts());
        Assert.Contains("Disconnected", Texts());
        Game.ClickOn("no.such.host");
        // Twelve backspaces clear "no.such.host", which is 12 characters long. Connecting to this
        // machine then shows the waiting text and Client status.
        Host.Type(new string('\b', 12) + "127.0.0.1");
        Game.ClickOn("Connect to Server");
        Host.Frames(1);
        Assert.Contains("Wait while server starting the game", Texts());
        Assert.Contains("Client", Texts());
        // Disconnect returns to the address entry and keeps the last address.
        Game.ClickOn("Disconnect");
        Host.Frames(1);
        Assert.Contains("Put server IP adress here", Texts());
        Assert.Contains("127.0.0.1", Texts());
        Assert.Contains("Disconnected", Texts());
        Game.ClickOn("Back");
        Host.Frames(1);
        Assert.Contains("Join to Server", Texts());
    }

    [Fact]
    public void TheMatchSpawnsEachTeamsPlaneAndFollowsIt()
    {
        // The host spawns at x −50 and owns its NetworkView. The main camera's SmoothFollow
        // targets this plane and, after 50 frames, trails it by 5–25 units on z.
        NetworkPlayerWarplane red = Match(false);
        Assert.True(Network.isServer);
        Assert.Equal(-50, red.transform.position.x);
        Assert.True(red.GetComponent<NetworkView>().isMine);
        Assert.Same(red.transform, Game.Find<SmoothFollow>("Main Camera").target);
        Host.Frames(50);
        Camera camera = Camera.main;
        Assert.InRange(red.transform.position.z - camera.transform.position.z, 5, 25);
        // A client instead spawns at x 50, turned about 180° to face the other way.
        NetworkPlayerWarplane blue = Match(true);
        Assert.Equal(50, blue.transform.position.x);
        Assert.InRange(blue.transform.eulerAngles.y, 179, 181);
    }

    /// <summary>
    /// The host's side is the one at risk from RedBuilding and the client's from BlueBuilding.
    /// Losing an own building loses even when the other side's building is gone too, as the third
    /// case shows.
    /// </summary>
    [Theory]
    [InlineData(false, "BlueBuilding", InterfaceMode.Win)]
    [InlineData(false, "RedBuilding", InterfaceMode.Loose)]
    [InlineData(false, "RedBuilding BlueBuilding", InterfaceMode.Loose)]
    [InlineData(true, "RedBuilding", InterfaceMode.Win)]
    [InlineData(true, "BlueBuilding", InterfaceMode.Loose)]
    public void ATeamWinsWhenTheOtherTeamsBuildingsAreGone(bool client, string gone, InterfaceMode mode)
    {
        Match(client);
        foreach (string name in gone.Split(' '))
        {
            Object.Destroy(GameObject.Find(name));
        }
        // Object.Destroy takes effect at the end of the frame, so two frames pass before the
        // outcome is checked.
        Host.Frames(2);
        Assert.Equal(mode, UserInterface.Instance.Mode);
    }

    [Fact]
    public void ThePlaneShootsWhenReloadedAndWritesItsState()
    {
        NetworkPlayerWarplane plane = Match(false);
        // The engine sound starts once on spawn.
        Assert.Single(Host.Output, line => line == "speaker: engine");
        // A shot right after spawn is refused until the plane reloads. After 50 frames two quick
        // taps give only one rocket, so each shot starts a new reload.
        Host.Tap(KeyCode.Space);
        Assert.Null(GameObject.Find("Rocket(Clone)"));
        Host.Frames(50);
        Host.Tap(KeyCode.Space);
        Host.Tap(KeyCode.Space);
        Assert.Single(Object.FindObjectsOfType(typeof(Rocket)));
        Assert.True(Game.Find<Rocket>("Rocket(Clone)").isMine);
        Host.Frames(50);
        // Once reloaded, the on-screen shotRocket button fires as well.
        Game.ClickOn("shotRocket");
        Assert.Equal(2, Object.FindObjectsOfType(typeof(Rocket)).Length);
        // Host.Written returns what the plane serialised: position, rotation and speed in that
        // order. This is the same order Host.Feed supplies in the next test.
        object[] state = Host.Written(plane.GetComponent<NetworkView>());
        Assert.Equal(new object[] { plane.transform.position, plane.transform.rotation, plane.speed }, state);
    }

    [Fact]
    public void APlaneOfAnotherPlayerFollowsWhatItReceives()
    {
        NetworkPlayerWarplane mine = Match(false);
        // A copy owned by another connection stands in for a remote player. Its speed must equal
        // the received 650 exactly, while position and yaw move only part of the way toward z 100
        // and 90° within 100 frames.
        GameObject other = (GameObject)Object.Instantiate(mine.gameObject, new Vector3(0, 30, 0), Quaternion.identity);
        NetworkView view = other.GetComponent<NetworkView>();
        Host.SetOwner(view, Host.AddConnection());
        Host.Frames(1);
        Host.Feed(view, new Vector3(0, 30, 100), Quaternion.Euler(0, 90, 0), 650f);
        Host.Frames(100);
        Assert.Equal(650, other.GetComponent<NetworkPlayerWarplane>().speed);
        Assert.InRange(other.transform.position.z, 60, 100);
        Assert.InRange(other.transform.eulerAngles.y, 45, 90);
        // Space fires only the local plane, so just one rocket exists and the remote copy ignores
        // local input.
        Host.Tap(KeyCode.Space);
        Assert.Single(Object.FindObjectsOfType(typeof(Rocket)));
    }

    [Fact]
    public void SensorsFollowTheirContacts()
    {
        NetworkPlayerWarplane plane = Match(false);
        plane.speed = 0;
        // At height 1.5 the ground contact and both low sensors register, and at 30 none of them
        // do.
        plane.transform.position = new Vector3(-50, 1.5f, 0);
        Host.Frames(1);
        Assert.True(plane.onGround && plane.rearSensor && plane.frontSensor);
        Assert.False(plane.upFrontSensor);
        plane.transform.position = new Vector3(-50, 30, 0);
        Host.Frames(1);
        Assert.False(plane.onGround || plane.rearSensor || plane.frontSensor);
        // A NoCrash-tagged box sits just ahead of and above the plane. Touching it sets noCrash,
        // noTangage and upFrontSensor and keeps gravity off. Twenty frames at 700 carry the plane
        // past it, and the flags clear.
        GameObject soft = new GameObject("Soft");
        soft.tag = "NoCrash";
        soft.AddComponent<BoxCollider>().size = new Vector3(4, 4, 4);
        soft.transform.position = new Vector3(-50, 31, 5);
        plane.speed = 700;
        Host.Frames(1);
        Assert.True(plane.noCrash && plane.noTangage && plane.upFrontSensor);
        Assert.False(plane.rigidbody.useGravity);
        Host.Frames(20);
        Assert.False(plane.noCrash || plane.noTangage);
    }

    [Fact]
    public void ACrashAbove400ExplodesAndResetsAtTheSpawn()
    {
        NetworkPlayerWarplane plane = Match(false);
        // At speed 400 the plane reaches whatever lies ahead of z 285 without crashing, so gravity
        // stays off. At 700 from the same point it crashes: gravity turns on, the explosion emits,
        // the crash sound plays and the plane starts falling.
        plane.speed = 400;
        plane.transform.position = new Vector3(-50, 30, 285);
        Host.Frames(10);
        Assert.False(plane.rigidbody.useGravity);
        plane.speed = 700;
        plane.transform.position = new Vector3(-50, 30, 285);
        Host.Frames(20);
        Assert.True(plane.rigidbody.useGravity);
        Assert.True(plane.explosion.emit);
        Assert.Contains("speaker: crash", Host.Output);
        Assert.True(plane.transform.position.y < 29.9f);
        // 250 frames later it is back at the spawn: x −50, z 0, height 27–30, stopped and without
        // gravity. Vector3.Scale zeroes y so that x and z compare exactly.
        Host.Frames(250);
        Assert.Equal(new Vector3(-50, 0, 0), Vector3.Scale(plane.transform.position, new Vector3(1, 0, 1)));
        Assert.InRange(plane.transform.position.y, 27, 30);
        Assert.Equal(0, plane.speed);
        Assert.False(plane.rigidbody.useGravity);
    }

    [Fact]
    public void OwnRocketsDamageBuildingsUntilTheyFall()
    {
        NetworkPlayerWarplane plane = Match(false);
        building house = Game.Find<building>("BlueBuilding");
        // A rocket created directly, not fired by the plane, lands near the building without a
        // damage sound, so only the plane's own shots are counted.
        GameObject foreign = (GameObject)Object.Instantiate(plane.rocketPrefab, new Vector3(-50, 30, 270), Quaternion.identity);
        Host.Frames(30);
        Assert.DoesNotContain("speaker: damage", Host.Output);
        plane.transform.position = new Vector3(-50, 30, 200);
        for (int shot = 0; shot < 3; shot++)
        {
            Host.Frames(50);
            Host.Tap(KeyCode.Space);
            // The plane is put back at z 200 after each shot so every shot starts from the same
            // distance. After each frame the health bar must face the plane.
            plane.transform.position = new Vector3(-50, 30, 200);
            Host.Frames(1);
            Vector3 toPlane = (plane.transform.position - house.healthBar.position).normalized;
            Assert.InRange(Vector3.Dot(house.healthBar.forward, toPlane), 0.999f, 1.001f);
            // 2/3 health means one hit of three: green scale z 2/3 centred at 5/3, red 1/3 centred
            // at −5 + 5/3. These values fit a bar spanning −5..5.
            if (shot == 1)
            {
                Assert.Equal(new Vector3(0, 0, 2f / 3), house.HBGreen.localScale - new Vector3(1, 1, 0));
                Assert.Equal(5f / 3, house.HBGreen.localPosition.x, 4);
                Assert.Equal(1f / 3, house.HBRed.localScale.z, 4);
                Assert.Equal(-5 + 5f / 3, house.HBRed.localPosition.x, 4);
            }
        }
        Host.Frames(30);
        // The building falls after three hits: two damage sounds and one crash sound. Once
        // destroyed, the component compares equal to null.
        Assert.Equal(2, Host.Output.Count(line => line == "speaker: damage"));
        Assert.Equal(1, Host.Output.Count(line => line == "speaker: crash"));
        Assert.True(house == null);
    }
}
