// The start: the host's part of the engine around the scripts. It builds the scenes of the build
// list, reads typed commands one a line, runs frames and prints one line of state after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Reads commands from standard input and drives Host frame by frame. Main, Run and State keep no
/// fields of their own, so every lookup is made again against whichever scene is loaded now.
/// </summary>
public static class Program
{
    /// <summary>
    /// Printed once at start and added to every refusal from Run's default branch, so a mistyped
    /// command shows the whole list again.
    /// </summary>
    const string Help = "commands: wait N | hold KEY[+KEY...] N | mouse X Y | click X Y | quality N | res N"
        + " | fullscreen true|false | music DB | sound DB | quit | start | exit";

    public static void Main()
    {
        // Must come before Host.Start, because Start loads build index 0 from Host.Scenes.
        Scenes.Register();
        Host.Start(0);
        // One frame before the first report lets the menu's scripts get Awake, Start and Update.
        // The first state line then shows what they set up, not the bare built objects.
        Host.Frame();
        Console.WriteLine(Help);
        Console.WriteLine(State());
        string line;
        // QuitCalled is tested before ReadLine, so once a script quits no further line is read.
        // The end of input also ends the loop.
        while (!Host.QuitCalled && (line = Console.ReadLine()) != null)
        {
            // A blank line prints nothing. After this check Split yields at least one word, so
            // words[0] in Run always exists.
            if (line.Trim().Length == 0) continue;
            string refusal = Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            // Run returns null when the command ran, and then the state line is printed; otherwise
            // its message is printed in place of the state.
            Console.WriteLine(refusal ?? State());
        }
    }

    /// <summary>
    /// Null when no object in play is named "Main Menu", as in Scene1, so State and the menu
    /// commands fall back instead of failing.
    /// </summary>
    static Main_Menu Menu => GameObject.Find("Main Menu")?.GetComponent<Main_Menu>();

    static void Frames(int count)
    {
        // Stops early once a script has quit, so "wait 100" after a quit runs no more frames.
        for (int i = 0; i < count && !Host.QuitCalled; i++) Host.Frame();
    }

    /// <summary>
    /// The invariant culture keeps "0.5" meaning one half on any machine. A bad word throws
    /// FormatException, which Run turns into a refusal.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>Runs one command; a line it can't read is answered and nothing runs.</summary>
    public static string Run(string[] words)
    {
        try
        {
            // Both are looked up before the switch so that the when-guards refuse menu and button
            // commands outside the scene that has them; such lines fall through to default.
            var menu = Menu;
            var buttons = GameObject.Find("Buttons")?.GetComponent<buttonScript>();
            switch (words[0])
            {
                case "wait" when words.Length == 2:
                    Frames(int.Parse(words[1]));
                    return null;
                case "hold" when words.Length == 3:
                    // Keys are named as KeyCode members, e.g. "LeftArrow+Space". An unknown name
                    // throws ArgumentException here, and the count is parsed next, both before
                    // anything is held, so a bad line leaves Held unchanged.
                    var keys = words[1].Split('+').Select(Enum.Parse<KeyCode>).ToList();
                    int count = int.Parse(words[2]);
                    Host.Held.UnionWith(keys);
                    Frames(count);
                    // Only the listed keys are let go, and Input.GetKeyUp sees them released on
                    // the next frame that runs.
                    Host.Held.ExceptWith(keys);
                    return null;
                case "mouse" when words.Length == 3:
                case "click" when words.Length == 3:
                    var point = new Vector3(Number(words[1]), Number(words[2]), 0);
                    // The coordinates are world units, turned into screen pixels through the main
                    // camera, so the same numbers point at the same place however the camera has
                    // moved.
                    Host.Mouse = Camera.main.WorldToScreenPoint(point);
                    // Only click holds Mouse0, so for mouse the Remove below fails and one frame
                    // runs; a click runs two.
                    if (words[0] == "click") Host.Held.Add(KeyCode.Mouse0);
                    Frames(1);
                    // A click is pressed for one frame and let go in the next.
                    if (Host.Held.Remove(KeyCode.Mouse0)) Frames(1);
                    return null;
                case "start" when words.Length == 1 && buttons != null:
                    buttons.LoadGame();
                    break;
                case "exit" when words.Length == 1 && buttons != null:
                    buttons.QuitGame();
                    break;
                case "quality" when words.Length == 2 && menu != null:
                    menu.Quality(int.Parse(words[1]));
                    break;
                case "res" when words.Length == 2 && menu != null:
                    menu.SetRes(int.Parse(words[1]));
                    break;
                case "fullscreen" when words.Length == 2 && menu != null:
                    menu.SetFullScreen(bool.Parse(words[1]));
                    break;
                case "music" when words.Length == 2 && menu != null:
                    menu.SetMusicVolume(Number(words[1]));
                    break;
                case "sound" when words.Length == 2 && menu != null:
                    menu.SetSoundVolume(Number(words[1]));
                    break;
                case "quit" when words.Length == 1 && menu != null:
                    menu.QuitGame();
                    break;
                default:
                    return "can't read '" + string.Join(" ", words) + "' here; " + Help;
            }
            // Each menu or button call is followed by one frame. A scene load it asks for is
            // carried out at that frame's end, so the state printed next already shows the new
            // scene.
            Frames(1);
            return null;
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException || e is IndexOutOfRangeException)
        {
            return "can't read '" + string.Join(" ", words) + "': " + e.Message;
        }
    }

    /// <summary>
    /// Names the active scene, then adds the menu's settings when the menu is in play, or else
    /// Zappi's state when Zappi is, or else nothing more, as in Scene2.
    /// </summary>
    static string State()
    {
        var scene = SceneManager.GetActiveScene();
        string head = $"t={Time.time:0.00}s scene {scene.buildIndex} {scene.name}";
        var menu = Menu;
        if (menu != null)
        {
            // GetFloat leaves the value 0 when the mixer holds no "Volume" yet, so the line reads
            // 0 dB until a volume is set.
            menu.Music.GetFloat("Volume", out float music);
            menu.Sounds.GetFloat("Volume", out float sound);
            var playing = AudioManager.instance.sounds.Where(s => s.source != null && s.source.isPlaying).Select(s => s.name);
            return head + $": menu {(menu.Menu.activeSelf ? "shown" : "hidden")}"
                + $", resolutions [{string.Join(", ", menu.ResDrop.options)}] #{menu.ResDrop.value}"
                + $", graphics [{string.Join(", ", menu.GraphicsDrop.options)}] #{menu.GraphicsDrop.value}"
                + $", quality {QualitySettings.GetQualityLevel()}, screen {Screen.width}x{Screen.height}"
                + $"{(Screen.fullScreen ? " full" : " windowed")}, music {music} dB, sound {sound} dB"
                + $", playing [{string.Join(", ", playing)}]";
        }
        var zappi = GameObject.Find("Zappi");
        if (zappi == null) return head;
        var player = zappi.GetComponent<Player_Controller>();
        // Counts the active HUD hearts among the three, from 0 to 3.
        var hearts = new[] { player.HudHeart, player.HudHeart1, player.HudHeart2 }.Count(h => h.activeSelf);
        // Find sees only objects in play, so any of these that is deactivated, or destroyed at a
        // frame's end, drops out of the list.
        var there = new[] { "Cannon", "Plugbug", "Bug Plug", "Nugget", "Heart", "Lock 1", "Lock 2" }.Where(n => GameObject.Find(n) != null);
        var p = zappi.transform.position;
        return head + $": Zappi ({p.x:0.00}, {p.y:0.00}) health {player.health}, hearts shown {hearts}"
            + $", grounded {player.isGrounded}, battery {player.battery}, plugCount {player.plugCount}"
            + $", door {(player.doorAnim.GetComponent<DoorScript>().isOpen ? "open" : "closed")}"
            + $", text \"{player.textbox.text}\", there: {string.Join(", ", there)}";
    }
}
