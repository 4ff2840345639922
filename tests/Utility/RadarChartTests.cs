/*
 * Builds the radar chart mesh from four values and checks that every vertex lands on an expected
 * fill corner, the center or an outline corner.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using UtilityTools;
using Xunit;

// Job 71: the radar chart TFTRadarChart.
public class RadarChartTests : UtilityTest
{
    // Also the slip mended: the outline's first corner was not scaled by lineLength.
    [Fact]
    public void PolygonCornersFollowTheValuesAndTheOutlineIsScaledAtEveryCorner()
    {
        var chart = new GameObject("radar").AddComponent<TFTRadarChart>();
        chart.rectTransform.sizeDelta = new Vector2(200, 200);
        chart.values = new[] { 1f, 0.5f, 1f, 0.5f };
        chart.lineLength = 0.5f;
        chart.lineWidth = 0.01f;
        chart.useStateLine = false;
        chart.color = Color.red;
        chart.lineColor = Color.white;

        var stream = new List<UIVertex>();
        UIInput.BuildMesh(chart).GetUIVertexStream(stream);
        // Half of the 200-wide rect gives a radius of 100, so values 1 and 0.5 put fill corners at
        // 100 and 50 on alternate axes, plus the center. A lineLength of 0.5 halves the outline to
        // 50 and 25.
        var fill = new[] { new Vector3(100, 0), new Vector3(0, 50), new Vector3(-100, 0), new Vector3(0, -50), Vector3.zero };
        var outline = new[] { new Vector3(50, 0), new Vector3(0, 25), new Vector3(-50, 0), new Vector3(0, -25) };
        foreach (var v in stream)
        {
            // The fill is red (green 0) and the outline white (green 1), so the green channel
            // tells which set of corners a vertex must match.
            var corners = v.color.g == 0 ? fill : outline;
            Assert.Contains(corners, c => Vector3.Distance(c, v.position) < 0.01f);
        }
        // The fill's first corner at (100,0) must be present.
        Assert.Contains(stream, v => v.color.g == 0 && Vector3.Distance(v.position, fill[0]) < 0.01f);
    }
}
