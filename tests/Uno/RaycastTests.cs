/*
 * Checks UtilUniApi's mouse raycasts. It covers physics hits on colliders in front of the main
 * camera, with distance and layer mask, and UI hits through the EventSystem, with their order and
 * mask.
 */
using System.Linq;
using Talmenix.Uno;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

// Job 17: hits under the mouse, through UtilUniApi.
public class RaycastTests : UnoTest
{
    /// <summary>
    /// Builds a unit BoxCollider centred on the view axis at depth z, so its near face is at z
    /// minus 0.5.
    /// </summary>
    static GameObject Cube(string name, float z, int layer = 0)
    {
        var go = new GameObject(name, typeof(BoxCollider)) { layer = layer };
        go.transform.position = new Vector3(0, 0, z);
        return go;
    }

    [Fact]
    public void PhysicsHitsUnderTheMouse()
    {
        var cam = new GameObject("cam", typeof(Camera)) { tag = "MainCamera" };
        cam.transform.position = new Vector3(0, 0, -10);
        // front sits on layer 8, between the camera and back.
        GameObject front = Cube("front", 0, 8), back = Cube("back", 5);
        // This mouse point gives a ray that runs through both cubes, as the hits below show.
        Player.Input.mousePosition = new Vector3(960, 540);

        Assert.True(UtilUniApi.RayHitByMouse(front));
        Assert.False(UtilUniApi.RayHitByMouse(back)); // hit, but not first
        Assert.True(UtilUniApi.RayHitByMouseAll(back));
        // The mask leaves out layer 8, so front no longer blocks the ray and back is the first hit
        // within 100 units.
        Assert.True(UtilUniApi.RayHitByMouse(back.GetComponent<BoxCollider>(), 100f, ~(1 << 8)));
        // back's near face is at z 4.5, which is 14.5 units from the camera at z -10 and past the
        // 12-unit limit.
        Assert.False(UtilUniApi.RayHitByMouse(back, 12f, ~(1 << 8))); // too far
        var detail = UtilUniApi.RayHitByMouseDetailAll(front);
        Assert.Equal(new[] { "front", "back" }, detail.Item2.Select(h => h.collider.name));
        // The first hit is front's near face, at z 0 minus half the unit size.
        Assert.Equal(-0.5, UtilUniApi.RayHitByMouseDetail(front).Item2.point.z, 4);

        Player.Input.mousePosition = new Vector3(10, 10);
        // A point near the screen corner misses both cubes.
        Assert.False(UtilUniApi.RayHitByMouseAll(front));
    }

    [Fact]
    public void UiHitsUnderTheMouseKeepTheirLayers()
    {
        // The UI raycast needs an EventSystem in the scene.
        new GameObject("events", typeof(EventSystem));
        var canvas = new GameObject("canvas", typeof(Canvas));
        GameObject Image(string name, int layer)
        {
            var go = new GameObject(name, typeof(Image)) { layer = layer };
            go.transform.SetParent(canvas.transform, false);
            go.transform.position = new Vector3(960, 540);
            return go;
        }
        GameObject under = Image("under", 5), top = Image("top", 31);
        Player.Input.mousePosition = new Vector3(960, 540);

        // top was added last, so it is drawn over under and comes first in the results.
        Assert.Equal(new[] { top, under }, UtilUniApi.RayCast().Select(r => r.gameObject));
        Assert.True(UtilUniApi.RayCastIsOnTop(top)); // layer 31 is in the default mask
        // With only layer 5 in the mask, top on layer 31 is left out.
        Assert.Equal(new[] { under }, UtilUniApi.RayCast(1 << 5).Select(r => r.gameObject));
        Assert.True(UtilUniApi.RayCastIsOnTop(under, 1 << 5));
        Player.Input.mousePosition = new Vector3(10, 10);
        Assert.Empty(UtilUniApi.RayCast());
    }
}
