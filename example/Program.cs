// The start: plays the Unity engine's part for the game's scripts. It builds the two scenes from the
// real classes of src/, runs frames, feeds typed key and axis input and prints what is on screen.
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>The scenes of the game, registered by name as Unity's build settings would list them.</summary>
public static class Scenes
{
    /// <summary>One placeholder sprite per item index: the art is missing.</summary>
    public static Sprite[] sprites = { new Sprite("item0"), new Sprite("item1"), new Sprite("item2") };

    /// <summary>
    /// Each entry builds its scene from nothing when SceneManager loads that name. Registering
    /// again overwrites the same two keys, so Start can run more than once, as each test does.
    /// </summary>
    public static void Register()
    {
        // The main menu is one object whose MainMenu script gets Game as the scene to load for a
        // new game.
        SceneManager.buildSettings["MainMenu"] = () => new GameObject("MainMenu").AddComponent<MainMenu>().newGameScene = "Game";
        SceneManager.buildSettings["Game"] = Game;
    }

    private static void Game()
    {
        // The players stand at x -3 and x 3 on y 0, and the camera below is placed over player 1
        // at x -3.
        GameObject player1 = Player(1, -3), player2 = Player(2, 3);
        var consumers = new ItemConsumer[3];
        for (int i = 0; i < 3; i++)
        {
            // Index i gives x = -3, 0, 3: spawners sit on y 3 and consumers below them on y -3, so
            // each station lies 3 units from its neighbours and 6 from the one across.
            GameObject spawner = Station("Spawner" + i, "ItemSpawner", i * 3 - 3, 3);
            ItemSpawner spawning = spawner.AddComponent<ItemSpawner>();
            spawning.item_index = i;
            spawning.item_sprite = sprites[i];
            spawning.time = 2;
            spawning.cons = spawner.AddComponent<AudioSource>();
            // The Animation child is added before this slot, so in Program.Shown the animation's
            // entry comes first, as in FadeOut:item1 item1.
            Slot(spawner, "Item");
            consumers[i] = Station("Consumer" + i, "ItemConsumer", i * 3 - 3, -3).AddComponent<ItemConsumer>();
            consumers[i].itens_sprites = sprites;
            consumers[i].times = new[] { 1f, 1.5f, 2f };
            Slot(consumers[i].gameObject, "Request");
        }
        // The pause menu starts inactive, so Show, GameObject.Find and FindObjectOfType skip it
        // until it is activated.
        GameObject pauseMenu = new GameObject("PauseMenu");
        pauseMenu.SetActive(false);
        MenuController menu = new GameObject("Menu").AddComponent<MenuController>();
        menu.mainMenuScene = "MainMenu";
        menu.pauseMenu = pauseMenu;
        DemandController demands = new GameObject("Demands").AddComponent<DemandController>();
        demands.item_consumers = consumers;
        demands.menu_controller = menu;
        GameObject camera = new GameObject("Camera");
        camera.transform.position = new Vector3(-3, 0, -10);
        camera.AddComponent<CameraController>().player = player1;
    }

    private static GameObject Player(int number, float x)
    {
        GameObject player = Body("Player" + number, "Player", x, 0);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<PlayerContrroler>().playerNumber = number;
        Slot(player, "Hand");
        return player;
    }

    /// <summary>A tagged collider, which FindNearestObject looks for.</summary>
    private static GameObject Body(string name, string tag, float x, float y)
    {
        GameObject body = new GameObject(name) { tag = tag };
        body.transform.position = new Vector3(x, y, 0);
        body.AddComponent<Collider2D>();
        return body;
    }

    /// <summary>A station's first child plays its animation, hidden till then.</summary>
    private static GameObject Station(string name, string tag, float x, float y)
    {
        GameObject station = Body(name, tag, x, y);
        GameObject animation = Child(station, "Animation");
        // The renderer starts disabled, so Program.Shown leaves it out until a script enables it.
        animation.AddComponent<SpriteRenderer>().enabled = false;
        animation.AddComponent<Animator>();
        return station;
    }

    /// <summary>A child that holds one item and shows it.</summary>
    private static void Slot(GameObject parent, string name)
    {
        GameObject slot = Child(parent, name);
        slot.AddComponent<SpriteRenderer>();
        // Every slot shares Scenes.sprites, one sprite per item index.
        slot.AddComponent<Inventary>().itens_sprites = sprites;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }
}

public static class Program
{
    public static void Main()
    {
        // Application.Quit raises quitting, and only this console start turns that into ending the
        // process; the tests add their own handler instead.
        Application.quitting += () => System.Environment.Exit(0);
        Start();
        string line;
        // Commands are read until standard input ends, when ReadLine gives null.
        while ((line = System.Console.ReadLine()) != null)
            Command(line);
    }

    public static void Start()
    {
        Scenes.Register();
        // LoadScene only records the name. The frame that follows builds the main menu in its
        // EndFrame, so the menu exists once Start returns.
        SceneManager.LoadScene("MainMenu");
        Engine.Frame();
    }

    public static void Command(string line)
    {
        // The TryParse in a when clause assigns value, and a failed parse makes its case not
        // match, so "axis X abc" falls to Unknown command.
        float value = 0;
        // RemoveEmptyEntries makes extra spaces harmless and turns a blank line into an empty
        // array, which case [] ignores.
        switch (line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries))
        {
            // Setting an axis runs no frame; the value is read from the next frame on and stays
            // until it is set again.
            case ["axis", var name, var text] when float.TryParse(text, CultureInfo.InvariantCulture, out value):
                Input.SetAxis(name, value);
                break;
            case ["press", var name]:
                Input.Press(name);
                // Input.NextFrame makes the press visible in this frame only, so the command plays
                // exactly one frame with the key down.
                Engine.Frame();
                break;
            case ["wait", var text] when float.TryParse(text, CultureInfo.InvariantCulture, out value):
                // Seconds are rounded to whole 0.02 s frames: wait 0.16 runs 8 frames, wait 1.9
                // runs 95, and a value under 0.01 or a negative one runs none.
                for (int frame = (int)System.Math.Round(value / Engine.frameTime); frame > 0; frame--)
                    Engine.Frame();
                break;
            case ["click", var button]:
                Click(button);
                break;
            case ["show"]:
                Show();
                break;
            case []:
                break;
            default:
                System.Console.WriteLine("Unknown command: " + line);
                break;
        }
    }

    /// <summary>What the scenes' UI buttons call; a click is handled within a frame.</summary>
    private static void Click(string button)
    {
        MainMenu main = Object.FindObjectOfType<MainMenu>();
        MenuController menu = Object.FindObjectOfType<MenuController>();
        // A button counts as on screen only while its menu is: Resume and MainMenu need an active
        // pause menu, and Play and Quit need a MainMenu object.
        bool paused = menu != null && menu.pauseMenu.activeSelf;
        System.Action action = button switch
        {
            "Play" when main != null => main.sceneSelect,
            "Quit" when main != null => main.quitGame,
            "Resume" when paused => menu.ResumeGame,
            "MainMenu" when paused => menu.ReturnToMain,
            _ => null
        };
        if (action == null)
        {
            System.Console.WriteLine("No button " + button + " on screen");
            return;
        }
        action();
        // SceneManager swaps scenes only at the end of a frame, so this frame lets a scene change
        // that the action requested take effect.
        Engine.Frame();
    }

    private static void Show()
    {
        Scene scene = SceneManager.GetActiveScene();
        System.Console.WriteLine(System.FormattableString.Invariant($"Scene {scene.name}, time {Time.time:0.00}"));
        // Only active root objects are listed. Their children show up through Shown, and an
        // inactive root such as the pause menu is left out.
        foreach (GameObject shown in scene.GetRootGameObjects().Where(o => o.activeSelf))
            System.Console.WriteLine($"  {shown.name} {shown.transform.position} {Shown(shown)}");
    }

    /// <summary>The sprite of each enabled SpriteRenderer in the object or its children, with the animation that plays it.</summary>
    public static string Shown(GameObject shown) =>
        string.Join(" ", shown.GetComponentsInChildren<SpriteRenderer>().Where(r => r.enabled)
            .Select(r => (r.GetComponent<Animator>()?.state is string state ? state + ":" : "") + r.sprite?.name));
}
