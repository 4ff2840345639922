/*
 * Builds a camera rig in code and drives it by tweens, mouse drags and direct moves. The rig is a
 * camera carrying named poses, focus, follow, limit and view components, plus a drag camera and a
 * target that moves along two waypoints. Private fields are written by reflection, and the view's
 * private Init is invoked by hand before the first frame. Positions are compared within a
 * thousandth.
 */
using System.Collections.Generic;
using System.Reflection;
using Puzzle;
using UnityEngine;
using UnityEngine.StandIn;
using UtilityTools;
using UtilityTools.Project.Base;
using Xunit;

// Job 57: the camera rig as a scene holds it: named poses (CameraInfo) and MainCameraView with focus, follow and limit
// on the camera, a drag camera, and the dragged target that keeps to its waypoints.
public class CameraRigTests : ScreenTest
{
    /// <summary>
    /// The rig's parts; each test builds them afresh through BuildRig.
    /// </summary>
    GameObject rig, cam, target;
    CameraInfo info;
    MainCameraView view;
    DragCamera drag;

    /// <summary>
    /// Writes a field whatever its access; a misspelt name gives a null FieldInfo, and the call
    /// then throws.
    /// </summary>
    static void Set(object o, string field, object value) =>
        o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(o, value);

    static void Near(Vector3 want, Vector3 got) => Assert.True(Vector3.Distance(want, got) < 1e-3f, got + " is not " + want);

    /// <summary>
    /// All poses share y 5, z -10 and a field of view of 60, so they differ only in x; the second
    /// pose, at x 20, is where TweenToPlot(1) ends.
    /// </summary>
    static CameraInfo.Information Pose(string desc, float x) =>
        new CameraInfo.Information { desc = desc, localPosition = new Vector3(x, 5, -10), fieldOfView = 60 };

    // The rig at a place in the world; the dragged target and the drag camera start at x startX.
    void BuildRig(Vector3 at, float startX = 0)
    {
        rig = new GameObject("Rig");
        rig.transform.position = at;
        cam = new GameObject("MainCamera");
        cam.transform.SetParent(rig.transform, false);
        // The camera stays inactive while its components are added and their fields set, so their
        // start-up code runs with the configured values.
        cam.SetActive(false);
        cam.AddComponent<Camera>();
        info = cam.AddComponent<CameraInfo>();
        info._list.AddRange(new[] { Pose("岛0", 0), Pose("岛1", 20), Pose("特写", 3) });
        cam.AddComponent<FocusCamera>().enabled = false;
        var follow = cam.AddComponent<FollowCamera>();
        var limit = cam.AddComponent<LimitCamera>();
        view = cam.AddComponent<MainCameraView>();
        drag = new GameObject("Drag").AddComponent<DragCamera>();

        drag.transform.position = new Vector3(startX, 0, 0);
        target = new GameObject("DragTarget");
        target.transform.position = new Vector3(startX, 0, 0);
        target.SetActive(false);
        var onPath = target.AddComponent<BeDragedTarget>();
        onPath.targetTrans = new List<Transform>();
        // The path runs from (-10,0,0) to (40,0,10), so z rises 0.2 per unit of x: x 30 gives z 8,
        // and x 15 gives z 5.
        foreach (var p in new[] { new Vector3(-10, 0, 0), new Vector3(40, 0, 10) })
        {
            var w = new GameObject("Waypoint").transform;
            w.position = p;
            onPath.targetTrans.Add(w);
        }
        Set(onPath, "_cameraTrans", drag.transform);
        Set(view, "_dragCamera", drag);
        Set(view, "_dragTarget", target.transform);
        Set(view, "_plotFollowOffset", new[] { new Vector3(0, 5, -10) });
        Set(follow, "_followTarget", target.transform);
        Set(limit, "_initLeftLimitDesc", "岛0");
        Set(limit, "_initRightLimitDesc", "岛1");
        follow.Smooth = 1000;
        cam.SetActive(true);
        target.SetActive(true);
        // Follow and limit start switched off; the test turns them on through the view.
        follow.enabled = limit.enabled = false;
        typeof(MainCameraView).GetMethod("Init", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, null);
        Player.Step();
    }

    /// <summary>
    /// Holds the left button and moves the mouse from fromX to toX at y 500 in ten equal one-frame
    /// steps, then releases it on a frame of its own.
    /// </summary>
    void DragMouse(float fromX, float toX)
    {
        Player.Input.mousePosition = new Vector3(fromX, 500);
        Player.Input.mouseButtons.Add(0);
        Player.Step();
        for (int i = 1; i <= 10; i++)
        {
            Player.Input.mousePosition = new Vector3(fromX + (toX - fromX) * i / 10, 500);
            Player.Step();
        }
        Player.Input.mouseButtons.Remove(0);
        Player.Step();
    }

    [Fact]
    public void TheCameraGoesToIslandsFollowsTheDragAndKeepsWithinItsLimits()
    {
        BuildRig(Vector3.zero);
        bool arrived = false;
        view.TweenToPlot(1, 0.5f, () => arrived = true);
        // The 0.6 s run leaves a margin beyond the 0.5 s tween for the callback.
        Player.Run(0.6f);
        Assert.True(arrived);
        Near(new Vector3(20, 5, -10), cam.transform.localPosition);

        // A drag of 1000 px to the left moves the view 10 to the right; the target keeps to its path (z 8 at x 30).
        view.IsDrag = true;
        DragMouse(1000, 0);
        Player.Step(2);
        Assert.True(view.IsFollow(target.transform));
        Near(new Vector3(30, 0, 8), target.transform.position);
        // The camera sits at the target (30,0,8) plus the follow offset (0,5,-10), which gives
        // (30,5,-2); with the rig at the origin, world and local positions agree.
        Near(new Vector3(30, 5, -2), cam.transform.position);

        view.FollowWithLimit(true, 0, 1);
        Player.Step(2);
        // The camera at x 30 is pulled back to 20, the x of the pose at the right limit.
        Assert.Equal(20f, cam.transform.localPosition.x, 3);

        var sub = new GameObject("Sub");
        sub.SetActive(false);
        // The main camera is assigned while Sub is inactive; once active, Sub takes the main
        // camera's position and field of view.
        Set(sub.AddComponent<SubCamera>(), "_mainCamera", cam.GetComponent<Camera>());
        sub.SetActive(true);
        Player.Step(2);
        Assert.Equal(cam.transform.position, sub.transform.position);
        Assert.Equal(60f, sub.GetComponent<Camera>().fieldOfView, 3);
    }

    // 009b §F10: the focus wrote a world position over the stored close-up pose (and into the camera's local one).
    [Fact]
    public void FocusKeepsTheCloseUpFramingOnTheTargetAndTheStoredPose()
    {
        // The rig at x 100 keeps local and world positions apart. The close-up pose (x 3) is
        // framed from the target at x 102, and the target then moves 10 further, so the focused
        // camera lands at local x 13.
        BuildRig(new Vector3(100, 0, 0));
        var thing = new GameObject("Thing").transform;
        thing.position = new Vector3(102, 0, 0);
        typeof(MainCameraView).GetMethod("SetFocusTarget", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { thing, true });
        thing.position = new Vector3(112, 0, 0);
        bool focused = false;
        view.FocusTarget(40, 0.3f, () => focused = true);
        Player.Run(0.4f);
        Assert.True(focused);
        Near(new Vector3(13, 5, -10), cam.transform.localPosition);
        Assert.Equal(40f, cam.GetComponent<Camera>().fieldOfView, 3);
        var stored = info.GetCameraInformation("特写");
        // The stored close-up pose keeps x 3 and field of view 60 after a focus at 40.
        Assert.Equal((new Vector3(3, 5, -10), 60f), (stored.localPosition, stored.fieldOfView));
    }

    // 009a §F: a target starting off its waypoints indexed segment -1 on every frame.
    [Fact]
    public void ATargetStartingOffItsPathJoinsItOnceTheViewReachesIt()
    {
        // Target and drag camera start at x -20, left of the first waypoint at -10.
        BuildRig(Vector3.zero, -20);
        Player.Step();
        Near(new Vector3(-20, 0, 0), target.transform.position);
        // Moving the view to x 15 puts the target on the path at z (15 + 10) × 0.2 = 5.
        drag.transform.position = new Vector3(15, 0, 0);
        Player.Step(2);
        Near(new Vector3(15, 0, 5), target.transform.position);
        Assert.Empty(Exceptions);
    }
}
