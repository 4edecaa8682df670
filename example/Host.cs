// The example host does the engine's part: it builds the scenes in code, as a scene file would
// hold them, runs frames, and delivers taps, keys, button presses, slider moves and collisions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using EZCameraShake;
using Imphenzia;
using MyMonetization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Drives the game's scripts from text. Start builds one scene and runs its first frame. Do turns
/// each command into input, a message or a direct call, then runs one frame so that Update sees it.
/// Show, wait and failed commands add no frame.
/// </summary>
public static class Host
{
    /// <summary>
    /// Seconds per frame, so wait 1 runs 1 / 0.02 = 50 frames.
    /// </summary>
    public const float FrameTime = 0.02f;
    /// <summary>
    /// Show subtracts this from the camera's position to print the shake offset, so it must match
    /// where Camera puts the camera.
    /// </summary>
    static readonly Vector3 CameraPosition = new Vector3(0, 8, -12);

    /// <summary>
    /// Starts a fresh world with one of the scenes: game, mode, ads or shake.
    /// </summary>
    public static void Start(string scene)
    {
        // Reset also clears the registered scenes, so they are registered again here;
        // SceneManager.LoadScene with index 0 or 1 rebuilds the game scene.
        Engine.Reset();
        Engine.RegisterScene(0, BuildGame);
        Engine.RegisterScene(1, BuildGame);
        // An unknown name throws after the world is already reset, and Start does not catch it.
        Action build = scene switch
        {
            "game" => BuildGame,
            "mode" => BuildMode,
            "ads" => BuildAds,
            "shake" => BuildShake,
            _ => throw new ArgumentException("unknown scene: " + scene)
        };
        build();
        // The engine calls Awake and Start only inside a frame, so this frame wakes and starts
        // every script of the new scene.
        Engine.Frame(FrameTime);
    }

    /// <summary>
    /// Runs one command, then a frame.
    /// </summary>
    public static void Do(string line)
    {
        // A blank line runs nothing, not even a frame.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        try
        {
            switch (words[0])
            {
                case "click":
                    Click(words[1], words.ElementAtOrDefault(2));
                    break;
                case "tap":
                    // tap ui marks the tap as over a UI element; the frame below ends by clearing
                    // it, so only that frame's Updates see it.
                    Input.Tap(words.ElementAtOrDefault(1) == "ui");
                    break;
                case "hit":
                    // hit N sends OnCollisionEnter to the ball's scripts, with the first active
                    // object on layer N as the other side (8 for levels, 9 for Finish); with no
                    // such object, First fails.
                    var layer = int.Parse(words[1]);
                    var other = Engine.Objects.First(o => o.layer == layer && o.activeSelf);
                    Find<Player>().gameObject.SendMessage("OnCollisionEnter", new Collision(other));
                    break;
                case "key":
                    // Only names defined in KeyCode parse; any other throws and its message is
                    // printed.
                    Input.PressKey(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "slider":
                    // Any first word other than theme moves the level slider.
                    Slide(words[1], Number(words[2]));
                    break;
                case "move":
                    // Needs an object tagged Player, which only the shake scene builds.
                    PlayerObject().transform.position = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
                    break;
                case "enter":
                case "exit":
                    var message = words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit";
                    Find<ShakeOnTrigger>().gameObject.SendMessage(message, PlayerObject().GetComponent<Collider>());
                    break;
                case "wait":
                    // The seconds are divided by FrameTime and rounded to a count of frames, and
                    // zero or less runs none. It returns early, skipping the extra frame that
                    // other commands get.
                    for (int i = (int)Math.Round(Number(words[1]) / FrameTime); i > 0; i--)
                        Engine.Frame(FrameTime);
                    return;
                case "show":
                    Show();
                    return;
                default:
                    Console.WriteLine("error: unknown command " + words[0]);
                    return;
            }
        }
        catch (Exception e)
        {
            // A missing word indexes past the array. Click throws the same type for a missing
            // argument. A null from Find, or First with no match, means the scene lacks the
            // object. Other exceptions print their inner message when a reflected call wrapped
            // them. Exceptions inside scripts that the engine calls are logged there and never
            // reach this point.
            var reason = e is IndexOutOfRangeException ? "missing argument"
                : e is NullReferenceException || e is InvalidOperationException ? "not in this scene"
                : (e.InnerException ?? e).Message;
            Console.WriteLine($"error: {words[0]}: {reason}");
            return;
        }
        Engine.Frame(FrameTime);
    }

    /// <summary>
    /// The first script of that type in the world, or null.
    /// </summary>
    public static T Find<T>() where T : Component =>
        Engine.Objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);

    /// <summary>
    /// The engine wakes, starts and updates scripts in the order their objects are made, so this
    /// order is also their call order each frame.
    /// </summary>
    static void BuildGame()
    {
        var audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        audio.bgSource = audio.gameObject.AddComponent<AudioSource>();
        audio.bgSource.clip = new AudioClip { name = "music" };
        audio.clipSource = audio.gameObject.AddComponent<AudioSource>();
        audio.buttonClip = new AudioClip { name = "button" };
        audio.blastClip = new AudioClip { name = "blast" };

        var ui = new GameObject("UIManager").AddComponent<UIManager>();
        // Each panel starts inactive with its own Text. The pause and fail panels keep theirs even
        // though it is discarded here, so Show can still print it.
        ui.MainPanel = Panel("main", out ui.mainLevelNumText);
        ui.GameInPanel = Panel("in-game", out ui.gameInLevelNumText);
        ui.PausePanel = Panel("pause", out _);
        ui.LevelCompletePanel = Panel("level complete", out ui.winMsgText);
        ui.LevelFailPanel = Panel("level fail", out _);
        ui.skipLvlBtn = new GameObject("SkipLevelButton");
        ui.soundbtn = new GameObject("SoundButton").AddComponent<Image>();
        ui.SoundImage = new[] { new Sprite { name = "sound off" }, new Sprite { name = "sound on" } };

        // Makes 108 inactive levels; index i is named level i + 1, and the mode scene's level
        // slider stops at 107 to match.
        new GameObject("LevelManager").AddComponent<LevelManager>().levelObject = Enumerable.Range(0, 108).Select(Level).ToArray();
        new GameObject("Finish") { layer = 9 };

        var ball = new GameObject("Ball");
        ball.transform.position = new Vector3(0, 5, -2);
        ball.AddComponent<Rigidbody>().isKinematic = true;
        var player = ball.AddComponent<Player>();
        // Instantiate copies only name, layer, tag and pose, so these objects need no components.
        player.container = new GameObject("BallContainer");
        player.smashPrefab = new GameObject("Smash");

        var theme = new GameObject("ThemeManager").AddComponent<ThemeManager>();
        theme.ballMat = new Material { name = "ball" };
        theme.pillarMat = new Material { name = "pillar" };
        theme.obstacleMat = new Material { name = "obstacle" };
        theme.ballLight = new GameObject("BallLight").AddComponent<Light>();
        theme.skyCamera = new GameObject("SkyCamera").AddComponent<GradientSkyCamera>();
        // Each Theme call makes its own Gradient. Show finds the current theme by comparing
        // gradients by reference, so two themes must never share one.
        theme.themeDatas = new List<ThemeManager.ThemeData>
        {
            Theme(new Color(1, 0.3f, 0.3f), new Color(0.9f, 0.9f, 0.9f), new Color(0.2f, 0.2f, 0.2f)),
            Theme(new Color(0.3f, 0.6f, 1), new Color(1, 0.9f, 0.6f), new Color(0.4f, 0.1f, 0.5f)),
            Theme(new Color(1, 0.8f, 0), new Color(0.2f, 0.3f, 0.4f), new Color(0.9f, 0.2f, 0.4f))
        };

        new GameObject("MyMonetizationManager").AddComponent<MyMonetizationManager>();
        new GameObject("UnityMainThreadDispatcher").AddComponent<UnityMainThreadDispatcher>();
        Camera().AddComponent<CameraShaker>();
        new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    /// <summary>
    /// The range 0 to 2 covers the three themes, and 0 to 107 covers the 108 levels; values outside
    /// are clamped.
    /// </summary>
    static void BuildMode()
    {
        var mode = new GameObject("ModeManager").AddComponent<ModeManager>();
        mode.themeSlider = new GameObject("ThemeSlider").AddComponent<Slider>();
        mode.themeSlider.maxValue = 2;
        mode.lvlSlider = new GameObject("LevelSlider").AddComponent<Slider>();
        mode.lvlSlider.maxValue = 107;
        mode.themeText = new GameObject("ThemeText").AddComponent<Text>();
        mode.lvlText = new GameObject("LevelText").AddComponent<Text>();
    }

    static void BuildAds()
    {
        new GameObject("MainManager").AddComponent<MainManager>();
        new GameObject("MyMonetizationManager").AddComponent<MyMonetizationManager>();
    }

    static void BuildShake()
    {
        var player = new GameObject("Player") { tag = "Player" };
        player.transform.position = new Vector3(0, 0, 20);
        player.AddComponent<Collider>();
        new GameObject("Rumbler").AddComponent<ShakeByDistance>().Player = player;
        var zone = new GameObject("TriggerZone");
        zone.AddComponent<Collider>();
        zone.AddComponent<ShakeOnTrigger>();
        // The zone and the Rumbler are made before the camera, and ShakeOnKeyPress is added before
        // CameraShaker, so each shake started in an Update is summed in the same frame.
        var camera = Camera();
        camera.AddComponent<ShakeOnKeyPress>();
        camera.AddComponent<CameraShaker>();
    }

    static GameObject Panel(string name, out Text text)
    {
        var panel = new GameObject(name);
        panel.SetActive(false);
        text = panel.AddComponent<Text>();
        return panel;
    }

    /// <summary>
    /// Each level is its obstacle; the settings vary so that every kind of movement occurs.
    /// </summary>
    static GameObject Level(int index)
    {
        // Index 4, for example, gives level 5 with sol true, degistir true, degistir_sure 3, speed
        // 0.3 + 4 * 0.1 = 0.7, and up false.
        var level = new GameObject("level " + (index + 1)) { layer = 8 };
        level.SetActive(false);
        var rotater = level.AddComponent<Rotater>();
        rotater.sol = index % 2 == 0;
        rotater.degistir = index % 3 == 1;
        rotater.degistir_sure = 2 + index % 3;
        rotater.speed = 0.3f + index % 5 * 0.1f;
        rotater.up = index % 4 == 3;
        rotater.up_limit = 2;
        rotater.up_speed = 10;
        return level;
    }

    static ThemeManager.ThemeData Theme(Color ball, Color pillar, Color obstacle) =>
        new ThemeManager.ThemeData { ballColor = ball, pillarColor = pillar, obstacleColor = obstacle, background = new Gradient() };

    /// <summary>
    /// The camera; the scripts that shake it come before its CameraShaker, so that a shake shows in
    /// the same frame.
    /// </summary>
    static GameObject Camera()
    {
        var camera = new GameObject("Main Camera");
        camera.transform.position = CameraPosition;
        return camera;
    }

    /// <summary>
    /// The game scene's ball stays Untagged, so only the shake scene has a match; elsewhere First
    /// throws.
    /// </summary>
    static GameObject PlayerObject() => Engine.Objects.First(o => o.tag == "Player");

    /// <summary>
    /// Uses the invariant culture, so 0.5 parses with a dot whatever the machine's locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>
    /// Presses the button wired to a public method of the scene's script.
    /// </summary>
    static void Click(string name, string argument)
    {
        // The click goes to the first of UIManager, ModeManager and MainManager that exists and
        // has a public method of that name. If none does, First throws.
        var script = new MonoBehaviour[] { Find<UIManager>(), Find<ModeManager>(), Find<MainManager>() }
            .First(s => s != null && s.GetType().GetMethod(name) != null);
        var method = script.GetType().GetMethod(name);
        // Every parameter gets the same word, converted to its type, so click Name 3 passes 3 to
        // an int. A method without parameters ignores the word.
        var arguments = method.GetParameters()
            .Select(p => Convert.ChangeType(argument ?? throw new IndexOutOfRangeException(), p.ParameterType)).ToArray();
        method.Invoke(script, arguments);
    }

    /// <summary>
    /// Nothing listens to the slider, so after setting the value, which the slider clamps, this
    /// calls the handler by hand.
    /// </summary>
    static void Slide(string slider, float value)
    {
        var mode = Find<ModeManager>();
        if (slider == "theme")
        {
            mode.themeSlider.value = value;
            mode.ThemeValueChange();
        }
        else
        {
            mode.lvlSlider.value = value;
            mode.LvlValueChange();
        }
    }

    /// <summary>
    /// Prints a part for each manager present, so each scene shows only its own state.
    /// </summary>
    static void Show()
    {
        var ui = Find<UIManager>();
        if (ui != null)
        {
            foreach (var panel in new[] { ui.MainPanel, ui.GameInPanel, ui.PausePanel, ui.LevelCompletePanel, ui.LevelFailPanel })
                if (panel.activeSelf)
                    Console.WriteLine($"panel {panel.name}: {panel.GetComponent<Text>().text}");
            Console.WriteLine($"sound button: {ui.soundbtn.sprite.name}; music {(AudioManager.Instance.bgSource.mute ? "muted" : "on")}");
            // If no level is active, First throws and the command reports not in this scene.
            var level = Find<LevelManager>().levelObject.First(l => l.activeSelf);
            var turn = level.transform.rotation;
            // A turn θ about y has y = sin(θ/2) and w = cos(θ/2), so Atan2 times 360/π gives θ in
            // degrees. Adding 360 and taking the remainder maps -90 to 270.
            Console.WriteLine($"{level.name}: obstacle turned {(Math.Atan2(turn.y, turn.w) * 360 / Math.PI + 360) % 360:F0} degrees, height {level.transform.position.y:F2}");
            var theme = Find<ThemeManager>();
            // The result is -1 when the sky holds no theme's gradient.
            var index = theme.themeDatas.FindIndex(t => t.background == theme.skyCamera.gradient);
            Console.WriteLine($"theme {index}: ball {theme.ballMat.color}, pillar {theme.pillarMat.color}, obstacle {theme.obstacleMat.color}");
            var ball = Find<Player>();
            var body = ball.GetComponent<Rigidbody>();
            Console.WriteLine($"ball: {(ball.BallAlive ? "alive" : "smashed")}, {(body.isKinematic ? "kinematic" : "free")}, velocity {body.velocity}");
        }
        var mode = Find<ModeManager>();
        if (mode != null)
            Console.WriteLine($"{mode.themeText.text}; {mode.lvlText.text}");
        if (Find<MyMonetizationManager>() != null)
            Console.WriteLine($"interstitial ready: {MyMonetizationManager.IsInterstitialLoaded}; reward video ready: {MyMonetizationManager.IsRewardVideoLoaded}");
        var shaker = Find<CameraShaker>();
        if (shaker != null)
        {
            // Each strength is fade times scale; a half-faded shake at scale 1 prints 0.50.
            var strengths = shaker.ShakeInstances.Select(s => (s.NormalizedFadeTime * s.ScaleMagnitude).ToString("F2"));
            Console.WriteLine($"camera shake offset {shaker.transform.position - CameraPosition}; shakes at [{string.Join(", ", strengths)}]");
        }
    }
}
