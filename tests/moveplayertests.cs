/*
 * Checks, on the scene Program.Build makes, what moveplayer and spawner do under the host's frame,
 * drag and release calls: walking and facing, blocked walking, row clearing and its effects, the
 * level-complete sequence, defeat, and obstacle copies. Each test builds anew and runs one frame
 * first; as the engine and Program keep static state, the assembly attribute turns off parallel
 * runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class moveplayertests
{
    readonly moveplayer player;
    readonly gamemanager gm;

    /// <summary>
    /// xUnit makes a new instance for each test, so every test gets a fresh scene and one frame in
    /// which each Start has run.
    /// </summary>
    public moveplayertests()
    {
        Program.Build();
        Program.Frames(1);
        player = Program.player;
        gm = gamemanager.Instance;
    }

    /// <summary>
    /// Euler(0, 180, 0) has y = 1, so 0.99 accepts only a near-exact half turn.
    /// </summary>
    static bool Facing180(moveplayer player) => player.player_char.transform.rotation.y > 0.99f;

    [Fact]
    public void drag_walks_the_player_and_release_stops_it()
    {
        Program.Drag(50, -50, 20);
        var velocity = player.rb.velocity;
        // Dragging right and down must give +x and -z velocity of at most 1.2, with 0.0001 of
        // float slack.
        Assert.True(velocity.x > 0 && velocity.z < 0 && velocity.magnitude <= 1.2001f);
        Assert.True(player.transform.position.x > 0.1f && player.transform.position.z < -0.1f);
        Assert.True(player.anim.GetBool("walk"));
        Assert.True(Facing180(player));

        // A single frame of upward drag must turn the character back.
        Program.Drag(0, 50, 1);
        Assert.False(Facing180(player));

        Program.Release();
        Assert.Equal(0, player.rb.velocity.magnitude);
        Assert.False(player.anim.GetBool("walk"));
    }

    [Fact]
    public void no_walk_while_move_is_set()
    {
        gm.move = true;
        Program.Drag(50, -50, 10);
        // Zero magnitude means the player never left the origin where Build put it.
        Assert.Equal(0, player.transform.position.magnitude);
        Assert.False(player.anim.GetBool("walk"));
    }

    [Fact]
    public void clearing_rows_leaves_an_effect_at_each_row_for_1_s()
    {
        // rowno 1 is expected to clear two extras rows (3 to 1 left) and rowno1 0 one extras1 row
        // (3 to 2), so three effects must sit at these saved positions.
        var rows = player.extraprefabs.Take(2).Concat(player.extraprefabs1.Take(1)).Select(r => r.transform.position).ToList();
        player.rowno = 1;
        player.destroy = true;
        player.rowno1 = 0;
        player.destroy1 = true;
        Program.Frames(1);

        var effects = Engine.scene.Where(g => g.name == "effect(Clone)").Select(g => g.transform.position).ToList();
        Assert.Equal(3, effects.Count);
        Assert.All(rows, r => Assert.Contains(effects, e => Vector3.Distance(e, r) < 1e-5f));
        Assert.Equal(1, player.extras.childCount);
        Assert.Equal(2, player.extras1.childCount);
        Assert.Single(player.extraprefabs);

        // 61 frames of 1/60 s take the clock just past one second.
        Program.Frames(61);
        Assert.DoesNotContain(Engine.scene, g => g.name == "effect(Clone)");
    }

    /// <summary>
    /// number 3 is the case with no next player, where the script is expected to end up disabled
    /// with move still set.
    /// </summary>
    [Theory]
    [InlineData(0, 0, 0, "dance")]
    [InlineData(1, 1, 3, "dance1")]
    [InlineData(2, 2, 0, "dance2")]
    public void level_complete_sequence(int animno, int peicestospawn, int number, string dance)
    {
        player.animno = animno;
        player.peicestospawn = peicestospawn;
        player.number = number;
        player.rowno = 2;
        player.destroy = true;
        player.rowno1 = 2;
        player.destroy1 = true;
        Program.Frames(2);
        Assert.DoesNotContain(player.p, Engine.scene);
        Assert.False(player.GetComponent<BoxCollider>().enabled);
        Assert.True(gm.move && gm.destroyplayer);

        // Bounded waits of 600 frames keep a stuck sequence from hanging the test.
        for (int i = 0; i < 600 && !player.movedown; i++) Program.Frames(1);
        Assert.True(Vector3.Distance(player.transform.position, player.prepos.position) < 0.1f);
        Assert.True(player.anim.GetBool("jump"));

        for (int i = 0; i < 600 && !player.go; i++) Program.Frames(1);
        Assert.True(Vector3.Distance(player.transform.position, player.finalpos.position) < 0.1f);
        Assert.True(Facing180(player));
        Assert.True(player.anim.GetBool(dance));
        Assert.False(player.anim.GetBool("flip"));
        Assert.Equal(1, gm.collected);
        Assert.False(gm.destroyplayer);
        var pieces = new[] { gm.obj, gm.obj1, gm.obj2 };
        // Only the piece at index peicestospawn may be active.
        Assert.Equal(new[] { peicestospawn }, Enumerable.Range(0, 3).Where(i => pieces[i].activeSelf));
        bool next = number < 3;
        Assert.Equal(next, gm.players[0].activeSelf);
        Assert.Equal(!next, gm.move);
        Assert.Equal(!next, player.enabled);
    }

    [Fact]
    public void defeat_stops_the_walk()
    {
        Program.Drag(50, -50, 2);
        player.defeat();
        Assert.False(player.anim.GetBool("walk"));
        Assert.True(player.anim.GetBool("defeat"));
    }
}

public class spawnertests
{
    [Fact]
    public void spawner_places_copies_around_the_obstacle()
    {
        Program.Build();
        Program.Frames(1);
        var copies = Program.spawner.obs.transform.Cast<Transform>().Select(t => t.position).ToList();
        // Positions are float sums, so they are matched within 1e-5.
        int At(float x, float y) => copies.Count(c => Vector3.Distance(c, new Vector3(x, y, 0)) < 1e-5f);
        // Six copies, the sum of the spawn counts 2 + 1 + 3 + 0 set in Build.
        Assert.Equal(6, copies.Count);
        Assert.Equal(1, At(1.16f, 2));
        Assert.Equal(1, At(1.32f, 2));
        Assert.Equal(1, At(0.84f, 2));
        Assert.Equal(1, At(1, 2.48f));
    }
}
