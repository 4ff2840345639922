// Stand-in for UnityEngine's Gizmos (editor drawing: no-ops) and QualitySettings (a stored value), and the
// engine's per-frame animation and navigation update, which the player loop calls once a frame after Update.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    internal static class RenderLoop
    {
        // Active in a scene (not part of a loaded prefab asset).
        internal static bool InScene(this Component c) => c.gameObject.live && c.gameObject.activeInHierarchy;

        internal static void Frame(float deltaTime)
        {
            AI.NavMeshAgent.StepAll(deltaTime);
            Animator.StepAll(deltaTime);
            Renderer.StepVisibility();
        }
    }
}

// The game only imports this namespace (RepairShader.cs); one of its enums makes it exist.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1 }
}
