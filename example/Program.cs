// Does Unity's part for the game's scripts: builds the scenes in code (there are no scene files),
// runs frames with the typed input held and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Runs the game from the console: Start registers the Level and Scoreboard scenes as methods that
// build their objects and loads Level. Each typed line then goes to Command, which sets Input's
// held axes and keys and advances Engine frames, or clicks the button on screen. Screen reads the
// result back from the engine's static state: the active scene, the score text and every active
// block's position and turn.
Host.Start();
for (string line; (line = Console.ReadLine()) != null;)
    Console.WriteLine(Host.Command(line) ? Host.Screen()
        : "Type <frames> [Horizontal=<v>] [Vertical=<v>] [Rotation=<v>] [Space], or click");

public static class Host
{
    static readonly string[] axes = { "Horizontal", "Vertical", "Rotation" };

    public static void Start()
    {
        // With the invariant culture, float.TryParse reads "0.5" and Screen prints 0.50 with a
        // point, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Start can run more than once in a process, as the tests do, and this check keeps Roof
        // from being added twice.
        if (!LayerMask.layers.Contains("Roof"))
            LayerMask.layers.Add("Roof");
        // Cleared so a repeated start adds no duplicate scenes; the order makes Level index 0 and
        // Scoreboard index 1, the index sent with OnLevelWasLoaded.
        SceneManager.scenes.Clear();
        SceneManager.scenes.Add(("Level", Level));
        SceneManager.scenes.Add(("Scoreboard", Scoreboard));
        SceneManager.LoadScene("Level");
        // LoadScene only records the name, so this frame still runs the old objects and builds
        // Level at its end.
        Engine.Frame();
    }

    // "<frames> [Axis=<v>]... [Space]" runs frames with those axes held and Space pressed in the
    // first; "click" clicks the button on screen and runs a frame. False for any other line.
    public static bool Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 1 && words[0] == "click")
        {
            // With no Button on screen, as in Level, nothing is clicked, but a frame still runs
            // and the line counts as accepted.
            MonoBehaviour.FindObjectsOfType<Button>().FirstOrDefault()?.ChangeScene();
            Engine.Frame();
            return true;
        }
        if (words.Length == 0 || !int.TryParse(words[0], out int frames))
            return false;
        // Axes from an earlier command are dropped; Engine clears keysDown after each frame, so
        // Space is pressed in the first frame only.
        Input.axes.Clear();
        foreach (var word in words.Skip(1))
        {
            var parts = word.Split('=');
            if (word == "Space")
                Input.keysDown.Add(KeyCode.Space);
            else if (parts.Length == 2 && axes.Contains(parts[0]) && float.TryParse(parts[1], out float value))
                Input.axes[parts[0]] = value;
            else
                return false;
        }
        // A zero or negative count runs no frames.
        for (int i = 0; i < frames; i++)
            Engine.Frame();
        return true;
    }

    public static string Screen()
    {
        var lines = new List<string>();
        lines.Add($"[{SceneManager.GetActiveScene().name}] {MonoBehaviour.FindObjectsOfType<Score>().FirstOrDefault()?.scorefield.text}");
        foreach (var block in MonoBehaviour.FindObjectsOfType<Block>())
        {
            var p = block.transform.position;
            var q = block.transform.rotation;
            // For a turn about z alone, q is (0, 0, sin(θ/2), cos(θ/2)), so doubling atan2(z, w)
            // gives θ back, and the remainder folds it into -180..180; a turn of -90 has z -0.707
            // and w 0.707, atan2 gives -45, doubled -90.
            int degrees = (int)Math.Round(Math.IEEERemainder(2 * Math.Atan2(q.z, q.w) * 180 / Math.PI, 360));
            lines.Add($"  {block.gameObject.name} at ({p.x:0.00}, {p.y:0.00}) turned {degrees}");
        }
        return string.Join("\n", lines);
    }

    public static void Level()
    {
        Box("Floor", 0, -0.5f, 8, 1);
        // A wide trigger far below the floor, in the path of anything that falls past it.
        Box("Shredder", 0, -12, 40, 2, true).gameObject.AddComponent<Shredder>();
        // A trigger strip from y 0.1 to 0.5, resting on the floor's top at 0; as a trigger it is
        // never stopped by the physics step and never stops a block.
        var marker = Box("Marker", 0, 0.3f, 8, 0.4f, true).gameObject;
        marker.AddComponent<Rigidbody>();
        marker.AddComponent<HeightController>().timerLiftSet = 1;
        var spawner = new GameObject("Spawner").AddComponent<Spawner>();
        spawner.transform.position = new Vector3(0, 6, 0);
        spawner.spawnTimer = 1;
        // Each prefab stays in the scene inactive, so FindObjectsOfType and Screen skip it;
        // Instantiate gives active clones.
        spawner.blockTypes = new[] { Block("Cube", 1, 1), Block("Slab", 2, 0.5f), Block("Pillar", 0.5f, 2), Block("Brick", 1.5f, 1), Block("Tile", 1, 0.5f) };
        spawner.roofPiece = Block("Roof", 3, 0.5f);
        var score = new GameObject("Score");
        score.AddComponent<Score>().scorefield = score.AddComponent<Text>();
    }

    public static void Scoreboard() => new GameObject("Play again").AddComponent<Button>();

    static Collider Box(string name, float x, float y, float width, float height, bool trigger = false)
    {
        var box = new GameObject(name).AddComponent<Collider>();
        box.transform.position = new Vector3(x, y, 0);
        box.size = new Vector3(width, height, 1);
        box.isTrigger = trigger;
        return box;
    }

    // An inactive prefab that the Spawner clones.
    static GameObject Block(string name, float width, float height)
    {
        var prefab = Box(name, 0, 0, width, height).gameObject;
        prefab.SetActive(false);
        prefab.AddComponent<Rigidbody>();
        var block = prefab.AddComponent<Block>();
        block.fallSpeed = -4;
        block.maxSpeed = 6;
        block.rotateSpeed = 3;
        block.horizoMoveSpeed = 5;
        block.restTime = 0.5f;
        return prefab;
    }
}
