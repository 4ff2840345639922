// Stand-in for the "Debug Extension" asset's gizmo helpers: nothing is drawn in this player.
using UnityEngine;

public static class DebugExtension
{
    public static void DrawPoint(Vector3 position, Color color, float scale = 1) { }
}
