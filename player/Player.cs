/*
 * Runs the game headless from a console: Main calls Start, then hands each input line to Command
 * until input ends. Start registers three scene builders and requests the menu. Step runs engine
 * frames until one ends without a scene switch, so a new scene is built and its scripts have had
 * Start and one Update. Command turns text into button clicks, pointer state, timed frame runs or
 * a listing of live objects. The builders create each scene's objects and wire the game's
 * components to each other by reference.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Button : Component
{
    public Action onClick;
}

public static class Player
{
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    public static void Start()
    {
        // These names must match what the game passes to LoadScene, because EndOfFrame indexes
        // this table by name and an unknown one throws KeyNotFoundException.
        AddScene("MainMenu", MainMenu);
        AddScene("Game", Game);
        AddScene("EndScreen", EndScreen);
        SceneManager.LoadScene("MainMenu");
        Step();
    }

    public static void Step()
    {
        // Frame returns true after switching scenes, so this loops until a frame passes with none;
        // after Start, the first frame builds the menu at its end and the second starts its
        // scripts and returns false.
        while (Engine.Frame())
        {
        }
    }

    public static void Command(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 2 && w[0] == "click")
        {
            // Find skips inactive objects, so a button hidden with SetActive(false) reports "no
            // button" just like an unknown name.
            Button b = GameObject.Find(w[1])?.GetComponent<Button>();
            if (b == null)
            {
                Console.WriteLine("no button " + w[1]);
                return;
            }
            b.onClick();
            Step();
        }
        else if (w.Length >= 3 && w[0] == "mouse" && float.TryParse(w[1], out float x) && float.TryParse(w[2], out float y) && (w.Length == 3 || (w.Length == 4 && w[3] is "left" or "right")))
        {
            // Takes three or four words and the last one decides the buttons, so "mouse 640 700"
            // releases both and "mouse 640 700 right" holds only the right one; the state persists
            // and no frame runs here.
            Input.mousePosition = new Vector3(x, y, 0f);
            Input.mouseButtons[0] = w[^1] == "left";
            Input.mouseButtons[1] = w[^1] == "right";
        }
        else if (w.Length == 2 && w[0] == "wait" && float.TryParse(w[1], out float seconds))
        {
            // Runs round(seconds × 60) frames, so 0.5 gives 30 and 2.9 gives 174; no Step follows,
            // but a scene switch inside these frames is still carried out by Frame itself.
            for (int i = 0; i < Math.Round(seconds * 60f); i++)
            {
                Engine.Frame();
            }
        }
        else if (w.Length == 1 && w[0] == "show")
        {
            foreach (GameObject o in SceneManager.objects.Where(o => o.activeInHierarchy))
            {
                Console.WriteLine(Show(o));
            }
        }
        else
        {
            Console.WriteLine("commands: click NAME | mouse X Y [left|right] | wait SECONDS | show");
        }
    }

    static string Show(GameObject o)
    {
        Text text = o.GetComponent<Text>();
        Color? c = o.GetComponent<Renderer>()?.material.color;
        // For example "Shield (3.00, 0.00, 0.00) forward (0.00, 0.00, 1.00)"; the text part
        // appears only for objects with Text and the colour part only for those with a Renderer.
        return o.name + " " + Show(o.transform.position) + " forward " + Show(o.transform.forward) + (text == null ? "" : " text \"" + text.text + "\"") + (c == null ? "" : $" colour ({c?.r:F2}, {c?.g:F2}, {c?.b:F2})");
    }

    static string Show(Vector3 v) => $"({v.x:F2}, {v.y:F2}, {v.z:F2})";

    static void AddScene(string name, Action build)
    {
        // A repeated name keeps the later builder; the "scene NAME" line printed before building
        // is how the tests see that a switch happened.
        SceneManager.scenes[name] = () =>
        {
            Console.WriteLine("scene " + name);
            build();
        };
    }

    static GameObject Make(string name, float x = 0f, float y = 0f, float z = 0f, string tag = "Untagged")
    {
        GameObject o = new GameObject(name);
        o.tag = tag;
        o.transform.position = new Vector3(x, y, z);
        return o;
    }

    static GameObject MakeButton(string name, Action onClick)
    {
        GameObject o = Make(name);
        o.AddComponent<Button>().onClick = onClick;
        return o;
    }

    static AudioClip[] Clip(string name)
    {
        return new[] { new AudioClip { name = name } };
    }

    static void MainMenu()
    {
        GameObject super = Make("SuperManager");
        super.AddComponent<AudioSource>();
        super.AddComponent<SuperManager>();
        Make("Main Camera", 0f, 0f, -10f, "MainCamera").AddComponent<Camera>();
        GameObject menu = Make("Menu");
        ButtonMethods m = menu.AddComponent<ButtonMethods>();
        m.sounds = Clip("click");
        // Flipped by each Hunzvi click, so the first click passes true and the next false; it
        // restarts at false whenever the menu is rebuilt.
        bool hunzvi = false;
        MakeButton("Play", () => m.GotoScene("Game"));
        menu.AddComponent<ButtonEnabler>().toEnable = new[]
        {
            MakeButton("Easy", m.setEasyButton),
            MakeButton("Standard", m.setStandardButton),
            MakeButton("Hard", m.setHardButton),
            MakeButton("Turbo", m.setSpecialButton),
            MakeButton("Hunzvi", () => m.hunz(hunzvi = !hunzvi))
        };
        MakeButton("Fullscreen", m.ToggleFullscreen);
        GameObject heart = Make("Menu Heart");
        Make("Menu Shield", 3f).AddComponent<ShieldNoGame>().target = heart.transform;
        Make("Ring").AddComponent<RotateThings>().v3 = new Vector3(0f, 1f, 0f);
        RotateInterp swing = Make("Swing").AddComponent<RotateInterp>();
        swing.from = Make("Swing From").transform;
        swing.to = Make("Swing To").transform;
        // A 90° turn about y takes forward (0, 0, 1) to (1, 0, 0), which is where
        // MenuDecorationsMove expects Swing to face.
        swing.to.rotation = Quaternion.AngleAxis(90f, new Vector3(0f, 1f, 0f));
        swing.cntinc = 1f;
        GameObject colour = Make("Colour");
        colour.AddComponent<Renderer>();
        colour.AddComponent<CycleRGB>();
    }

    static void Game()
    {
        CameraRotate rig = Make("CameraRig").AddComponent<CameraRotate>();
        // Placed at z = -10 before parenting, and the parent setter keeps world position, so the
        // camera stays ten units back while turning with the rig.
        Make("Main Camera", 0f, 0f, -10f, "MainCamera").AddComponent<Camera>().transform.parent = rig.transform;
        Manager game = Make("Manager", tag: "Manager").AddComponent<Manager>();
        GameObject heart = Make("Heart", tag: "Heart");
        heart.AddComponent<Collider>().radius = 1f;
        // Order matters: HunzviModeShowsTheHunzviHeart reads child 0 as the Hunzvi heart and child
        // 1 as the plain one.
        Make("Hunzvi Heart").transform.parent = heart.transform;
        Make("Plain Heart").transform.parent = heart.transform;
        GameObject shieldObject = Make("Shield", 3f, tag: "Shield");
        shieldObject.AddComponent<Collider>().radius = 1f;
        Shield shield = shieldObject.AddComponent<Shield>();
        shield.target = heart.transform;
        shield.game = game;
        game.HI = Make("Health").AddComponent<HealthIndicator>();
        // Steps of 1.2566 radians, a fifth of a turn, spread the five orbiters evenly on a circle
        // of radius 1.5; orbiter 1, for instance, sits near (0.46, 1.43, 0).
        game.HI.orbiters = Enumerable.Range(0, 5).Select(i => Make("Orbiter " + i, 1.5f * MathF.Cos(i * 1.2566f), 1.5f * MathF.Sin(i * 1.2566f))).ToArray();
        game.HI.burst = new GameObject("Burst", false);
        rig.stabilize = true;
        rig.game = game;
        rig.t1 = heart.transform;
        rig.t2 = Make("Askew", 6f, 3f).transform;
        Spawner spawner = Make("Spawner").AddComponent<Spawner>();
        spawner.ogreHurt = new[]
        {
            Projectile("Hurt", 250f, 1, ""),
            Projectile("Fast Hurt", 400f, 1, ""),
            Projectile("Side Hurt", 250f, 1, "")
        };
        // ProjectilesComeInFromTheEdges checks that copies of this third template appear only at
        // the left or right edge.
        spawner.ogreHurt[2].GetComponent<BasicProjectile>().onlyFromSides = true;
        spawner.ogreStatus = new[]
        {
            Projectile("Frozen", 250f, 0, "frozen"),
            Projectile("Slow", 250f, 0, "slow"),
            Projectile("Fast", 250f, 0, "fast"),
            Projectile("Disoriented", 250f, 0, "disoriented"),
            Projectile("Heal", 250f, -1, "")
        };
        Make("ScoreText").AddComponent<Text>();
    }

    static GameObject Projectile(string name, float speed, int damage, string status)
    {
        // Templates never join the scene, so they never start or move; only Instantiate copies are
        // live, and those copies share this sounds array.
        GameObject o = new GameObject(name, false);
        o.AddComponent<Rigidbody>().mass = 50f;
        o.AddComponent<Collider>().radius = 0.5f;
        BasicProjectile p = o.AddComponent<BasicProjectile>();
        p.speed = speed;
        p.damage = damage;
        p.status = status;
        p.statusTime = 3f;
        p.sounds = Clip("hit");
        return o;
    }

    static void EndScreen()
    {
        ButtonMethods m = Make("Scores").AddComponent<ButtonMethods>();
        m.setScoreTexts = true;
        m.sounds = Clip("click");
        Make("HighScoreText").AddComponent<Text>();
        Make("YourScoreText").AddComponent<Text>();
        Make("UnlockText").AddComponent<Text>();
        MakeButton("Retry", () => m.GotoScene("Game"));
        MakeButton("Menu", () => m.GotoScene("MainMenu"));
    }
}
