using SnakeUnity;
using UnityEngine;
using Xunit;
using Node = SnakeUnity.BezierCurve.BezierCurveNode;

// Job 33: BezierCurve placed on an object gives points and length on its curve.
public class BezierCurveTests : GameTest
{
    static BezierCurve Place(Vector3 at, params Node[] nodes)
    {
        var go = new GameObject("path");
        go.transform.position = at;
        var curve = go.AddComponent<BezierCurve>();
        foreach (var n in nodes) curve.AddNode(n);
        return curve;
    }

    [Fact]
    public void PointsAndLengthFollowTheNodesAndTheRoot()
    {
        var curve = Place(new Vector3(1, 2, 0), new Node { origin = Vector3.zero }, new Node { origin = new Vector3(4, 0, 0) },
            new Node { origin = new Vector3(4, 3, 0) });
        Assert.Equal(7f, curve.CurveLength, 3);
        AssertNear(new Vector3(3, 2, 0), curve.GetVector(2f / 7));
        AssertNear(new Vector3(5, 5, 0), curve.GetVector(1));
        AssertNear(new Vector3(5, 3.5f, 0), curve.GetVectorLinearMode(5.5f / 7), 0.15f);
        curve.IsClosedLoop = true;
        Assert.Equal(12f, curve.CurveLength, 3);
    }

    // 004 §F: with long handles a bucket of the linear-mode table stays empty and GetVectorLinearMode threw.
    [Fact]
    public void LinearModeWorksWhenTheSpeedAlongTheCurveVariesALot()
    {
        var curve = Place(Vector3.zero,
            new Node { type = BezierCurve.ConnectionType.Linked, origin = Vector3.zero, handle1 = new Vector3(3, 0, 0) },
            new Node { type = BezierCurve.ConnectionType.Linked, origin = new Vector3(2, 0, 0), handle0 = new Vector3(-1, 0, 0) });
        for (float t = 0.05f; t < 1; t += 0.1f)
        {
            var p = curve.GetVectorLinearMode(t);
            Assert.Equal(0f, p.y, 4);
            Assert.InRange(p.x, 0f, 2f);
        }
    }

    // A segment shorter than one resolution step measures 0; GetVector divided 0 by 0 on it and returned NaN.
    [Fact]
    public void ASegmentThatMeasuresZeroGivesItsStartNotNaN()
    {
        var curve = Place(Vector3.zero, new Node { origin = Vector3.zero }, new Node { origin = new Vector3(0.05f, 0, 0) },
            new Node { origin = new Vector3(2, 0, 0) });
        AssertNear(Vector3.zero, curve.GetVector(0));
    }

    static void AssertNear(Vector3 expected, Vector3 actual, float within = 0.02f) => Assert.True((expected - actual).magnitude < within, $"{expected} != {actual}");
}
