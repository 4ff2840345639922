/*
 * Checks that Maze.FindAllPaths lists every simple path on a grid with optional walls, and that
 * RepairShader.Remove and Create work in either order.
 */
using UnityEngine;
using UnityEngine.StandIn;
using UtilityTools;
using Xunit;

// Job 73: misc (Maze, RepairShader).
public class UtilityMiscTests : UtilityTest
{
    [Fact]
    public void MazeListsEverySimplePathAroundWalls()
    {
        var open = Maze.FindAllPaths(2, 2, new Point(0, 0), new Point(1, 1));
        // On an open 2x2 grid from one corner to the opposite one there are two paths, each three
        // cells long counting both ends.
        Assert.Equal(2, open.Count);
        Assert.All(open, p => Assert.Equal(3, p.Count));

        var walled = new int[3, 2];
        // A 1 marks a wall; blocking (1,0) forces the only route through row 1.
        walled[1, 0] = 1;
        var paths = Maze.FindAllPaths(3, 2, new Point(0, 0), new Point(2, 0), walled);
        var only = Assert.Single(paths);
        Assert.Equal(new[] { (0, 0), (0, 1), (1, 1), (2, 1), (2, 0) }, only.ConvertAll(p => (p.x, p.y)));
    }

    // Slip mended: Remove before any Create threw.
    [Fact]
    public void RepairShaderRemoveBeforeCreateIsHarmless()
    {
        RepairShader.Remove();
        RepairShader.Create();
        Assert.NotNull(Object.FindObjectOfType<RepairShader>());
        RepairShader.Remove();
        // The object is still found until a frame is stepped, so the removal is checked only after
        // Player.Step.
        Player.Step();
        Assert.Null(Object.FindObjectOfType<RepairShader>());
    }
}
