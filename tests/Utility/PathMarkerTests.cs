/*
 * Checks MeshToPoint and PathPoint. MeshToPoint places a marker on each road mesh vertex whose UV
 * lies in a scope rectangle and orders the markers from a start point. PathPoint's Repair fills
 * the gaps between its child points. The private _road field is set by reflection.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UtilityTools;
using Xunit;

// Job 70: path markers (MeshToPoint, PathPoint).
public class PathMarkerTests : UtilityTest
{
    // Also the slip mended: vertices were placed through the marker owner's transform, not the road's.
    [Fact]
    public void MarkersSitOnTheRoadVerticesInTheUvScopeAndSortFromTheStart()
    {
        var road = new GameObject("road");
        road.transform.position = new Vector3(10, 0, 0);
        road.AddComponent<MeshFilter>().sharedMesh = new Mesh
        {
            vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(3, 0, 0) },
            uv = new[] { new Vector2(0, 0), new Vector2(0.2f, 0), new Vector2(0.6f, 0), new Vector2(0.9f, 0) },
            normals = new[] { Vector3.up, Vector3.up, Vector3.up, Vector3.up },
        };
        var markers = new GameObject("markers").AddComponent<MeshToPoint>();
        typeof(MeshToPoint).GetField("_road", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(markers, road.transform);
        // The scope covers u 0 to 0.5, so only the vertices with u 0 and 0.2 (local x 0 and 1) get
        // markers; those at 0.6 and 0.9 are left out.
        markers._scope.Add(new Rect(0, 0, 0.5f, 1));
        markers._startPoint = new GameObject("start").transform;
        markers._startPoint.position = new Vector3(20, 0, 0);

        markers.CreatePoint();
        // With the road at x 10 the markers sit at world x 10 and 11. The start at x 20 is nearer
        // 11, so 11 comes first and is named "0".
        markers.Sort();
        Assert.Equal(2, markers._pointList.Count);
        Assert.Equal("0", markers._pointList[0].name);
        Near(new Vector3(11, 0, 0), markers._pointList[0].position);
        Near(new Vector3(10, 0, 0), markers._pointList[1].position);
    }

    // Slip mended: Sort moved its start point to the chain's end, so the Sort inside Repair reversed the order.
    [Fact]
    public void RepairFillsTheGapsAndKeepsTheOrderFromTheStart()
    {
        var path = new GameObject("path").AddComponent<PathPoint>();
        path._points = new List<Transform>();
        foreach (var x in new[] { 6f, 0f, 3f })
        {
            var p = new GameObject("p").transform;
            p.position = new Vector3(x, 0, 0);
            // Children are added out of order at x 6, 0 and 3; with the start at -1, Sort orders
            // them 0, 3, 6.
            p.SetParent(path.transform);
        }
        path._startPoint = new GameObject("start").transform;
        path._startPoint.position = new Vector3(-1, 0, 0);

        path.Sort();
        path.Repair();
        var xs = new List<float>();
        for (int i = 0; i < path.transform.childCount; i++) xs.Add(path.transform.GetChild(i).position.x);
        // Repair adds a point halfway across each gap of 3, at 1.5 and 4.5, and the children must
        // stay ascending from the start.
        Assert.Equal(new[] { 0f, 1.5f, 3f, 4.5f, 6f }, xs);
    }
}
