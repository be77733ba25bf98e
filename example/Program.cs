// The start: does the engine's part. It builds the scene in code, then plays the actions given as arguments.
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static class Scene
{
    public static void Main(string[] args)
    {
        // With no arguments a built-in script runs: hold the blade 4 seconds, call the settings
        // panel twice, hold again for 2 seconds, reload the level, then wait 1 second.
        if (args.Length == 0)
            args = "press wait 4 release settings settings press wait 2 release retry wait 1".Split(' ');
        Build();
        // One frame runs before the first status line, so every behaviour has had its Start and
        // one Update; the stub engine skips FixedUpdate and Update for behaviours not yet started.
        Engine.Step();
        Status("start");
        BladeController controller = Object.FindObjectOfType<BladeController>();
        for (int i = 0; i < args.Length; i++)
        {
            // A wait must be followed by its number, read with invariant culture ("2.5", not
            // "2,5"); the label is built here because the case below consumes that number with
            // ++i.
            string action = args[i] == "wait" ? "wait " + args[i + 1] : args[i];
            switch (args[i])
            {
                case "press": controller.BladeDown(); break;
                case "release": controller.BladeUp(); break;
                // Runs whole frames of 0.02 seconds: wait 4 gives Math.Round(4 / 0.02) = 200
                // steps.
                case "wait": Engine.Run(float.Parse(args[++i], CultureInfo.InvariantCulture)); break;
                case "retry": GameManager.instance.ReloadLevel(); break;
                case "settings": Object.FindObjectOfType<UISettings>().SettingsPanel(); break;
                // An unknown word prints a message and ends Main, so no later action runs and no
                // status line is written for it.
                default: System.Console.WriteLine("unknown action: " + args[i]); return;
            }
            Status(action);
        }
    }

    static void Status(string action)
    {
        UIManager ui = UIManager.instance;
        // Only each panel's own activeSelf counts, and panels are listed in this fixed order.
        var panels = new[] { ui.menuPanel, ui.gameplayPanel, ui.wonPanel, ui.lostPanel }.Where(p => p.activeSelf).Select(p => p.name).ToList();
        // The stub Animator keeps only the last trigger name, so settings count as open while the
        // last trigger set was "Open".
        if (Object.FindObjectOfType<UISettings>().settings.trigger == "Open")
            panels.Add("settings");
        // Progress prints as a whole percentage (fillAmount 0.25 gives 25 percent, with the
        // current culture's sign); Last Level reads 1 until something saves it.
        System.Console.WriteLine($"{action,-9}| level {ui.currentLevel.text} | progress {ui.progressBar.fillAmount:P0} | score {ScoreScript.scoreValue} | bonus {(GameManager.instance.blade.bonus ? "on" : "off")} | panels: {string.Join(", ", panels)} | Last Level {PlayerPrefs.GetInt("Last Level", 1)}");
    }

    // The scene as the engine would load it; the seed makes a level's run repeatable.
    public static void Build()
    {
        Random.InitState(PlayerPrefs.GetInt("Last Level", 1));
        GameObject scene = new GameObject("Scene");
        // The root stays inactive while components are added and wired, so no Awake or OnEnable
        // runs on a half-filled component; activating it at the end sends them, parents before
        // children.
        scene.SetActive(false);
        GameObject prefabs = Make("Prefabs", scene);
        // Templates under Prefabs stay out of every frame and every Find because their parent is
        // inactive; their own activeSelf stays true, so clones made by Instantiate come out
        // active.
        prefabs.SetActive(false);

        Add<ServicesManager>("Ads", scene).gameObject.AddComponent<Adcontroller>();
        Add<Camera>("Main Camera", scene).tag = "MainCamera";

        AudioManager audio = Make("Audio", scene).AddComponent<AudioManager>();
        audio.cutAudio = audio.gameObject.AddComponent<AudioSource>();
        audio.mainAudio = audio.gameObject.AddComponent<AudioSource>();
        audio.mixer = new AudioMixer();
        audio.cutSound = new AudioClip();
        audio.winSound = new AudioClip();
        audio.loseSound = new AudioClip();
        audio.bonusActivatedSound = new AudioClip();
        audio.ballSplash = new AudioClip();
        Add<LineRenderer>("Background", scene);

        UIManager ui = Add<UIManager>("UI", scene);
        ui.menuPanel = Make("menu", ui.gameObject);
        ui.gameplayPanel = Make("gameplay", ui.gameObject);
        ui.wonPanel = Make("won", ui.gameObject);
        ui.lostPanel = Make("lost", ui.gameObject);
        ui.comboBar = Make("Combo Bar", ui.gameplayPanel);
        ui.bonusCircle = Add<Image>("Bonus Circle", ui.comboBar);
        ui.bonusEffect = Make("Bonus Effect", ui.gameplayPanel);
        ui.progressBar = Add<Image>("Progress Bar", ui.gameplayPanel);
        ui.currentLevel = Add<Text>("Current Level", ui.gameplayPanel);
        ui.nextLevel = Add<Text>("Next Level", ui.gameplayPanel);
        ui.winText = Add<Text>("Win Text", ui.wonPanel);
        Add<Text>("Score", ui.gameObject).gameObject.AddComponent<ScoreScript>();
        // This Animator on the UI object is the settings animator whose last trigger Status reads.
        Add<UISettings>("Settings", ui.gameObject).settings = ui.gameObject.AddComponent<Animator>();

        LevelGenerator2 generator = Add<LevelGenerator2>("Level Generator", scene);
        LevelColors colors = generator.gameObject.AddComponent<LevelColors>();
        colors.blopMaterials = new[] { new Material(), new Material() };
        colors.backgroundGradients = new[] { new Gradient(), new Gradient() };
        generator.pillarPrefab = Make("Pillar", prefabs);
        generator.finishPrefab = Box("Finish", prefabs, Vector3.zero, new Vector3(4, 0.5f, 4));
        generator.finishPrefab.tag = "Finish";
        generator.startPrefab = Box("Start", prefabs, Vector3.zero, new Vector3(4, 0.2f, 4));
        GameObject plain = Block(prefabs, "Plain Block", -1);
        generator.blockTypes = new[]
        {
            new LevelGenerator2.BlockType { blocks = new[] { plain } },
            new LevelGenerator2.BlockType { blocks = new[] { plain, Block(prefabs, "Black Block", 3) } },
        };

        GameObject player = Make("Player", scene);
        // Physics.Raycast skips layer 2, so rays pass through the player and its blade, which is
        // also on layer 2.
        player.layer = 2;
        // Kinematic, so Engine.Step never applies gravity to it.
        player.AddComponent<Rigidbody>().isKinematic = true;
        BladeController controller = player.AddComponent<BladeController>();
        GameObject ball = Box("Blade", player, new Vector3(1.5f, 0, 0), new Vector3(0.5f, 0.5f, 0.5f));
        ball.layer = 2;
        controller.ballAnim = ball.AddComponent<Animator>();
        controller.reposPoint = Make("Repos Point", ball).transform;
        // The ball's scale of 0.5 halves this offset to 0.25 in world space, which is half the
        // ball's height, so the point sits on its bottom face.
        controller.reposPoint.localPosition = new Vector3(0, -0.5f, 0);
        Blade blade = ball.AddComponent<Blade>();
        // The force body is the Rigidbody on the parent Player object.
        blade.rb = player.GetComponent<Rigidbody>();
        blade.forcePoint = ball.transform;
        blade.hitEffect = Add<ParticleSystem>("Hit Effect", ball);
        blade.bonusEffect = Add<ParticleSystem>("Bonus Effect", ball);
        blade.finishEffect = Add<ParticleSystem>("Finish Effect", prefabs).gameObject;
        blade.myMaterial = new Material { color = new Color(1, 1, 1) };
        blade.normalColor = new Color(1, 1, 1);
        blade.RageColor = new Color(1, 0, 0);
        ball.AddComponent<BallEffects>().splatEffect = Add<ParticleSystem>("Splat Effect", ball);
        Add<LineRenderer>("Tail", scene).gameObject.AddComponent<BallTail>().ball = ball.transform;

        GameManager game = Add<GameManager>("Game Manager", scene);
        game.blade = blade;
        game.bladeCollider = ball.GetComponent<Collider>();
        game.playerTarget = player.transform;
        game.transition = game.gameObject.AddComponent<Animator>();
        scene.SetActive(true);
    }

    static GameObject Make(string name, GameObject parent)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent.transform);
        return g;
    }

    static T Add<T>(string name, GameObject parent) where T : Component => Make(name, parent).AddComponent<T>();

    /// <summary>
    /// A stub collider is a box sized by the object's lossy scale, so size here is the collider's
    /// size; position is local to the parent.
    /// </summary>
    static GameObject Box(string name, GameObject parent, Vector3 position, Vector3 size)
    {
        GameObject g = Add<Collider>(name, parent).gameObject;
        g.transform.localPosition = position;
        g.transform.localScale = size;
        return g;
    }

    // Eight lines of six blops around the pillar; the line "black" holds only two, uncutable, on a third of the ring.
    static GameObject Block(GameObject prefabs, string name, int black)
    {
        GameObject block = Make(name, prefabs);
        Block b = block.AddComponent<Block>();
        b.lines = new Line[8];
        for (int i = 0; i < 8; i++)
        {
            Line line = b.lines[i] = Add<Line>("Line", block);
            // Lines stack one unit apart, centred at heights 0.5 to 7.5 within the block.
            line.transform.localPosition = new Vector3(0, i + 0.5f, 0);
            int count = i == black ? 2 : 6;
            line.blops = new Rigidbody[count];
            line.filters = new MeshFilter[count];
            line.colliders = new Collider[count];
            for (int j = 0; j < count; j++)
            {
                double angle = j * System.Math.PI / 3;
                // Each blop sits 1.5 from the axis in 60-degree steps; j = 1 gives an angle of
                // pi/3, so x = 0.75 and z ≈ 1.30.
                GameObject blop = Box("Blop", line.gameObject, new Vector3(1.5f * (float)System.Math.Cos(angle), 0, 1.5f * (float)System.Math.Sin(angle)), new Vector3(1.6f, 0.3f, 1.6f));
                blop.tag = i == black ? "Uncutable" : "Cutable";
                line.colliders[j] = blop.GetComponent<Collider>();
                line.blops[j] = blop.AddComponent<Rigidbody>();
                line.blops[j].isKinematic = true;
                line.filters[j] = blop.AddComponent<MeshFilter>();
                blop.AddComponent<MeshRenderer>();
                blop.AddComponent<Blop>().anim = blop.AddComponent<Animator>();
            }
        }
        return block;
    }
}
