// Stand-in for UnityEngine's Renderer family (MeshRenderer, SkinnedMeshRenderer, LineRenderer, TrailRenderer)
// and MeshFilter: nothing is drawn; they hold what callers set. `material(s)` hands out per-renderer copies
// of the shared materials, as the engine does. A renderer whose position comes into or leaves every camera's view
// sends OnBecameVisible / OnBecameInvisible to its object's scripts.
using System.Collections.Generic;
using UnityEngine.StandIn;
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        bool instanced;
        public bool enabled = true;
        static readonly List<Renderer> all = new List<Renderer>();
        [System.NonSerialized] bool seen;

        public Renderer() { all.Add(this); }

        internal static void StepVisibility()
        {
            all.RemoveAll(r => r == null);
            foreach (var r in all.ToArray())
            {
                // Visibility is tested on the transform's position alone; Unity culls by the
                // renderer's bounds, so a large object that is partly on screen counts as seen
                // there.
                bool visible = r.enabled && r.InScene() && Camera.Sees(r.transform.position);
                if (visible == r.seen) continue;
                r.seen = visible;
                foreach (var m in r.GetComponents<MonoBehaviour>()) Life.Message(m, visible ? "OnBecameVisible" : "OnBecameInvisible", null);
            }
        }

        public Material[] sharedMaterials
        {
            get => (Material[])shared.Clone();
            set { shared = value == null ? new Material[0] : (Material[])value.Clone(); instanced = false; }
        }
        /// <summary>
        /// This property is private here, while Unity exposes sharedMaterial publicly.
        /// </summary>
        Material sharedMaterial
        {
            get => shared.Length > 0 ? shared[0] : null;
            set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; instanced = false; }
        }
        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    for (int i = 0; i < shared.Length; i++)
                        if (shared[i] != null) shared[i] = new Material(shared[i]) { name = shared[i].name + " (Instance)" };
                    instanced = true;
                }
                return (Material[])shared.Clone();
            }
            set => sharedMaterials = value;
        }
        public Material material
        {
            get { var m = materials; return m.Length > 0 ? m[0] : null; }
            set { sharedMaterial = value; instanced = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Transform[] bones = new Transform[0];
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public int positionCount
        {
            get => points.Length;
            set => System.Array.Resize(ref points, System.Math.Max(0, value));
        }
        public void SetPosition(int index, Vector3 p) => points[index] = p;
        public Vector3 GetPosition(int index) => points[index];
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }
}
