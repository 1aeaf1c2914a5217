// The editor's part of Unity: builds with the game's own classes what the scenes Menu, GameScene and
// Finish hold, wired field by field; and the player's part: runs the typed commands as frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Length of every frame the host runs; "wait" turns seconds into a count of these frames.
    /// </summary>
    public const float step = 1 / 60f;
    /// <summary>
    /// Set by each GameScene build and not cleared by the other scenes' builds; Status reads its
    /// debug text while GameScene is active.
    /// </summary>
    public static GameManager game;

    /// <summary>
    /// Clickable buttons by name, each with the action its click runs; a later Panel of the same
    /// name replaces the earlier entry.
    /// </summary>
    private static Dictionary<string, (GameObject button, Action onClick)> buttons = new Dictionary<string, (GameObject, Action)>();
    private static Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode> { { "w", KeyCode.W }, { "a", KeyCode.A }, { "s", KeyCode.S }, { "d", KeyCode.D }, { "esc", KeyCode.Escape } };

    public static void Register()
    {
        foreach ((string scene, Action build) in new (string, Action)[] { ("Menu", BuildMenu), ("GameScene", BuildGame), ("Finish", BuildFinish) })
        {
            SceneManager.builders[scene] = () =>
            {
                // Emptied before each build so Status and "click" see only the new scene's
                // buttons, not those of the scene it replaced.
                buttons.Clear();
                build();
            };
        }
    }

    // A key is pressed in the next frame, "click NAME" clicks a shown button, "wait SECONDS" runs that long
    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 1 && keys.TryGetValue(words[0], out KeyCode key))
        {
            Engine.Frame(step, key);
        }
        else if (words.Length == 2 && words[0] == "click")
        {
            // An unknown name, or a button whose panel is hidden, clicks nothing, but the frame
            // below still runs.
            if (buttons.TryGetValue(words[1], out var button) && button.button.activeInHierarchy)
            {
                button.onClick();
            }
            Engine.Frame(step);
        }
        else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            // Frames run = seconds / step, rounded: "wait 2.8" gives 168 frames and "wait 0.1"
            // gives 6; a zero or negative time runs none.
            for (int i = 0; i < Math.Round(seconds / step); i++)
            {
                Engine.Frame(step);
            }
        }
        else
        {
            Console.WriteLine("Commands: w, a, s, d, esc, click NAME, wait SECONDS");
        }
    }

    // The scene's shown buttons and texts
    public static string Status()
    {
        // Only buttons whose own object and panel are both active are listed, each as [name].
        IEnumerable<string> shown = buttons.Where(b => b.Value.button.activeInHierarchy).Select(b => "[" + b.Key + "]");
        return SceneManager.activeScene + ": " + (SceneManager.activeScene == "GameScene" ? game.debugText.text : string.Join(" ", shown));
    }

    private static void BuildMenu()
    {
        // The Menu script gets the three panels; each panel's single button calls the matching
        // Menu method.
        Menu menu = new GameObject("Menu").AddComponent<Menu>();
        menu.acceptPanel = Panel("Accept", menu.AcceptMenu);
        menu.controlsPanel = Panel("Controls", menu.ControlsMenu);
        menu.gameplayPanel = Panel("Play", menu.PlayGame);
    }

    private static void BuildFinish()
    {
        Panel("Quit", new GameObject("Ending").AddComponent<Ending>().QuitGame);
    }

    // A panel holding one button
    private static GameObject Panel(string name, Action onClick)
    {
        GameObject panel = new GameObject(name + "Panel");
        GameObject button = new GameObject(name);
        // Parenting makes the button's activeInHierarchy follow the panel's, which is what click
        // and Status check.
        button.transform.SetParent(panel.transform, false);
        buttons[name] = (button, onClick);
        return panel;
    }

    private static void BuildGame()
    {
        // Index order Red, Blue, Yellow, Green feeds the dot prefabs below; ReadLevel tells the
        // tiles apart by their first letters R, B, Y and G.
        Tile[] tiles = { TileAsset("Red", new Color(1, 0, 0, 1)), TileAsset("Blue", new Color(0, 0, 1, 1)), TileAsset("Yellow", new Color(1, 1, 0, 1)), TileAsset("Green", new Color(0, 1, 0, 1)) };
        game = new GameObject("GameManager").AddComponent<GameManager>();
        game.world = new GameObject("World");
        game.levels.Add(ReadLevel("Level1.txt", tiles));
        game.levels.Add(ReadLevel("Level2.txt", tiles));
        game.debugText = new GameObject("DebugText").AddComponent<Text>();

        game.player = new GameObject("Player").AddComponent<Player>();
        game.player.gameManager = game;
        game.player.effect = Engine.Prefab("Effect");
        game.player.cameraAnimator = new GameObject("Main Camera").AddComponent<Animator>();

        // A dot reaches the marker 1.7 s after it spawns; dots spawn 120 apart, so one at a time fits in it
        RhythmBar bar = new GameObject("RhythmBar").AddComponent<RhythmBar>();
        // The marker at x 0, size 60, and a dot of size 40 overlap while the dot's x is within 50
        // of 0, since Overlaps needs |dx| * 2 < 60 + 40.
        bar.dotHitMarker = Box(new GameObject("DotHitMarker"), 0, 60).AddComponent<DotHitMarker>();
        bar.hitMarker = bar.dotHitMarker.gameObject.AddComponent<Image>();
        // A dot touches the destroyer while its x lies between -160 and -80; the destroyer never
        // touches the marker, because 120 * 2 is not under 40 + 60.
        bar.dotDestroyer = Box(new GameObject("DotDestroyer"), -120, 40).AddComponent<DotDestroyer>();
        bar.dotDestroyer.gameObject.tag = "DotDestory";
        game.rhythmBar = bar.gameObject;

        DotSpawner spawner = new GameObject("DotSpawner").AddComponent<DotSpawner>();
        spawner.transform.position = new Vector2(480, 0);
        spawner.dotRed = DotPrefab(tiles[0]);
        spawner.dotBlue = DotPrefab(tiles[1]);
        spawner.dotYellow = DotPrefab(tiles[2]);
        spawner.dotGreen = DotPrefab(tiles[3]);
        game.dotSpawner = spawner.gameObject;
    }

    private static Tile TileAsset(string id, Color color)
    {
        Tile tile = ScriptableObject.CreateInstance<Tile>();
        tile.id = id;
        tile.color = color;
        tile.tile = Engine.Prefab(id + "Tile");
        tile.tile.tag = "Tile";
        return tile;
    }

    private static GameObject DotPrefab(Tile tile)
    {
        // A size-40 template at x 0, kept out of the scene until cloned; clones keep the Dot tag
        // and the id and colour copied from the tile.
        GameObject prefab = Box(Engine.Prefab("Dot" + tile.id), 0, 40);
        prefab.tag = "Dot";
        Dot dot = prefab.AddComponent<Dot>();
        dot.id = tile.id;
        dot.color = tile.color;
        return prefab;
    }

    // At x on the rhythm bar, with a square collider of that size
    private static GameObject Box(GameObject box, float x, float size)
    {
        // y is always 0, so whether these boxes overlap depends on x alone.
        box.transform.position = new Vector2(x, 0);
        box.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
        return box;
    }

    // Five rows of nine tiles, the first letter of a tile's id or '.' for none, then the sequence of tile indices
    private static Level ReadLevel(string file, Tile[] tiles)
    {
        // The file is read from a Levels folder beside the program; a missing file throws here.
        string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Levels", file));
        Level level = ScriptableObject.CreateInstance<Level>();
        // The five rows joined give 45 entries, index = row * 9 + column, so 18 is row 2, column
        // 0; a '.' matches no tile and Array.Find gives null.
        level.tiles.AddRange(lines.Take(5).SelectMany(row => row).Select(c => Array.Find(tiles, t => t.id[0] == c)));
        level.sequence.AddRange(lines[5].Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse));
        return level;
    }
}
