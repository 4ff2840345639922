/*
 * Checks that snapshot components record an object's current state with Add into _list, and that
 * Set with a desc writes that recorded state back. The desc is not passed to Add; each test
 * assigns it on the list entry afterwards, and Set finds the entry by it. The cases are a local
 * transform pose, a BoxCollider copied through the generic ComponentInfo, and a RectTransform.
 */
using UnityEngine;
using UtilityTools;
using Xunit;

// Job 59: named state snapshots (AbstractInformation family).
public class InformationSnapshotTests : UtilityTest
{
    /// <summary>
    /// An empty subclass that closes the generic ComponentInfo over BoxCollider, so it can be added
    /// as a component; all of its behaviour is the base class's.
    /// </summary>
    class BoxColliderInfo : ComponentInfo<BoxCollider> { }

    [Fact]
    public void SetRestoresTheLocalPoseSavedUnderItsDesc()
    {
        var t = new GameObject("door").transform;
        var info = t.gameObject.AddComponent<LocalTransformInfo>();
        t.localPosition = new Vector3(1, 2, 3);
        t.localEulerAngles = new Vector3(0, 90, 0);
        t.localScale = new Vector3(2, 2, 2);
        info.Add();
        info._list[0].desc = "open";
        t.localPosition = Vector3.zero;
        t.localEulerAngles = Vector3.zero;
        t.localScale = Vector3.one;
        info.Add();
        info._list[1].desc = "closed";

        info.Set("open");
        Near(new Vector3(1, 2, 3), t.localPosition);
        Near(new Vector3(0, 90, 0), t.localEulerAngles);
        Near(new Vector3(2, 2, 2), t.localScale);
        // No entry has the desc "unknown", so the transform keeps the pose that "open" restored.
        info.Set("unknown");
        Near(new Vector3(1, 2, 3), t.localPosition);
    }

    // Slip mended: Add on a ComponentInfo threw (the new entry held no component to copy into).
    [Fact]
    public void ComponentInfoAddKeepsACopyThatSetRestores()
    {
        var go = new GameObject("crate");
        var box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(2, 3, 4);
        var info = go.AddComponent<BoxColliderInfo>();
        info.Add();
        info._list[0].desc = "big";
        box.size = Vector3.one;
        box.center = Vector3.up;

        info.Set("big");
        Near(new Vector3(2, 3, 4), box.size);
        // The center was zero when Add ran and only moved up afterwards, so the restored copy must
        // put it back to zero as well as resetting the size.
        Near(Vector3.zero, box.center);
    }

    // Slip mended: offsetMax, which moves the position, was set after it, so a changed size or pivot restored elsewhere.
    [Fact]
    public void RectTransformSnapshotRestoresTheSavedRect()
    {
        var rt = new GameObject("panel", typeof(RectTransform)).GetComponent<RectTransform>();
        var info = rt.gameObject.AddComponent<RectTransformInfo>();
        rt.anchoredPosition = new Vector2(100, 50);
        rt.sizeDelta = new Vector2(200, 100);
        info.Add();
        info._list[0].desc = "shown";
        rt.sizeDelta = new Vector2(400, 300);
        rt.pivot = Vector2.one;

        info.Set("shown");
        Near(new Vector2(100, 50), rt.anchoredPosition);
        Near(new Vector2(200, 100), rt.sizeDelta);
        // The pivot was the default 0.5,0.5 at snapshot time and was changed to one afterwards, so
        // restoring it is part of getting the saved rect back.
        Near(new Vector2(.5f, .5f), rt.pivot);
    }
}
