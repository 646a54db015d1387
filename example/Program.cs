/*
 * Drives the game from standard input. Start loads scene 1, and its sceneLoaded handler Fill
 * builds the menu and audio once, then builds a player, platform, spawners, remover and touch
 * buttons on each later world load. Command maps a line to a parameterless MenuManager method, a
 * touch press or release, or a wait. It then steps the engine 0.02 s per frame and prints one
 * status line. The touch buttons in static fields are replaced on every world load, and pressed
 * remembers the latest press so release acts on it.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// Does the host's part: builds each scene in code as the inspector would wire it, runs frames at
/// 50 a second and turns typed commands into the menu's buttons and the touch buttons.
/// </summary>
public static class Program
{
    const float Frame = 0.02f;
    /// <summary>
    /// Null at first and false once a load removes their objects, so "left" and "right" are refused
    /// as unknown in the menu scene.
    /// </summary>
    static TouchEvents left;
    static TouchEvents right;
    /// <summary>
    /// A new press replaces this, so release goes to the most recent press, whichever button it
    /// was.
    /// </summary>
    static TouchEvents pressed;

    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    /// <summary>Loads the menu and runs a frame, in which the menu marks itself to survive loads.</summary>
    public static void Start()
    {
        // Removing first keeps Fill subscribed once however often Start runs, as the tests call it
        // for every case.
        SceneManager.sceneLoaded -= Fill;
        SceneManager.sceneLoaded += Fill;
        // The load removes every object whose root is not kept, then raises sceneLoaded before
        // returning, so Fill has built the scene before the frame below runs the Start messages.
        SceneManager.LoadScene(1);
        Engine.Step(Frame);
    }

    /// <summary>Runs a command, then a frame (or the frames of a wait), then prints the status line.</summary>
    public static void Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Looks up a public parameterless method declared on MenuManager itself under the whole
        // trimmed line, so "StartSpaceGame" presses that button while inherited members and
        // methods taking arguments can't be reached.
        var button = typeof(MenuManager).GetMethod(line.Trim(), BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
        var frames = 1;
        if (button != null)
        {
            button.Invoke(Object.FindAnyObjectByType<MenuManager>(), null);
        }
        else if ((line == "left" && left) || (line == "right" && right))
        {
            pressed = line == "left" ? left : right;
            pressed.OnPointerDown(null);
        }
        else if (line == "release" && pressed)
        {
            pressed.OnPointerUp(null);
        }
        else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds) && seconds >= 0)
        {
            // Invariant parsing means the decimal point is always "."; "wait 2.5" gives 125
            // frames, "wait 0" none but still prints the status, and a negative or unparsable time
            // falls to the error below.
            frames = (int)Math.Round(seconds / Frame);
        }
        else
        {
            Console.WriteLine($"{line}: no such command");
            // An unknown line steps no frame and prints no status.
            return;
        }
        for (int i = 0; i < frames; i++)
        {
            Engine.Step(Frame);
        }
        var menu = Object.FindAnyObjectByType<MenuManager>();
        var game = GameplayManager.Instance;
        var player = Object.FindAnyObjectByType<PlayerController>();
        // Names, among game, win and end, only the panels active now.
        var panels = new[] { menu.gamePanel, menu.winPanel, menu.endPanel }.Where(p => p.activeSelf).Select(p => p.name);
        // "-" when no player exists, as in the menu; otherwise the position to two decimals and
        // the body type.
        var at = player ? FormattableString.Invariant($"{player.transform.position.x:0.##},{player.transform.position.y:0.##} {player.GetComponent<Rigidbody2D>().bodyType}") : "-";
        Console.WriteLine(FormattableString.Invariant(
            $"scene {SceneManager.GetActiveScene().buildIndex} | time scale {Time.timeScale} | speed {(game ? game.GetGameSpeed() : 0f)} | score {menu.scoreText.text} | shield {menu.shelidHP.text} | panels {string.Join(",", panels)} | player {at} | obstacles {Count<ObstacleMove>()} | power-ups {Count<PowerUpMove>()}"));
    }

    /// <summary>
    /// Counts only components on active objects, so the inactive prefabs the spawners copy are left
    /// out.
    /// </summary>
    static int Count<T>() => Object.FindObjectsByType<T>(FindObjectsSortMode.None).Length;

    /// <summary>Scene 1 is the menu, built while none exists yet; 2, 3 and 4 are the worlds.</summary>
    static void Fill(Scene scene, LoadSceneMode mode)
    {
        // The menu survives loads, so a return to scene 1 finds it and builds nothing; only the
        // first load builds it.
        if (scene.buildIndex == 1)
        {
            if (!Object.FindAnyObjectByType<MenuManager>())
            {
                BuildMenu();
            }
            return;
        }
        // Every index other than 1 gets the same world.
        var game = new GameObject("GameplayManager").AddComponent<GameplayManager>();
        // A solid 1×1 box at the origin; its bottom at -0.5 stays clear of the platform's top at
        // -2.5.
        var player = Box("Player", 0f, 0f, 1f, 1f, false, "Player");
        Set(game, "playerRb", player.AddComponent<Rigidbody2D>());
        player.AddComponent<Animator>();
        var controller = player.AddComponent<PlayerController>();
        Set(game, "platform", Box("Platform", 0f, -3f, 20f, 1f, false, "Ground"));

        var area = new GameObject("ObjectSpawner").AddComponent<ObjectSpawner>();
        // Each corner is a child of the spawner, so it is removed whenever the spawner is.
        Transform Corner(float x, float y)
        {
            var point = Child(area, "point").transform;
            point.position = new Vector3(x, y);
            return point;
        }
        // The corners span x -7.25 to 7.25 and y -7 to -6, below the player.
        area.point1 = Corner(-7.25f, -6f);
        area.point2 = Corner(7.25f, -6f);
        area.point3 = Corner(-7.25f, -7f);
        area.point4 = Corner(7.25f, -7f);
        Spawner<ObstacleMove>(0.5f);
        Spawner<PowerUpMove>(2f);

        // A 1-high object touches this strip at y 6 once its centre reaches y 5, since boxes
        // overlap when the centre gap is at most half their summed sizes.
        Box("Remover", 0f, 6f, 40f, 1f, true, "remover").AddComponent<ObstacleRemover>();
        new GameObject("Backdrop").AddComponent<RepeatingBG>();
        // Touch id 2 steers left and 1 right.
        left = TouchButton(controller, 2);
        right = TouchButton(controller, 1);
    }

    static void BuildMenu()
    {
        var speaker = new GameObject("AudioManager");
        var audio = speaker.AddComponent<AudioManager>();
        Set(audio, "musicSource", speaker.AddComponent<AudioSource>());
        Set(audio, "SFXSource", speaker.AddComponent<AudioSource>());
        // AudioManager needs a field for each SoundType name, or GetField returns null and Set
        // throws; the clip's name is what a played sound prints.
        foreach (var clip in Enum.GetNames(typeof(SoundType)))
        {
            Set(audio, clip, new AudioClip { name = clip });
        }

        var menu = new GameObject("MenuManager").AddComponent<MenuManager>();
        menu.gamePanel = Child(menu, "game");
        menu.winPanel = Child(menu, "win");
        menu.endPanel = Child(menu, "end");
        // Only the game panel starts active.
        menu.winPanel.SetActive(false);
        menu.endPanel.SetActive(false);
        menu.shelidHP = Child(menu, "shield").AddComponent<TMP_Text>();
        menu.scoreText = Child(menu, "score").AddComponent<TMP_Text>();
        menu.winscoreText = Child(menu, "win score").AddComponent<TMP_Text>();
        menu.endscoreText = Child(menu, "end score").AddComponent<TMP_Text>();
    }

    /// <summary>The prefab stays inactive, out of the running scene; the spawner makes active copies.</summary>
    static void Spawner<T>(float interval) where T : MonoBehaviour, new()
    {
        // A trigger, so its copies' contacts raise OnTriggerEnter2D.
        var prefab = Box(typeof(T).Name, 0f, 0f, 1f, 1f, true);
        prefab.AddComponent<T>();
        // Inactive, the prefab is skipped by object searches: no Update, no physics, not counted;
        // Instantiate makes active copies.
        prefab.SetActive(false);
        // Both spawners share this name and differ only in prefab and interval.
        var spawner = new GameObject("ObstacleSpawner").AddComponent<ObstacleSpawner>();
        spawner.spawn_duration = interval;
        spawner.obstacle_instance = new[] { prefab };
    }

    static TouchEvents TouchButton(PlayerController player, int touchId)
    {
        var button = new GameObject("TouchEvents").AddComponent<TouchEvents>();
        var start = new UnityEvent();
        // The listeners capture the player and touch id; the end event sends 0.
        start.AddListener(() => player.OnMoveTouchInput(touchId));
        var end = new UnityEvent();
        end.AddListener(() => player.OnMoveTouchInput(0));
        Set(button, "OnTouchStart", start);
        Set(button, "OnTouchEnd", end);
        return button;
    }

    static GameObject Box(string name, float x, float y, float width, float height, bool trigger, string tag = "Untagged")
    {
        var gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.position = new Vector3(x, y);
        var box = gameObject.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return gameObject;
    }

    static GameObject Child(Component parent, string name)
    {
        var child = new GameObject(name);
        // A child is removed with its parent and kept on load when its root is.
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>The inspector's stand-in: sets a serialized field, private or public.</summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
}
