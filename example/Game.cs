/*
 * Registers three scene builders with Engine; each creates GameObjects, adds script components and
 * fills their fields, either directly or through Engine.Set with a name string. Start has to run
 * before any build, because it creates the mixer and the two mixer groups that VolumePanel and
 * Level read. It also captures the controls string for every later build of Level. Run turns one
 * text line into engine input, fixed 0.02-second frame steps or a reflective method call, and
 * Click, Show and Find search Engine.objects. An exception inside a command is caught and printed,
 * so one bad line does not end the run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the host's part: builds the scenes GameBegin, Level and YouWin in code with the scripts of
/// src/, wired as a scene holds them, and runs the typed commands. The program and the tests use it.
/// </summary>
public static class Game
{
    /// <summary>
    /// Length of one simulated frame in seconds: wait divides its seconds by it, so wait 1 runs 50
    /// steps, and press keeps a key down for exactly one step.
    /// </summary>
    public const float FrameTime = 0.02f;
    /// <summary>
    /// One mixer is shared by every VolumePanel, so the sliders of both options panels write to the
    /// same values that show prints.
    /// </summary>
    public static AudioMixer mixer;
    /// <summary>
    /// Created once in Start and handed to Footsteps on each build of Level.
    /// </summary>
    static AudioMixerGroup footstepsGroup, sprintGroup;

    /// <summary>Registers the scenes in build order and loads the first.</summary>
    public static void Start(string controls)
    {
        mixer = new AudioMixer { name = "Mixer" };
        footstepsGroup = new AudioMixerGroup { name = "Footsteps" };
        sprintGroup = new AudioMixerGroup { name = "Sprint" };
        // Registration order is the build index (GameBegin 0, Level 1, YouWin 2), and
        // SceneManager.LoadScene(int) looks scenes up by that index.
        Engine.scenes.Add(("GameBegin", GameBegin));
        // The lambda captures controls, so every reload of Level builds the same control scripts.
        Engine.scenes.Add(("Level", () => Level(controls)));
        Engine.scenes.Add(("YouWin", Fader));
        // Comes after the mixer is made, since GameBegin's options panel hands that mixer to
        // VolumeSettings.
        Engine.Load(0);
    }

    static GameObject Make(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null)
    {
        GameObject made = new GameObject(name);
        // x, y and z count from the parent when one is given; SetParent(null) leaves a root
        // object.
        made.transform.SetParent(parent?.transform);
        made.transform.localPosition = new Vector3(x, y, z);
        return made;
    }

    static GameObject Trigger(string name, float x, float z, float width, float depth)
    {
        GameObject made = Make(name, x, 0, z);
        Collider box = made.AddComponent<Collider>();
        box.isTrigger = true;
        // The box is 3 high and centred on y 0, so it spans y -1.5 to 1.5; for example a depth of
        // 1 at z 8 covers z 7.5 to 8.5.
        box.size = new Vector3(width, 3, depth);
        return made;
    }

    /// <summary>
    /// A clip carries only its name, which show prints.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };

    static void Fader()
    {
        // All three scenes get one Fader, whose Image starts as Color.clear, with every channel 0.
        GameObject fader = Make("Fader");
        Image image = fader.AddComponent<Image>();
        image.color = Color.clear;
        fader.AddComponent<FadeScene>().fadeImage = image;
        fader.AddComponent<SceneTransitionManager>();
    }

    /// <summary>
    /// Built in both GameBegin and Level, so each of those scenes has its own AudioManager.
    /// </summary>
    static void Sounds()
    {
        GameObject holder = Make("AudioManager");
        AudioManager manager = holder.AddComponent<AudioManager>();
        foreach (string source in new[] { "Master", "Music", "SFX" })
            Engine.Set(manager, source.ToLower() + "Source", Make(source, parent: holder).AddComponent<AudioSource>());
        foreach (string clip in new[] { "background", "walk", "door", "intro", "yanginalarmi", "ciglik" })
            Engine.Set(manager, clip, Clip(clip));
    }

    /// <summary>
    /// Serves the main menu's options panel and the pause options panel; each gets its own
    /// VolumeSettings and three sliders, but both use the one mixer.
    /// </summary>
    static void VolumePanel(GameObject panel)
    {
        VolumeSettings settings = panel.AddComponent<VolumeSettings>();
        Engine.Set(settings, "mymixer", mixer);
        foreach (string field in new[] { "masterSlider", "musicSlider", "SFXSlider" })
        {
            // The child takes the field name with its first letter upper-cased: masterSlider
            // becomes MasterSlider, SFXSlider stays SFXSlider; the slider command finds sliders by
            // these names.
            Slider slider = Make(char.ToUpper(field[0]) + field.Substring(1), parent: panel).AddComponent<Slider>();
            // A new slider starts at 0 with no listeners, so setting 1 here changes the value
            // without anything hearing it.
            slider.value = 1;
            Engine.Set(settings, field, slider);
        }
    }

    static void GameBegin()
    {
        Fader();
        Sounds();
        GameObject menu = Make("Menu");
        menu.AddComponent<MainMenu>();
        MainMenuController controller = menu.AddComponent<MainMenuController>();
        menu.AddComponent<GameBeginMouseManager>();
        menu.AddComponent<SceneController>();
        controller.mainMenuPanel = Make("MainMenuPanel");
        controller.optionsMenuPanel = Make("OptionsPanel");
        VolumePanel(controller.optionsMenuPanel);
    }

    static void Level(string controls)
    {
        GameObject spawn = Make("Spawn");
        GameObject player = Make("Player");
        player.tag = "Player";
        CharacterController body = player.AddComponent<CharacterController>();
        Footsteps footsteps = player.AddComponent<Footsteps>();
        footsteps.footstepsSound = Make("Footsteps", parent: player).AddComponent<AudioSource>();
        footsteps.footstepsSound.clip = Clip("walk");
        footsteps.sprintSound = Make("Sprint", parent: player).AddComponent<AudioSource>();
        footsteps.sprintSound.clip = Clip("sprint");
        footsteps.footstepsMixerGroup = footstepsGroup;
        footsteps.sprintMixerGroup = sprintGroup;
        AnomalyGameController counter = player.AddComponent<AnomalyGameController>();
        counter.startPoint = Make("StartPoint", 0, 0, 4).transform;
        counter.endPoint = Make("EndPoint", 30, 0, 4).transform;
        // As a child at eye height 1.6, the camera's world position and facing follow the
        // player's.
        GameObject camera = Make("Camera", 0, 1.6f, 0, player);
        // KarakterKontrol gets that script alone; MouseLook gets PlayerMovement plus MouseLook;
        // any other value, empty included, gets PlayerMovement plus CameraController.
        if (controls == "KarakterKontrol")
        {
            KarakterKontrol kontrol = player.AddComponent<KarakterKontrol>();
            kontrol.controller = body;
            kontrol.cameraTransform = camera.transform;
        }
        else
        {
            player.AddComponent<PlayerMovement>();
            if (controls == "MouseLook")
            {
                MouseLook look = camera.AddComponent<MouseLook>();
                look.sens = 100;
                look.body = player.transform;
            }
            else
                camera.AddComponent<CameraController>().playerBody = player.transform;
        }

        List<Kutu> kutular = new List<Kutu>();
        for (int i = 0; i < 4; i++)
            kutular.Add(Make("Kutu" + (i + 1), i % 2 == 0 ? -2 : 2, 0, 12 + i / 2).AddComponent<Kutu>());
        GameObject gate1 = Make("Gate1", -3, 0, 14), gate2 = Make("Gate2", 3, 0, 14);
        // Both gates start inactive, and both walls get references to the same two gates.
        gate1.SetActive(false);
        gate2.SetActive(false);
        Wall[] walls = new Wall[2];
        for (int i = 0; i < 2; i++)
        {
            // i = 0 and 1 put the walls at z 8 and z 10, each spanning x -3 to 3.
            walls[i] = Trigger("Wall" + (i + 1), 0, 8 + 2 * i, 6, 1).AddComponent<Wall>();
            walls[i].kutular = kutular;
            walls[i].gate1 = gate1;
            walls[i].gate2 = gate2;
        }
        // Each wall is linked to the other.
        walls[0].otherWall = walls[1];
        walls[1].otherWall = walls[0];

        // Correct lies at x 30, the same x as EndPoint and the Exit trigger; Incorrect at (0, 0,
        // 2) is on the near side of both walls.
        Transform correct = Make("Correct", 30, 0, 0).transform, incorrect = Make("Incorrect", 0, 0, 2).transform;
        for (int number = 1; number <= 2; number++)
        {
            // Door 1 stands at x -2 and door 2 at x 2, both at z 16; they share walls and
            // destinations and differ only in doorNumber.
            Door door = Trigger("Door" + number, number == 1 ? -2 : 2, 16, 2, 1).AddComponent<Door>();
            door.doorNumber = number;
            door.wall1 = walls[0];
            door.wall2 = walls[1];
            door.player = player.transform;
            door.correctDestination = correct;
            door.incorrectDestination = incorrect;
        }
        // Spans x 27 to 33 and z 7.5 to 8.5.
        Trigger("Exit", 30, 8, 6, 1).AddComponent<EndGameTrigger>();

        TriggerController choice = Trigger("DoorChoice", -6, 0, 2, 2).AddComponent<TriggerController>();
        choice.trueDoor = Make("TrueDoor");
        choice.falseDoor = Make("FalseDoor");
        // Spawn was made at the origin, so this location is (0, 0, 0).
        choice.teleportLocation = spawn.transform;
        teleport teleporter = Trigger("Teleporter", -12, 0, 2, 2).AddComponent<teleport>();
        teleporter.player = player.transform;
        teleporter.playerg = player;
        // The target is 10 units behind the teleporter along z.
        teleporter.destination = Make("TeleportTarget", -12, 0, -10).transform;
        Make("Statue", 0, 0, -20).AddComponent<LookAtMeBehavior>().playerCamera = camera.transform;

        GameObject pauseMenu = Make("PauseMenu");
        PauseGame pause = pauseMenu.AddComponent<PauseGame>();
        pause.pauseMenuUI = Make("PausePanel", parent: pauseMenu);
        pause.optionsMenuUI = Make("PauseOptions", parent: pauseMenu);
        VolumePanel(pause.optionsMenuUI);
        pause.optionsMenuUI.AddComponent<EscVolumeSettings>();
        Make("MouseManager").AddComponent<MouseManager>();
        // Level creates Sounds and the Fader last, whereas GameBegin creates them first. Creation
        // order is the order of Engine.objects, which decides what FindObjectOfType and click
        // reach first.
        Sounds();
        Fader();
    }

    /// <summary>The GameObject of that name, an active one first.</summary>
    public static GameObject Find(string name) =>
        Engine.objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).FirstOrDefault();

    /// <summary>Runs one typed command; see README.md.</summary>
    public static void Run(string line)
    {
        // Empty entries are dropped, so repeated spaces do no harm, and a blank line gives no
        // words and reaches the default case.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.Length == 0 ? "" : words[0])
            {
                case "wait":
                    // Rounded to whole frames, so wait 0.5 runs 25 steps; the loop also stops as
                    // soon as a step sets quit.
                    for (int frames = (int)Math.Round(Number(words[1]) / FrameTime); frames > 0 && !Engine.quit; frames--)
                        Engine.Step(FrameTime);
                    break;
                case "axis":
                    // The axis name is every word between the command and the last, joined by
                    // single spaces: axis Mouse X 0.5 sets Mouse X to 0.5.
                    Engine.axes[string.Join(" ", words[1..^1])] = Number(words[^1]);
                    break;
                case "hold":
                case "release":
                    // The key word must name a KeyCode member, or be a number that Enum.Parse
                    // accepts, such as 27.
                    Engine.SetKey(Enum.Parse<KeyCode>(words[1]), words[0] == "hold");
                    break;
                case "press":
                    Engine.SetKey(Enum.Parse<KeyCode>(words[1]), true);
                    Engine.Step(FrameTime);
                    Engine.SetKey(Enum.Parse<KeyCode>(words[1]), false);
                    break;
                case "click":
                    // An optional third word becomes the method's one argument.
                    Click(words[1], words.Length > 2 ? words[2] : null);
                    break;
                case "slider":
                    Slider slider = Find(words[1])?.GetComponent<Slider>();
                    // Find prefers an active object, so an inactive slider only turns up when no
                    // active one has that name, and it is refused too.
                    if (slider == null || !slider.gameObject.activeInHierarchy)
                        Console.WriteLine("no active slider named " + words[1]);
                    else
                        slider.value = Number(words[2]);
                    break;
                case "show":
                    Show(words.Length > 1 ? words[1] : null);
                    break;
                case "quit":
                    Engine.quit = true;
                    break;
                default:
                    Console.WriteLine("cannot read: " + line);
                    break;
            }
        }
        catch (Exception error)
        {
            // Invoke wraps a thrown exception in an inner one, so the inner message is printed
            // when present; a missing word surfaces here as an index error.
            Console.WriteLine("cannot run \"" + line + "\": " + (error.InnerException ?? error).Message);
        }
    }

    /// <summary>
    /// Invariant culture, so 0.5 parses the same under any system culture.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static void Click(string target, string argument)
    {
        // The target has the form TypeName.MethodName; a target without a dot throws at parts[1],
        // and Run catches that.
        string[] parts = target.Split('.');
        Component component = Engine.objects.Where(o => o.activeInHierarchy)
            .SelectMany(o => o.GetComponents<Component>()).FirstOrDefault(c => c.GetType().Name == parts[0]);
        // GetMethod with a name alone finds public methods only and throws if that name is
        // overloaded.
        MethodInfo method = component?.GetType().GetMethod(parts[1]);
        if (method == null)
        {
            Console.WriteLine("no active " + target);
            return;
        }
        ParameterInfo[] parameters = method.GetParameters();
        // A one-parameter method gets the argument converted to its parameter type; any other
        // method gets null arguments, which fits only a method with no parameters.
        method.Invoke(component, parameters.Length == 1
            ? new[] { Convert.ChangeType(argument, parameters[0].ParameterType, CultureInfo.InvariantCulture) } : null);
    }

    static void Show(string name)
    {
        if (name == null)
        {
            Console.WriteLine($"scene {SceneManager.GetActiveScene().name}, time {Time.time:F2}, time scale {Time.timeScale}, "
                + $"cursor {(Cursor.visible ? "visible" : "hidden")} {Cursor.lockState}");
            Console.WriteLine("mixer: " + string.Join(", ", mixer.values.Select(p => $"{p.Key} {p.Value:F2} dB")));
            Console.WriteLine("prefs: " + string.Join(", ", Engine.prefs.Select(p => $"{p.Key} {p.Value:F2}")));
            return;
        }
        GameObject shown = Find(name);
        if (shown == null)
        {
            Console.WriteLine("no GameObject named " + name);
            return;
        }
        // Position and facing are world values, worked out through the parent chain.
        string text = $"{name}: {(shown.activeInHierarchy ? "active" : "inactive")}, position {shown.transform.position}, facing {shown.transform.forward}";
        AudioSource source = shown.GetComponent<AudioSource>();
        if (source != null)
            text += $", {source.clip?.name} {(source.isPlaying ? "playing" : "stopped")} at volume {source.volume:F2}, last one-shot {source.lastOneShot?.name}";
        Image image = shown.GetComponent<Image>();
        if (image != null) text += ", colour " + image.color;
        Slider slider = shown.GetComponent<Slider>();
        if (slider != null) text += $", slider {slider.value:F2}";
        Console.WriteLine(text);
    }
}
