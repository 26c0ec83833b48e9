// The scenes of the build list, made in code as the editor would have wired them. Art is a blank
// placeholder: clips without data, sprites without images.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Each builder makes its objects straight into the host's object list, since the GameObject
/// constructor adds itself there. Objects are updated in the order they are made.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Used as the masks 1 &lt;&lt; 8 = 256 for ground and 1 &lt;&lt; 9 = 512 for the player.
    /// </summary>
    public const int GroundLayer = 8, PlayerLayer = 9;

    /// <summary>Gives the host the build list: 0 the start menu, 1 "Scene1", 2 the scene behind the door.</summary>
    public static void Register()
    {
        // Clearing first means a second Register adds no duplicates. The order of the Adds is the
        // build index, so LoadScene("Scene1") finds index 1.
        Host.Scenes.Clear();
        Host.Scenes.Add(("Main Menu", Menu));
        Host.Scenes.Add(("Scene1", Level));
        Host.Scenes.Add(("Scene2", () => MainCamera(0, 0)));
    }

    /// <summary>
    /// The parent is set first, so x and y are taken relative to it; with no parent they are world
    /// coordinates. z is always 0.
    /// </summary>
    static GameObject Make(string name, float x, float y, Transform parent = null, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    /// <summary>
    /// The new() constraint is needed by AddComponent. Depth is always 1, and boxes are triggers
    /// unless the caller passes false.
    /// </summary>
    static T Box<T>(GameObject g, float width, float height, bool trigger = true) where T : Collider, new()
    {
        var box = g.AddComponent<T>();
        box.size = new Vector3(width, height, 1);
        box.isTrigger = trigger;
        return box;
    }

    static GameObject MainCamera(float x, float y)
    {
        var camera = Make("Main Camera", x, y, null, "MainCamera");
        // Overrides Make's z of 0 with -10, keeping x and y.
        camera.transform.position = new Vector3(x, y, -10);
        camera.AddComponent<Camera>();
        return camera;
    }

    static Sound Sound(string name, bool loop) =>
        new Sound { name = name, clip = new AudioClip { name = name }, soundType = "Background", volume = 1, pitch = 1, loop = loop };

    static Resolution Size(int width, int height) => new Resolution { width = width, height = height };

    static void Menu()
    {
        // Replaces the single resolution that Host.Start sets, giving three; the current one is
        // the last, 1920x1080.
        Screen.resolutions = new[] { Size(1280, 720), Size(1600, 900), Size(1920, 1080) };
        Screen.currentResolution = Size(1920, 1080);

        var camera = MainCamera(0, 0);
        var audio = Make("audio manager", 0, 0).AddComponent<AudioManager>();
        audio.Camera = camera;
        audio.sounds = new[] { Sound("Drums", false), Sound("DrumLoop", true) };
        audio.SoundFX = new AudioMixerGroup { name = "SoundFX" };
        audio.BackGround = new AudioMixerGroup { name = "BackGround" };

        var menu = Make("Main Menu", 0, 0).AddComponent<Main_Menu>();
        menu.Camera = camera;
        menu.transition = Make("Transition", 0, 0).AddComponent<Animator>();
        menu.TriHead = Make("TriHead", 0, 2);
        menu.TriHead.AddComponent<Animator>();
        menu.Image = Make("Image", 0, 0);
        menu.Menu = Make("Menu", 0, 0);
        menu.Music = new AudioMixer { name = "Music" };
        menu.Sounds = new AudioMixer { name = "Sounds" };
        // Resolution starts with no options, Graphics with six (indexes 0 to 5). Both, and
        // Buttons, are children of Menu, so hiding Menu takes Buttons out of play and Program
        // refuses start and exit.
        menu.ResDrop = Make("Resolution", 0, 1, menu.Menu.transform).AddComponent<Dropdown>();
        menu.GraphicsDrop = Make("Graphics", 0, 0, menu.Menu.transform).AddComponent<Dropdown>();
        menu.GraphicsDrop.options.AddRange(new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" });
        Make("Buttons", 0, -1, menu.Menu.transform).AddComponent<buttonScript>();
    }

    /// <summary>
    /// The level runs along the ground (top at y 0) from x -40 to 90. Left of Spawn (x 0) are the
    /// cable's places: a block, the door, the battery under two locks, the plug and the swing plug.
    /// Right of it: the dialogue, the one-way platform, the mover, the moving block, the
    /// checkpoint, a wall, the heart, the cannon, the nugget between two walls, the plugbug and the
    /// deathbox.
    /// </summary>
    static void Level()
    {
        // Spawn is the return point handed to the player, the moving block and the deathbox, and
        // it sits where Zappi starts.
        var spawn = Make("Spawn", 0, 1);
        // Centred at x 25 and 130 wide, the ground spans x -40 to 90. Centred at y -1 and 2 high,
        // its top is at y 0. It is solid and on GroundLayer, so groundMask includes it.
        Box<BoxCollider>(Make("Ground", 25, -1), 130, 2, false).gameObject.layer = GroundLayer;
        Box<BoxCollider>(Make("Block", -37, 1), 1, 2, false);

        var canvas = Make("Canvas", 0, 0);
        // The same Text serves Zappi and the dialogue.
        var textbox = Make("Textbox", 0, -3, canvas.transform).AddComponent<Text>();
        var tailUI = Make("Tail UI", -4, 4, canvas.transform).AddComponent<Image>();

        var zappi = Make("Zappi", 0, 1, null, "Player");
        zappi.layer = PlayerLayer;
        var player = zappi.AddComponent<Player_Controller>();
        player.controller = Box<CharacterController>(zappi, 1, 2, false);
        player.anims = zappi.AddComponent<Animator>();
        zappi.AddComponent<AudioSource>();
        player.MoveSpeed = 4;
        player.groundMask = 1 << GroundLayer;
        player.PlayerMask = 1 << PlayerLayer;
        player.ReSpawn = spawn.transform;
        player.textbox = textbox;
        player.tailUI = tailUI;
        // The three HUD hearts sit under the canvas; State counts the active ones.
        player.HudHeart = Make("Heart 1", -6, 4, canvas.transform);
        player.HudHeart1 = Make("Heart 2", -5, 4, canvas.transform);
        player.HudHeart2 = Make("Heart 3", -4, 4, canvas.transform);
        player.soundEnemyDeath = new AudioClip { name = "Enemy Death" };
        // The tail segments sit behind Zappi at negative local x. Each is tagged PlayerAttack and
        // has a 0.5-unit trigger box.
        player.Tail = new[] { Make("Tail 1", -0.7f, 0, zappi.transform, "PlayerAttack"), Make("Tail 2", -1.2f, 0.2f, zappi.transform, "PlayerAttack") };
        foreach (var segment in player.Tail) Box<BoxCollider>(segment, 0.5f, 0.5f);
        player.groundCheck = Make("Ground Check", 0, -1, zappi.transform).transform;
        player.CableStart = Make("Cable Start", 0.3f, 0, zappi.transform).transform;
        player.Grapple = Make("Grapple", 0, 0, zappi.transform);
        player.GrappleEnd = Make("Cable End", 0, 0, player.Grapple.transform).transform;
        Make("Hook", 0, 0, player.Grapple.transform);
        // Deactivating Grapple also takes Cable End and Hook out of play until Grapple is
        // activated, since activeInHierarchy checks every parent.
        player.Grapple.SetActive(false);
        player.TailEnd = Make("Tail End", 0, 0);
        var camPos = Make("Camera Position", 0, 1, zappi.transform);
        var fairyPos = Make("Fairy Position", -1, 1.5f, zappi.transform);

        var rope = Make("Rope", 0, 0);
        var joint = rope;
        // Each joint is a child of the one before, all at local 0,0, so the 19 joints sit at the
        // rope's origin. Only the last is tagged SwingPlug and gets a gravity-free Rigidbody.
        for (int i = 1; i <= 19; i++) joint = Make("Joint " + i, 0, 0, joint.transform);
        joint.tag = "SwingPlug";
        joint.AddComponent<Rigidbody>().useGravity = false;
        // Prefab takes the whole rope tree out of the scene, so its scripts aren't run and Find
        // can't see it.
        player.SwingObject = Host.Prefab(rope);

        // Made after Zappi, so that Zappi reads the mouse before the camera moves in a frame.
        var camera = MainCamera(0, 2);
        var follow = camera.AddComponent<Camera_Controller>();
        follow.Zappi = zappi;
        follow.camPos = camPos;
        // Fairy Position is at local (-1, 1.5) under Zappi at (0, 1), which is world (-1, 2.5), so
        // the fairy starts on its target. Likewise Camera Position, at local (0, 1), is world (0,
        // 2), where the camera is made.
        var fairy = Make("Fairy", -1, 2.5f);
        fairy.AddComponent<SpriteRenderer>();
        var farie = fairy.AddComponent<Farie_Controller>();
        farie.Pos = fairyPos.transform;
        farie.Zappi = zappi.transform;

        var dialogue = Make("Dialogue", 4, 1, null, "dialogue");
        Box<BoxCollider>(dialogue, 1, 2, false);
        var words = dialogue.AddComponent<dialogueScript>();
        words.dialogue = "Hello Zappi! Find the battery and unplug the locks.";
        words.textbox = textbox;

        // Centred at y 2.5 and 0.4 high, the platform spans y 2.3 to 2.7. It is on GroundLayer
        // like the ground.
        var oneWay = Make("One-way Platform", 8, 2.5f);
        oneWay.layer = GroundLayer;
        Box<BoxCollider>(oneWay, 3, 0.4f, false);
        oneWay.AddComponent<passPlatformScript>().player = zappi;

        var mover = Make("Mover", 13, 0.75f, null, "mover");
        mover.layer = GroundLayer;
        Box<BoxCollider>(mover, 3, 0.5f, false);
        var moving = mover.AddComponent<moverScript>();
        moving.dir = new Vector3(0.02f, 0, 0);
        moving.dist = 2;

        var block = Make("Moving Block", 18, 4);
        Box<BoxCollider>(block, 1, 1);
        var blockScript = block.AddComponent<MovingBlockScript>();
        blockScript.respawn = spawn.transform;
        blockScript.startPos = 3;
        blockScript.endPos = 0;
        blockScript.speed = 0.05f;

        // The checkpoint, the walls, the heart, the cannon, the plugbug, the deathbox and the
        // plugs are triggers, made with Box's default.
        Box<BoxCollider>(Make("Checkpoint", 21, 1), 1, 2).gameObject.AddComponent<checkPointScript>();
        // Walls at x 34 and 42 enclose the nugget at 38; the wall at 23 lies between the
        // checkpoint and the heart.
        foreach (float x in new[] { 23f, 34, 42 }) Box<BoxCollider>(Make("Wall", x, 1, null, "wall"), 0.2f, 2);
        Box<BoxCollider>(Make("Heart", 26, 1), 0.5f, 0.5f).gameObject.AddComponent<HeartScript>();

        var ball = Make("Ball", 0, 0, null, "ball");
        Box<BoxCollider>(ball, 0.4f, 0.4f);
        ball.AddComponent<CannonBallScript>();
        // The ball is marked as a prefab before the cannon is given it, so it is never updated or
        // found itself, only copied by Instantiate.
        Host.Prefab(ball);
        var cannon = Make("Cannon", 30, 0.5f);
        Box<BoxCollider>(cannon, 1, 1);
        cannon.AddComponent<SpriteRenderer>();
        cannon.AddComponent<CannonScript>().cannonBallPrefab = ball;
        // The muzzle sits 0.8 left of the cannon, at world x 29.2; the plugbug's muzzle is
        // likewise at 46.2.
        Make("Muzzle", -0.8f, 0, cannon.transform);

        var nugget = Make("Nugget", 38, 0.5f, null, "nugget");
        // The nugget is solid, with both a CharacterController and a Rigidbody; its Animator is
        // handed to nuggetScript as anim.
        Box<CharacterController>(nugget, 1, 1, false);
        nugget.AddComponent<Rigidbody>();
        nugget.AddComponent<SpriteRenderer>();
        nugget.AddComponent<nuggetScript>().anim = nugget.AddComponent<Animator>();

        // CannonBallScript reads the flip of its parent's sprite, so the plugbug's ball sits under one.
        var bugBall = Make("Bug Ball", 0, 0);
        bugBall.AddComponent<SpriteRenderer>();
        var bugBallCore = Make("Ball", 0, 0, bugBall.transform, "ball");
        Box<BoxCollider>(bugBallCore, 0.4f, 0.4f);
        bugBallCore.AddComponent<CannonBallScript>();
        var plugLeft = Make("Bug Plug", 0, 0);
        plugLeft.AddComponent<PlugScript>();
        var plugbug = Make("Plugbug", 47, 1);
        Box<BoxCollider>(plugbug, 1, 1);
        var bug = plugbug.AddComponent<PlugbugScript>();
        // Prefab marks the child Ball as well, since it walks the whole tree.
        bug.cannonBallPrefab = Host.Prefab(bugBall);
        bug.plugPrefab = Host.Prefab(plugLeft);
        Make("Muzzle", -0.8f, 0, plugbug.transform);

        // The 2-wide deathbox spans x 52 to 54, the far end of the route.
        var deathbox = Make("Deathbox", 53, 0.5f);
        Box<BoxCollider>(deathbox, 2, 1);
        var death = deathbox.AddComponent<DeathboxScript>();
        death.Player = zappi;
        death.respawn = spawn.transform;

        // High enough that only a jump brings Zappi within reach, so that it hangs above the ground.
        var swingPlug = Make("Swing Plug", -16, 9, null, "SwingPlug");
        Box<BoxCollider>(swingPlug, 1, 1);
        // The anchor is one unit below the plug, at world (-16, 8).
        Make("Anchor", 0, -1, swingPlug.transform);
        Box<BoxCollider>(Make("Plug", -23, 5, null, "Plug"), 0.5f, 0.5f).gameObject.AddComponent<PlugScript>();

        // The 3x3 battery spans x -31.5 to -28.5 and sits on the ground. The locks at x -32 and
        // -28, both at y 5, stand above its two edges.
        Box<BoxCollider>(Make("Battery", -30, 1.5f), 3, 3).gameObject.AddComponent<Battery>();
        Box<BoxCollider>(Make("Lock 1", -32, 5, null, "Lock"), 0.5f, 0.5f);
        Box<BoxCollider>(Make("Lock 2", -28, 5, null, "Lock"), 0.5f, 0.5f);
        // plugCount starts at 2, the number of Lock objects made here.
        player.plugCount = 2;
        // The 1x3 door spans y 0 to 3. Zappi's doorAnim is this object, whose DoorScript State
        // reads.
        var door = Make("Door", -34, 1.5f, null, "Door");
        Box<BoxCollider>(door, 1, 3);
        door.AddComponent<Animator>();
        door.AddComponent<DoorScript>();
        player.doorAnim = door;

        var clicks = Make("Click Detector", 0, 0).AddComponent<ClickDetectors>();
        // The click detector uses the following camera, not a second one.
        clicks.cam = camera.GetComponent<Camera>();
        clicks.Player = zappi;
        clicks.Cursor = tailUI;
        // The sign stands at x -9, between Spawn and the swing plug.
        Box<BoxCollider>(Make("Sign", -9, 1.5f), 1, 1).gameObject.AddComponent<Interactables>();
    }
}
