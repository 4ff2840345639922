/*
 * Drives three small scene helpers through frames and checks what they produce: a line renderer
 * whose points track a list of transforms, a shadow whose tilt changes as its object moves along a
 * two-waypoint path, and a canvas stacker that spaces canvases vertically. Each component is added
 * to an inactive object and set up there, then woken.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using MathStartNum;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Job 41: the small helpers (LineRenderCreator, ShadowRotate, UICanvasApdatePos; AudioUtility is the audio tests' part).
public class SmallHelpersTests : GameTest
{
    /// <summary>
    /// The object is deactivated first so that setUp runs before the component's Awake and
    /// OnEnable, which Unity holds back until the object is active again; otherwise they would see
    /// the fields unset.
    /// </summary>
    static T Place<T>(GameObject go, System.Action<T> setUp) where T : Component
    {
        go.SetActive(false);
        var c = go.AddComponent<T>();
        setUp(c);
        go.SetActive(true);
        return c;
    }

    [Fact]
    public void ALineFollowsItsTransformsAShadowTiltsAtItsWaypointsCanvasesStack()
    {
        var t = Enumerable.Range(0, 3).Select(i => new GameObject("t" + i).transform).ToArray();
        var line = Place<LineRenderCreator>(new GameObject("line", typeof(LineRenderer)), l => l.OriginalTrans = new List<Transform> { t[0], t[1] });
        line.AddTrans(t[2]);
        t[1].position = new Vector3(1, 2);
        t[2].position = new Vector3(3, 0);
        Player.Step();
        // t[0] never moves, so the first point stays at zero, and the third point shows that
        // AddTrans appended t[2] after the two original transforms.
        Assert.Equal(new[] { Vector3.zero, t[1].position, t[2].position }, Enumerable.Range(0, 3).Select(line.LineRenderer.GetPosition));
        line.RemoveTrans(t[1]);
        Player.Step();
        Assert.Equal(new[] { Vector3.zero, t[2].position }, Enumerable.Range(0, line.LineRenderer.positionCount).Select(line.LineRenderer.GetPosition));

        var path = new GameObject("path");
        path.SetActive(false);
        path.AddComponent<DOTweenPath>().wps = new List<Vector3> { Vector3.right, Vector3.right * 2 };
        var shadow = Place<ShadowRotate>(path, s => (s.LeftPoint, s.RightPoint, s.ShadowGameObject) = (1, 2, new GameObject("shadow")));
        // Quaternion.Angle drops the direction of the turn, so this gives only the size of the
        // tilt from the identity rotation.
        float Tilt() => Quaternion.Angle(Quaternion.identity, shadow.ShadowGameObject.transform.localRotation);
        Player.Run(.35f);
        Assert.Equal(91, Tilt(), 2);
        Player.Run(1f);
        Assert.Equal(89, Tilt(), 2);

        var canvases = Place<UICanvasApdatePos>(new GameObject("canvases"), u => u.CanvasList = t.ToList()).CanvasList;
        // The line's three transforms are reused as canvases; they come out 1500 apart in y,
        // starting at 0.
        Assert.Equal(new[] { 0f, 1500f, 3000f }, canvases.Select(c => c.position.y));
    }
}
