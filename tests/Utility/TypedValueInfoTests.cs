/*
 * Checks holder components keyed by desc. GameObjectInfoGroup finds a GameObjectInfo by its Desc,
 * and that holder finds objects by desc or by part of a name. Value holders answer a sentinel on a
 * miss and log an error naming the desc and kind.
 */
using System.Collections.Generic;
using UnityEngine;
using UtilityTools;
using Xunit;

// Job 61: typed value holders keyed by desc (BaseTypeInfo family, GameObjectInfo(Group), NormalObjectInfo).
public class TypedValueInfoTests : UtilityTest
{
    [Fact]
    public void GroupFindsTheHolderThenTheValueByDescOrName()
    {
        GameObject front = new GameObject("Front"), side = new GameObject("Side"), red = new GameObject("BallRed");
        var holders = new GameObject("holders");
        var doors = holders.AddComponent<GameObjectInfo>();
        doors.Desc = "doors";
        doors.Infos = new List<GameObjectInfo.Information> { new GameObjectInfo.Information { Desc = "front", Info = front } };
        doors.InfosNoDes = new List<GameObject>();
        var walls = holders.AddComponent<GameObjectInfo>();
        walls.Desc = "walls";
        walls.Infos = new List<GameObjectInfo.Information> { new GameObjectInfo.Information { Desc = "side", Info = side } };
        walls.InfosNoDes = new List<GameObject> { red };
        // The group sits on the same object as both holders, and looking up "walls" must return
        // the second one.
        var group = holders.AddComponent<GameObjectInfoGroup>();

        Assert.Same(walls, group.GetGameObjectInfoByDesc("walls"));
        Assert.Same(side, group.GetGameObjectInfoByDesc("walls").GetInfoByDesc("side"));
        // "Ball" matches BallRed by part of its name, searched in the list without descs.
        Assert.Same(red, walls.GetNoDesInfoByObjName("Ball"));
        // Entries with a desc come first, then those without.
        Assert.Equal(new[] { side, red }, walls.GetAllObjects());
    }

    // A miss answers the sentinel and logs which desc and kind were not found (the Vector2/Vector3 lines named
    // stringInfo before the slip was mended).
    [Fact]
    public void AMissAnswersTheSentinelAndLogsTheKind()
    {
        var go = new GameObject("values");
        var floats = go.AddComponent<FloatInfo>();
        floats.Infos = new List<FloatInfo.Information> { new FloatInfo.Information { Desc = "speed", Info = 2.5f } };
        var normal = go.AddComponent<NormalObjectInfo>();
        normal.InfoVector2 = new List<NormalObjectInfo.Vector2Information>();
        normal.InfoVector3 = new List<NormalObjectInfo.Vector3Information>();

        Assert.Equal(2.5f, floats.GetInfoByDesc("speed"));
        // -1 is what a missing float desc answers, and the logged error names the missing desc.
        Assert.Equal(-1f, floats.GetInfoByDesc("height"));
        Assert.True(Logged(LogType.Error, "没有找到height对应的Info"));
        // Both lists are empty, so each lookup misses, answers a zero vector and logs its own
        // kind.
        Assert.Equal(Vector2.zero, normal.GetVector2ByDesc("size"));
        Assert.True(Logged(LogType.Error, "没有找到size对应的vector2Info"));
        Assert.Equal(Vector3.zero, normal.GetVector3ByDesc("spot"));
        Assert.True(Logged(LogType.Error, "没有找到spot对应的vector3Info"));
    }
}
