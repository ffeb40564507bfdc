/*
 * The build settings: the three levels of the game, built in code from the real scripts, the way
 * Unity's scenes hold them. Level 0 the lobby, 1 the flight level, 2 the network match.
 */
using UnityEngine;

public static class Levels
{
    public const int PlaneLayer = 8;
    public const int RocketLayer = 9;

    /// <summary>
    /// The order of these calls has to match the numbers the levels are loaded by: Program loads 0
    /// first as the lobby, the lobby's loader is given 2 for the match, and AddInterface is passed
    /// 1 from Flight and 2 from Match.
    /// </summary>
    public static void Register()
    {
        Host.RegisterLevel("Lobby", Lobby);
        Host.RegisterLevel("Flight", Flight);
        Host.RegisterLevel("Match", Match);
    }

    /// <summary>
    /// The as-cast gives null when no file matches or the asset found is not a Texture2D, and that
    /// null goes into the script field unchecked.
    /// </summary>
    static Texture2D Image(string path)
    {
        return Resources.Load("Images/" + path) as Texture2D;
    }

    static AudioClip Sound(string name)
    {
        return Resources.Load("Sounds/" + name) as AudioClip;
    }

    /// <summary>
    /// Makes an empty child on the parent's layer, so a plane's sensors sit on PlaneLayer too. The
    /// parent is set before localPosition, so the offset is taken relative to the parent. Fit,
    /// Sensor and Building use this for the rotor, the sensors and the health bars.
    /// </summary>
    static Transform Child(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject child = new GameObject(name);
        child.layer = parent.layer;
        child.transform.parent = parent.transform;
        child.transform.localPosition = localPosition;
        return child.transform;
    }

    /// <summary>
    /// A static obstacle: a GameObject with only a BoxCollider of the given size and no Rigidbody.
    /// It is used for the targets, the buildings and the ground.
    /// </summary>
    static GameObject Box(string name, Vector3 position, Vector3 size)
    {
        GameObject box = new GameObject(name);
        box.transform.position = position;
        box.AddComponent<BoxCollider>().size = size;
        return box;
    }

    public static void Lobby()
    {
        GameObject loaderObject = new GameObject("Loader");
        loaderObject.AddComponent<NetworkView>();
        NetworkLoader loader = loaderObject.AddComponent<NetworkLoader>();
        // 2 is the Match level in the order set by Register.
        loader.nextSceneID = 2;
        loader.textStyle.fontSize = 24;
        loader.textStyle.normal.textColor = Color.white;
        loader.smallTextStyle.fontSize = 16;
        loader.smallTextStyle.normal.textColor = Color.white;
        loader.leftButtonPart = Image("Lobby/leftButtonPart");
        loader.middleButtonPart = Image("Lobby/middleButtonPart");
        loader.rightButtonPart = Image("Lobby/rightButtonPart");
        loader.rightCreateButtonPart = Image("Lobby/rightCreateButtonPart");
        loader.rightJoinButtonPart = Image("Lobby/rightJoinButtonPart");
        loader.backgroundTexture = Image("Lobby/background");
        loader.bannerTexture = Image("Interface/UI/banner");

        new GameObject("SocialButtons").AddComponent<SocialButtons>();
        new GameObject("FadeIn").AddComponent<FadeIn>();
        // A new Music object is built each time the lobby loads. MusicPlayer.Awake destroys it
        // while one kept from an earlier load is still live, so only one player runs across
        // levels.
        new GameObject("Music").AddComponent<MusicPlayer>();
    }

    public static void Flight()
    {
        // IgnoreLayerCollision is a physics-wide setting, not part of the scene, so rockets then
        // pass through every plane, the one that fired them included.
        Physics.IgnoreLayerCollision(PlaneLayer, RocketLayer);
        // The explosion template is made first because both the rocket template and the
        // Collectioner take it.
        GameObject explosion = Explosion();

        GameObject plane = new GameObject("Warplane");
        plane.layer = PlaneLayer;
        // The plane starts 50 up with gravity off, so its height changes only when something moves
        // it.
        plane.transform.position = new Vector3(0, 50, 0);
        plane.AddComponent<Rigidbody>().useGravity = false;
        plane.AddComponent<BoxCollider>().size = new Vector3(6, 2, 6);
        PlayerRocketWarplane warplane = plane.AddComponent<PlayerRocketWarplane>();
        Fit(warplane);
        warplane.rocketPrefab = Rocket(explosion);
        Collectioner collectioner = plane.AddComponent<Collectioner>();
        // ObjectTag matches the tag given to the three target boxes below.
        collectioner.ObjectTag = "Target";
        collectioner.Explosion = explosion;
        collectioner.ShowInfo = true;

        // Three 10-unit targets in a line along +z from the plane's start, at its height: i = 1,
        // 2, 3 gives z = 60, 120 and 180, all at y = 50.
        for (int i = 1; i <= 3; i++)
        {
            Box("Target" + i, new Vector3(0, 50, 60 * i), new Vector3(10, 10, 10)).tag = "Target";
        }
        // Centred at y = -0.5 with height 1, the ground's top lies at y = 0, 50 below the plane;
        // 4000 across reaches 2000 units each way.
        Box("Ground", new Vector3(0, -0.5f, 0), new Vector3(4000, 1, 4000));
        MainCamera(plane.transform);
        AddInterface(1);
    }

    public static void Match()
    {
        // Set again here because the match can be loaded straight from the lobby without Flight
        // ever running.
        Physics.IgnoreLayerCollision(PlaneLayer, RocketLayer);
        GameObject controllerObject = new GameObject("GameController");
        NetworkGameController controller = controllerObject.AddComponent<NetworkGameController>();
        // The camera gets no target yet: its position stays at the default and
        // SmoothFollow.LateUpdate returns at once until a target is set. The controller keeps the
        // SmoothFollow as sf.
        controller.sf = MainCamera(null);
        // Spawns face each other along z: red at z = 0 facing +z, blue 600 away, turned 180
        // degrees about y to face -z.
        controller.spawnRedTeam = new GameObject("RedSpawn").transform;
        controller.spawnRedTeam.position = new Vector3(-50, 30, 0);
        controller.spawnBlueTeam = new GameObject("BlueSpawn").transform;
        controller.spawnBlueTeam.position = new Vector3(50, 30, 600);
        controller.spawnBlueTeam.rotation = Quaternion.Euler(0, 180, 0);
        // The templates are built inside out: the explosion, then the rocket that uses it, then
        // the network plane that fires that rocket.
        controller.WarplanePrefab = NetworkPlane(Rocket(Explosion()));
        // Both buildings stand midway at z = 300, red at x = 50 and blue at x = -50, each on the
        // side opposite its own team's spawn x.
        controller.RedTeamBuildings = new Transform[] { Building("RedBuilding", new Vector3(50, 30, 300), controller) };
        controller.BlueTeamBuildings = new Transform[] { Building("BlueBuilding", new Vector3(-50, 30, 300), controller) };
        // Centred at z = 300, the ground reaches 2000 units either side of the midline and covers
        // both spawns.
        Box("Ground", new Vector3(0, -0.5f, 300), new Vector3(4000, 1, 4000));
        AddInterface(2);
    }

    /// <summary>
    /// Shared set-up for both plane scripts, which the call sites show derive from PlayerWarplane.
    /// The rotor child sits at z = 3, the front face of the plane's 6-unit-deep collider.
    /// </summary>
    static void Fit(PlayerWarplane warplane)
    {
        warplane.speed = 700;
        warplane.minTangageSpeed = 300;
        warplane.rotor = Child(warplane.gameObject, "Rotor", new Vector3(0, 0, 3));
        warplane.moveUpTexture = Image("Controls/moveUp");
        warplane.moveDownTexture = Image("Controls/moveDown");
    }

    static GameObject Explosion()
    {
        GameObject explosion = new GameObject("Explosion");
        explosion.AddComponent<LifetimeDestroyer>().LifeTime = 1;
        Host.MarkPrefab(explosion);
        return explosion;
    }

    /// <summary>
    /// Builds a rocket template on RocketLayer with gravity off and a 1 by 1 by 2 collider, long
    /// along z. Each call builds a new one, tied to the explosion passed in.
    /// </summary>
    static GameObject Rocket(GameObject explosion)
    {
        GameObject rocket = new GameObject("Rocket");
        rocket.layer = RocketLayer;
        rocket.AddComponent<Rigidbody>().useGravity = false;
        rocket.AddComponent<BoxCollider>().size = new Vector3(1, 1, 2);
        rocket.AddComponent<AudioSource>().clip = Sound("rocket");
        Rocket script = rocket.AddComponent<Rocket>();
        script.maxSpeed = 300;
        script.acceleration = 10000;
        script.explosionPrefab = explosion;
        Host.MarkPrefab(rocket);
        return rocket;
    }

    /// <summary>
    /// Builds the camera tagged MainCamera, which is the tag Camera.main looks for. With a target,
    /// the start point uses the same 10 back and 5 up as SmoothFollow's defaults, so it begins at
    /// rest: the Flight plane at (0, 50, 0) facing +z gives (0, 55, -10).
    /// </summary>
    static SmoothFollow MainCamera(Transform target)
    {
        GameObject cameraObject = new GameObject("Main Camera");
        cameraObject.tag = "MainCamera";
        cameraObject.AddComponent<Camera>();
        if (target != null)
        {
            cameraObject.transform.position = target.position - target.forward * 10 + Vector3.up * 5;
        }
        SmoothFollow follow = cameraObject.AddComponent<SmoothFollow>();
        follow.target = target;
        return follow;
    }

    /// <summary>
    /// Builds the fireworks template handed over as salutPrefab, then the level's interface with
    /// its level number and win and lose sounds.
    /// </summary>
    static void AddInterface(int levelNumber)
    {
        GameObject salut = new GameObject("Salut");
        salut.AddComponent<SpriteRenderer>();
        salut.AddComponent<SalutSprite>();
        Host.MarkPrefab(salut);

        UserInterface ui = new GameObject("Interface").AddComponent<UserInterface>();
        ui.LevelNumber = levelNumber;
        ui.CompletedLevelStore = true;
        ui.ShowFireworks = true;
        ui.salutPrefab = salut;
        ui.cupDelay = 0.2f;
        ui.WinSound = Sound("win");
        ui.LooseSound = Sound("loose");
    }

    /// <summary>
    /// The same body as the Flight plane, plus engine sound, a NetworkView, a particle emitter kept
    /// off for the explosion, and five sensor children.
    /// </summary>
    static GameObject NetworkPlane(GameObject rocket)
    {
        GameObject plane = new GameObject("NetworkWarplane");
        plane.layer = PlaneLayer;
        plane.AddComponent<Rigidbody>().useGravity = false;
        plane.AddComponent<BoxCollider>().size = new Vector3(6, 2, 6);
        plane.AddComponent<AudioSource>().clip = Sound("engine");
        plane.AddComponent<NetworkView>();
        ParticleEmitter emitter = plane.AddComponent<ParticleEmitter>();
        emitter.enabled = false;
        emitter.emit = false;
        NetworkPlayerWarplane warplane = plane.AddComponent<NetworkPlayerWarplane>();
        Fit(warplane);
        warplane.shotRocketTexture = Image("Controls/shotRocket");
        warplane.rocketPrefab = rocket;
        warplane.explosion = emitter;
        warplane.crash = Sound("crash");

        // The body's faces lie at y = ±1 and z = ±3. Ground sits just below the bottom, and rear
        // and front sit low just past the ends at z = ∓3.5. Up-front sits above the nose, and
        // crash is a solid, non-trigger box just ahead of the nose. Each call sets one flag on the
        // sensor it returns.
        Sensor(warplane, "GroundSensor", new Vector3(0, -1.5f, 0), new Vector3(4, 1, 4), true).ground = true;
        Sensor(warplane, "RearSensor", new Vector3(0, -1, -3.5f), new Vector3(2, 1, 1), true).rear = true;
        Sensor(warplane, "FrontSensor", new Vector3(0, -1, 3.5f), new Vector3(2, 1, 1), true).front = true;
        Sensor(warplane, "UpFrontSensor", new Vector3(0, 1, 3.5f), new Vector3(2, 1, 1), true).upFront = true;
        Sensor(warplane, "CrashSensor", new Vector3(0, 0, 3.5f), new Vector3(2, 1, 1), false).crash = true;
        Host.MarkPrefab(plane);
        return plane;
    }

    /// <summary>
    /// Adds one child box collider on the plane's layer and links its sensor script back through
    /// pw. It returns that script so the caller can set its flag.
    /// </summary>
    static sensor Sensor(NetworkPlayerWarplane warplane, string name, Vector3 localPosition, Vector3 size, bool trigger)
    {
        GameObject part = Child(warplane.gameObject, name, localPosition).gameObject;
        BoxCollider box = part.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        sensor script = part.AddComponent<sensor>();
        script.pw = warplane;
        return script;
    }

    /// <summary>
    /// A 20-unit box with 3 health, linked to the controller through ngc. Centred 30 up, it spans
    /// heights 20 to 40. The health bar sits 15 above the centre, 5 over the roof, with Green at
    /// its centre and Red 5 to the left with zero z scale.
    /// </summary>
    static Transform Building(string name, Vector3 position, NetworkGameController controller)
    {
        GameObject house = Box(name, position, new Vector3(20, 20, 20));
        house.AddComponent<NetworkView>();
        house.AddComponent<AudioSource>();
        building script = house.AddComponent<building>();
        script.health = 3;
        script.ngc = controller;
        script.dmg = Sound("damage");
        script.crash = Sound("crash");
        script.healthBar = Child(house, "HealthBar", new Vector3(0, 15, 0));
        script.HBGreen = Child(script.healthBar.gameObject, "Green", Vector3.zero);
        script.HBRed = Child(script.healthBar.gameObject, "Red", new Vector3(-5, 0, 0));
        script.HBRed.localScale = new Vector3(1, 1, 0);
        return house.transform;
    }
}
