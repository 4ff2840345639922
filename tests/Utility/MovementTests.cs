using UnityEngine;
using UnityEngine.AI;
using UnityEngine.StandIn;
using UtilityTools;
using Xunit;

// Job 69: movement (DragMove, ParabolaMove, NavMeshExtension, NavigationExample).
public class MovementTests : UtilityTest
{
    [Fact]
    public void DragMoveWalksToTheClickedPointThenCallsBack()
    {
        var cam = new GameObject("cam").AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 10, 0);
        cam.transform.rotation = Quaternion.Euler(new Vector3(90, 0, 0));
        var ground = new GameObject("ground").AddComponent<BoxCollider>();
        ground.size = new Vector3(100, 0.1f, 100);
        ground.center = new Vector3(0, -0.05f, 0);
        var player = new GameObject("player");
        player.SetActive(false);
        var drag = player.AddComponent<DragMove>();
        drag.NavMeshAgent = player.AddComponent<NavMeshAgent>();
        drag.Camera = cam;
        drag.MoveLayerMask = ~0;
        player.SetActive(true);

        Player.Input.mousePosition = cam.WorldToScreenPoint(new Vector3(3, 0, 4));
        bool arrived = false;
        DragMove.Ins.Move2ClickTarget(() => arrived = true);
        Assert.True(Player.RunUntil(() => arrived, 3));
        Assert.InRange(Vector3.Distance(new Vector3(3, 0, 4), player.transform.position), 0f, 0.2f);
    }

    // Slips mended: the move completed again every frame after arrival, Update before StartMove threw, gravity taken
    // at the end of each step missed the target, and a Space.Self move was aimed from the world position.
    [Fact]
    public void ParabolaLandsOnTheTargetOnceInEitherSpace()
    {
        var ball = new GameObject("ball").AddComponent<ParabolaMove>();
        Player.Step();
        int done = 0;
        ball.StartMove(new Vector3(4, 0, 0), 1f, _ => done++);
        Player.Run(0.5f);
        Assert.True(ball.transform.position.y > 1f);
        Player.Run(1f);
        Assert.Equal(1, done);
        Near(new Vector3(4, 0, 0), ball.transform.position);

        var parent = new GameObject("parent").transform;
        parent.position = new Vector3(10, 0, 0);
        var child = new GameObject("child").AddComponent<ParabolaMove>();
        child.transform.SetParent(parent, false);
        child.StartMove(new Vector3(4, 0, 0), 1f, _ => done++, Space.Self);
        Player.Run(1.5f);
        Near(new Vector3(4, 0, 0), child.transform.localPosition);
        NoExceptionLogged();
    }

    // Slip mended: the spaced-out path never ended with the destination.
    [Fact]
    public void AveragePathIsSpacedAndEndsAtTheDestination()
    {
        var path = new GameObject("walker").transform.GetCorners(new Vector3(5, 0, 0)).GetAveragePath(1.5f);
        Assert.Equal(new[] { 1.5f, 3f, 4.5f, 5f }, System.Array.ConvertAll(path, p => (float)System.Math.Round(p.x, 3)));
    }

    // Slip mended: the random index was not a triangle's first, so a point could mix two triangles and lie off the mesh.
    [Fact]
    public void RandomLocationLiesInOneTriangleOfTheNavMesh()
    {
        foreach (var x in new[] { 0f, 100f })
        {
            var tile = new GameObject("tile").AddComponent<MeshCollider>();
            tile.transform.position = new Vector3(x, 0, 0);
            tile.sharedMesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.forward, Vector3.right }, triangles = new[] { 0, 1, 2 } };
        }
        var nav = new GameObject("nav").AddComponent<NavigationExample>();
        Random.InitState(5);
        for (int i = 0; i < 30; i++)
        {
            var p = nav.GetRandomLocation();
            float local = p.x >= 100 ? p.x - 100 : p.x;
            Assert.True(local >= -1e-4f && p.z >= -1e-4f && local + p.z <= 1.0001f, "off the mesh: " + p);
        }
    }
}
