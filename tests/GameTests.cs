/*
 * xUnit tests that play the example the way the console does, through Host.Command, then check
 * blocks, scene and score through the engine's static state. Each test begins with NewLevel, which
 * reseeds the random sequence so the frame counts used line up with the spawn and landing times in
 * its comment. State left by an earlier test, such as Score objects or the registered scenes, is
 * reset there before the level is built.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// One class, so the tests share the engine's frames one at a time.
public class GameTests
{
    // A new round as the example starts it, with a repeatable block sequence: the first block
    // spawns near frame 51 and reaches the floor near frame 125.
    static HeightController NewLevel()
    {
        // LoadPending destroys only objects not marked kept, so any Score left by an earlier test
        // is removed here first.
        foreach (var kept in MonoBehaviour.FindObjectsOfType<Score>())
            MonoBehaviour.Destroy(kept.gameObject);
        // The stub's Random uses this seed, so each test sees the same block order.
        Random.InitState(1);
        Host.Start();
        // Host.Start has already run the frame that builds Level, so its single HeightController
        // exists by now.
        return MonoBehaviour.FindObjectsOfType<HeightController>().Single();
    }

    static Block[] Blocks() => MonoBehaviour.FindObjectsOfType<Block>();
    static string Scene() => SceneManager.GetActiveScene().name;

    static void PlayRound()
    {
        NewLevel();
        Host.Command("150");
        Host.Command("1 Space");
        Host.Command("200");
    }

    [Fact]
    public void FallingBlockFallsMovesTurnsAndSlows()
    {
        NewLevel();
        Host.Command("80");
        var block = Blocks().Single();
        // By frame 80 the first block has spawned and falls at its fallSpeed of -4.
        Assert.Equal(-4, block.rb.velocity.y);
        Host.Command("5 Horizontal=1");
        // Five frames of 0.02 s at horizoMoveSpeed 5 move it 0.5 from the spawner's x of 0.
        Assert.Equal(0.5f, block.transform.position.x, 3);
        Host.Command("5 Rotation=1");
        Assert.True(block.transform.rotation.z < 0);
        Host.Command("5 Vertical=1");
        // Holding Vertical halves the fall from -4 to -2.
        Assert.Equal(-2, block.rb.velocity.y);
    }

    [Fact]
    public void SettledBlockIgnoresInputAndSettledRoofIsTaggedRoof()
    {
        NewLevel();
        Host.Command("160");
        var settled = Blocks().First();
        float x = settled.transform.position.x;
        Host.Command("1 Space");
        var roof = Blocks().Single(b => b.gameObject.name == "Roof(Clone)");
        Host.Command("10 Horizontal=1");
        Assert.Equal(x, settled.transform.position.x);
        Assert.Equal(LayerMask.NameToLayer("Default"), settled.gameObject.layer);
        Host.Command("100");
        Assert.Equal("Roof", roof.gameObject.tag);
        Assert.Equal(LayerMask.NameToLayer("Roof"), roof.gameObject.layer);
    }

    [Fact]
    public void SpawnerSpawnsAfterSpawnTimerUntilSpaceReleasesTheRoof()
    {
        NewLevel();
        Host.Command("45");
        Assert.Empty(Blocks());
        Host.Command("10");
        var names = new[] { "Cube", "Slab", "Pillar", "Brick", "Tile" }.Select(n => n + "(Clone)");
        Assert.Contains(Blocks().Single().gameObject.name, names);
        Host.Command("1 Space");
        Host.Command("100");
        // Only the first block has a regular block name; the one made after Space does not.
        Assert.Equal(new[] { true, false }, Blocks().Select(b => names.Contains(b.gameObject.name)));
    }

    [Fact]
    public void MarkerSinksAloneRisesOnContactAndTheSettledRoofEndsTheRound()
    {
        var marker = NewLevel();
        marker.transform.position = new Vector3(1, 0.3f, 0);
        Host.Command("60");
        Assert.Equal(new Vector3(0, -1, 0), marker.rb.velocity);
        Host.Command("90");
        Assert.Equal(new Vector3(0, 1, 0), marker.rb.velocity);
        Assert.Equal("Level", Scene());
        Host.Command("1 Space");
        Host.Command("200");
        Assert.Equal("Scoreboard", Scene());
        Assert.Equal(marker.transform.position.y, Score.score);
        Assert.True(Score.score > 0);
    }

    [Fact]
    public void ScoreShowsHeightThenFinalHeightAndOneScoreIsKept()
    {
        NewLevel();
        Host.Command("10");
        // The expected text is the Marker's starting y, 0.3, times 100.
        Assert.Equal("[Level] Current Height: " + 0.3f * 100, Host.Screen());
        PlayRound();
        Assert.Equal("[Scoreboard] Congrats! Final Height: " + HeightController.finalScore * 100, Host.Screen());
        Host.Command("click");
        // The new Level has only run the frame that built it, so its Score has not started and the
        // text is still empty.
        Assert.Equal("[Level] ", Host.Screen());
        Assert.Single(MonoBehaviour.FindObjectsOfType<Score>());
    }

    [Fact]
    public void ShredderRemovesABlockSteeredOffTheFloor()
    {
        NewLevel();
        Host.Command("55");
        var block = Blocks().Single();
        // At the 0.1 per frame seen in the first test, 80 frames can carry the block up to 8 to
        // the right, past the floor's edge at x 4.
        Host.Command("80 Horizontal=1");
        Host.Command("200");
        Assert.DoesNotContain(block, Blocks());
    }

    [Fact]
    public void ButtonStartsTheLevelAgain()
    {
        PlayRound();
        Host.Command("click");
        Assert.Equal("Level", Scene());
    }
}
