// The host's part: builds in code the scene that a Unity scene would hold, runs its frames,
// moves the mouse and prints what the scripts did.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The tests call Build, Frames, Drag and Release too, so this setup is shared with them.
/// </summary>
public static class Program
{
    public static moveplayer player;
    public static spawner spawner;

    /// <summary>
    /// The stub's GameObject constructor adds each object to Engine.scene, so every object made
    /// here takes part in frames.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, float z = 0, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, z);
        go.transform.SetParent(parent);
        return go;
    }

    /// <summary>
    /// Three children at x = -1, 0 and 1 on the given z: Rows("extras", 3) gives (-1, 0, 3), (0, 0,
    /// 3) and (1, 0, 3).
    /// </summary>
    static Transform Rows(string name, float z)
    {
        var rows = Make(name).transform;
        for (int i = 0; i < 3; i++)
        {
            Make(name + " row " + i, i - 1, 0, z, rows);
        }
        return rows;
    }

    public static void Build()
    {
        // Clears the old scene, delayed calls and mouse state, so each build from the tests starts
        // alike.
        Engine.NewScene();
        // The stub runs Awake inside AddComponent, so gamemanager.Instance is set here.
        var gm = Make("gamemanager").AddComponent<gamemanager>();
        gm.effects = Make("effect");
        gm.obj = Make("piece 0");
        gm.obj1 = Make("piece 1");
        gm.obj2 = Make("piece 2");
        gm.players = new[] { Make("next player") };
        // The level-complete test expects one piece and, for number below 3, the next player to be
        // switched on later.
        foreach (var go in new[] { gm.obj, gm.obj1, gm.obj2, gm.players[0] })
        {
            go.SetActive(false);
        }

        var body = Make("player");
        body.AddComponent<Rigidbody>();
        body.AddComponent<BoxCollider>();
        // The stub runs moveplayer's Awake here, after Rigidbody and BoxCollider exist; the fields
        // below are set before the first frame runs Start.
        player = body.AddComponent<moveplayer>();
        player.anim = body.AddComponent<Animator>();
        player.player_char = Make("character", parent: body.transform);
        player.p = Make("p", parent: body.transform);
        player.extras = Rows("extras", 3);
        player.extras1 = Rows("extras1", 4);
        player.prepos = Make("prepos", 0, 2, 0).transform;
        player.finalpos = Make("finalpos", 0, 0, 2).transform;
        player.number = 0;
        player.animno = 1;
        player.peicestospawn = 2;

        // The four counts sum to the six copies under obs that the spawner test expects.
        spawner = Make("spawner").AddComponent<spawner>();
        spawner.obs = Make("obstacle", 1, 2, 0);
        spawner.prefabs = Make("block");
        spawner.rightspawnno = 2;
        spawner.leftspawnno = 1;
        spawner.upspawnno = 3;
        spawner.downspawnno = 0;
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }

    // Holds the button and moves the mouse by (dx, dy) each frame.
    public static void Drag(float dx, float dy, int frames)
    {
        // The button is held before the first frame, so GetMouseButtonDown is true in that frame
        // only.
        Input.mouseHeld = true;
        for (int i = 0; i < frames; i++)
        {
            // Drag(6, -8, 20) moves the pointer 10 units a frame, (120, -160) in all.
            Input.mousePosition += new Vector3(dx, dy, 0);
            Engine.Frame();
        }
    }

    public static void Release()
    {
        Input.mouseHeld = false;
        Engine.Frame();
    }

    static string At(Vector3 v) => $"({v.x:F2}, {v.y:F2}, {v.z:F2})";

    static void Report(string step)
    {
        var gm = gamemanager.Instance;
        string[] flags = { "walk", "jump", "flip", "dance", "dance1", "dance2", "defeat" };
        var pieces = new[] { gm.obj, gm.obj1, gm.obj2 }.Where(o => o.activeSelf).Select(o => o.name);
        // Facing reads the quaternion's y alone: Euler(0, 180, 0) has y = 1 and identity has 0.
        Console.WriteLine($"== {step}: player at {At(player.transform.position)}, facing " +
            $"{(player.player_char.transform.rotation.y > 0.5f ? 180 : 0)}, animation [{string.Join(" ", flags.Where(player.anim.GetBool))}], " +
            $"rows left {player.extras.childCount} + {player.extras1.childCount}, " +
            $"effect clones {Engine.scene.Count(g => g.name == "effect(Clone)")}, collected {gm.collected}, " +
            $"piece [{string.Join(" ", pieces)}], next player {(gm.players[0].activeSelf ? "on" : "off")}");
    }

    public static void Main()
    {
        Build();
        Frames(1);
        Report("start");
        var copies = spawner.obs.transform.Cast<Transform>().GroupBy(t => At(t.position)).Select(g => $"{g.Count()} at {g.Key}");
        Console.WriteLine($"== obstacle holds {spawner.obs.transform.childCount} copies: {string.Join(", ", copies)}");
        Drag(6, -8, 20);
        Report("drag right and down");
        Release();
        Report("release");
        player.rowno = 0;
        player.destroy = true;
        Frames(1);
        Report("row 0 of extras cleared");
        Frames(61);
        Report("1 s later");
        player.rowno = 1;
        player.destroy = true;
        player.rowno1 = 2;
        player.destroy1 = true;
        Frames(1);
        Report("the rest of both lists cleared");
        // Capped at 600 frames, ten seconds, in case go is never set.
        for (int i = 0; i < 600 && !player.go; i++)
        {
            Engine.Frame();
        }
        Report("level complete");
        player.defeat();
        Report("defeat");
    }
}
