/*
 * Hosts the game scripts in a console. Start registers the menu and main scenes, which Menu and
 * Field build entirely in code, and runs the first frame. Each input line then goes through
 * Command, which turns it into a script method found by reflection, a screen tap or a run of
 * frames, and answers with Screen's one-line summary of the running scene. Every frame is 0.05 s
 * long, so time passes in whole frames.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part for the scripts: builds the two scenes in code, runs frames, takes button
/// presses and taps from standard input and prints the screen as one line after each command.
/// </summary>
public static class Program
{
    /// <summary>
    /// "wait 0.3" therefore runs 6 frames and "wait 9.5" runs 190.
    /// </summary>
    const float FrameTime = 0.05f;

    public static void Main()
    {
        Start();
        Console.WriteLine(Screen());
        for (string line; (line = Console.ReadLine()) != null;)
            Console.WriteLine(Command(line));
    }

    /// <summary>Loads the first scene and runs its first frame.</summary>
    public static void Start()
    {
        // The order is the build order: the menu at index 0 loads first, Application.LoadLevel
        // takes an index into this order and LoadLevelAsync a name.
        Engine.Start(("menu", Menu), ("main", Field));
        // Without this frame the first screen would not yet show anything the menu's scripts set
        // in Awake, Start or Update.
        Engine.Frame(FrameTime);
    }

    public static string Command(string line)
    {
        // Runs of spaces count as one separator; a blank line gives no words, so FirstOrDefault
        // yields null and the usage text is returned.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            // When a guard fails, as for an unknown script, a wrong argument count or an
            // unparseable argument, matching falls through to default, so the usage line is
            // printed and no frame runs.
            case "click" when words.Length is 2 or 3 && Click(words[1], words.ElementAtOrDefault(2)):
                Engine.Frame(FrameTime);
                break;
            case "tap" when words.Length == 3 && Number(words[1], out float x) && Number(words[2], out float y):
                // Input.clicked is cleared right after the next frame's Update pass, so only that
                // one frame's scripts see the tap.
                Engine.Tap(x, y);
                Engine.Frame(FrameTime);
                break;
            case "wait" when words.Length == 2 && Number(words[1], out float seconds):
                // The quotient is rounded because float division such as 0.3 / 0.05 need not come
                // out at exactly 6; zero, negative or sub-half-frame waits run no frame.
                for (int frame = (int)Math.Round(seconds / FrameTime); frame > 0; frame--)
                    Engine.Frame(FrameTime);
                break;
            default:
                return "commands: click SCRIPT.METHOD [ARG] | tap X Y | wait SECONDS";
        }
        return Screen();
    }

    /// <summary>
    /// Invariant culture keeps "0.3" a decimal under any system locale.
    /// </summary>
    static bool Number(string text, out float value) => float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    /// <summary>What a UI button does: calls a public method of a script in the running scene.</summary>
    static bool Click(string button, string argument)
    {
        // "GameManager.PauseGame" splits into a type name and a method name; a button with no dot
        // or more than one gets no method.
        var names = button.Split('.');
        // Searches active objects only, in scene order, and takes the first component whose type
        // name matches exactly.
        var script = Engine.Active.SelectMany(g => g.components).FirstOrDefault(c => c.GetType().Name == names[0]);
        var method = names.Length == 2 ? script?.GetType().GetMethod(names[1]) : null;
        var parameters = method?.GetParameters();
        if (parameters == null || parameters.Length != (argument == null ? 0 : 1))
            return false;
        object[] arguments;
        try
        {
            // Convert.ChangeType turns "true" into a bool or "3" into an int; text it cannot parse
            // throws FormatException and the click is refused.
            arguments = parameters.Select(p => Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        }
        catch (FormatException)
        {
            return false;
        }
        // An exception inside the called method goes to standard error through Engine.Try, and the
        // click still counts, so its frame runs.
        Engine.Try(() => { method.Invoke(script, arguments); return true; });
        return true;
    }

    static string Screen()
    {
        var shown = Engine.Active;
        var camera = Camera.main;
        // Scene name and camera position, then each active object with a Text as name and quoted
        // text, then every Canvas object, active or not, marked shows only when both object and
        // canvas are on, then a count per tag such as "bag x1", leaving out Untagged.
        return string.Join(" | ", new[] { Engine.SceneName + (camera ? " camera " + camera.transform.position : "") }
            .Concat(shown.Where(g => g.GetComponent<Text>() != null).Select(g => g.name + " \"" + g.GetComponent<Text>().text + "\""))
            .Concat(Engine.Objects.Where(g => g.GetComponent<Canvas>() != null).Select(g => g.name + (g.activeSelf && g.GetComponent<Canvas>().enabled ? " shows" : " hidden")))
            .Concat(shown.GroupBy(g => g.tag).Where(t => t.Key != "Untagged").Select(t => t.Key + " x" + t.Count())));
    }

    static void Menu()
    {
        var menu = new GameObject("Menu");
        menu.AddComponent<Canvas>();
        menu.AddComponent<MainMenu>();
        new GameObject("LevelValueMenu").AddComponent<Text>();
        new GameObject("LoadingScreenText").AddComponent<Text>();
        new GameObject("ProgressBar");
        new GameObject("LoadingCanvas").AddComponent<Canvas>().enabled = false;
        new GameObject("Ads").AddComponent<AdManager>();
    }

    /// <summary>
    /// The main scene. Terrains lie 89 apart along x; the bag, its target and the spawn points stand on
    /// the terrain that the saved level's camera looks at, as the field of that terrain.
    /// </summary>
    static void Field()
    {
        int level = PlayerPrefs.GetInt("LEVEL", 1);
        // Levels 1 to 4 use the terrain at x 0, 5 to 8 the one at 89, and 9 and above 178; level
        // 5, for example, puts the bag at (89, 1, 0).
        float field = level <= 4 ? 0 : level <= 8 ? 89 : 178;
        var camera = Make("Camera", "MainCamera", 0, 0).AddComponent<Camera>();
        var manager = Make("GameManager", "Untagged", 0, 0);
        manager.AddComponent<AudioSource>();
        var game = manager.AddComponent<GameManager>();
        game.gameCamera = camera;
        // Prefab takes the object out of the scene, so only Instantiate copies stand in it; the
        // widened collider covers x -270 to 270 and z -50 to 50 around a copy.
        game.playGround = Engine.Prefab(Make("Ground", "ground", 0, 0, 1));
        game.playGround.GetComponent<Collider>().size = new Vector3(540, 1, 100);
        game.Walls = Enumerable.Range(0, 3).Select(i => Engine.Prefab(Make("Wall_" + (i + 1), "Untagged", 89 * i, 24))).ToArray();
        game.GameOverCanvas = Make("GameOverCanvas", "Untagged", 0, 0);
        game.GameOverCanvas.AddComponent<Canvas>();
        game.GameOverCanvas.SetActive(false);
        game.gameOverSound = new AudioClip { name = "GameOverSound" };
        Make("MoneyManager", "Untagged", 0, 0).AddComponent<MoneyManager>();
        Make("Starter", "Untagged", 0, 0);
        foreach (var label in new[] { "LevelValue", "MoneyValue", "WarningInfo" })
            Make(label, "Untagged", 0, 0).AddComponent<Text>();
        Make("InfoUser", "Untagged", 0, 0).AddComponent<Canvas>().enabled = false;

        var security = Make("SecurityManager", "securityManager", 0, 0).AddComponent<SecurityMenu>();
        // Each unit prefab is tagged with its lowercased name; the tests index Hero in this order,
        // Hero[1] being the dog and Hero[3] the security unit.
        security.Hero = new[] { "Duterte", "Dog", "Police", "Security" }
            .Select(unit => Agent(Engine.Prefab(Make(unit, unit.ToLower(), 0, 0, 1.5f)), 10)).ToArray();
        foreach (var unit in security.Hero)
            unit.AddComponent<Hero>();

        var spawner = Make("BulletSpawner", "bulletSpawner", 0, 0).AddComponent<BulletSpawner>();
        spawner.bullet = Enumerable.Range(1, 4).Select(i => Agent(Engine.Prefab(Make("Bullet_" + i, "bullet", 0, 0, 1)), 1)).ToArray();
        foreach (var bullet in spawner.bullet)
            bullet.AddComponent<Bullet>();
        // At level 1 the spawn points stand at (0, -19), (36, -18) and (-36, 18) in x and z.
        spawner.bulletPos = new[] { Make("Spawn_1", "Untagged", field, -19), Make("Spawn_2", "Untagged", field + 36, -18), Make("Spawn_3", "Untagged", field - 36, 18) };

        var bag = Agent(Make("Bag", "bag", field, 0, 2), 0.5f);
        bag.AddComponent<SpawnerPoint>().postarget = Make("BagTarget", "Untagged", field + 4, 2);
        var blocks = new[] { 0, 0, 0, 89, 89, 89, 178 };
        Make("BlockedSpots", "Untagged", 0, 0).AddComponent<BlockedSpot>().blockedSpot =
            blocks.Select((x, i) => Engine.Prefab(Make("Block_" + (i + 1), "block", x + 12 - 8 * (i % 3), 10, 4))).ToArray();
        Make("Warning", "Untagged", 0, 0).AddComponent<Warning>();
    }

    /// <summary>An object standing at (x, 1, z); a size above zero gives it a collider of that size.</summary>
    static GameObject Make(string name, string tag, float x, float z, float size = 0)
    {
        // The GameObject constructor adds the object to the scene being built.
        var obj = new GameObject(name) { tag = tag };
        obj.transform.position = new Vector3(x, 1, z);
        // Without a size the object gets no collider, so raycasts and contacts pass it by.
        if (size > 0)
            obj.AddComponent<Collider>().size = new Vector3(size, size, size);
        return obj;
    }

    static GameObject Agent(GameObject obj, float speed)
    {
        obj.AddComponent<NavMeshAgent>().speed = speed;
        return obj;
    }
}
