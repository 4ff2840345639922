// Stand-in for UnityEngine's Mesh and CombineInstance: plain vertex/index storage with sub-meshes, and
// CombineMeshes really merging the meshes.
using System.Collections.Generic;
namespace UnityEngine
{
    public struct CombineInstance
    {
        public Mesh mesh;
        public int subMeshIndex;
        Matrix4x4? m;
        public Matrix4x4 transform { get => m ?? Matrix4x4.identity; set => m = value; }
    }

    public sealed class Mesh : Object
    {
        List<int[]> subs = new List<int[]> { new int[0] };
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Vector2[] uv2 = new Vector2[0];

        public Mesh() { name = ""; }

        public int subMeshCount => subs.Count;
        public int[] triangles
        {
            get { var all = new List<int>(); foreach (var s in subs) all.AddRange(s); return all.ToArray(); }
            // Indices are stored without checking them against the vertex count, whereas Unity
            // rejects triangles that reference missing vertices with an error.
            set { subs = new List<int[]> { (int[])value.Clone() }; }
        }
        public int[] GetTriangles(int submesh) => (int[])subs[submesh].Clone();

        // Each instance adds all its vertices and the triangles of its sub-mesh (offset), as one sub-mesh
        // each or merged into one; vertices and normals are moved by the instance's matrix when asked.
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true)
        {
            var v = new List<Vector3>(); var nr = new List<Vector3>(); var t = new List<Vector2>(); var t2 = new List<Vector2>(); var sm = new List<int[]>();
            foreach (var ci in combine)
            {
                var m = ci.mesh;
                // A null mesh is skipped silently here, whereas Unity logs an error for it.
                if (m == null) continue;
                int off = v.Count, n = m.vertices.Length;
                var mx = useMatrices ? ci.transform : Matrix4x4.identity;
                foreach (var p in m.vertices) v.Add(mx.MultiplyPoint3x4(p));
                for (int i = 0; i < n; i++) nr.Add(i < m.normals.Length ? mx.MultiplyVector(m.normals[i]).normalized : Vector3.zero);
                for (int i = 0; i < n; i++) t.Add(i < m.uv.Length ? m.uv[i] : Vector2.zero);
                for (int i = 0; i < n; i++) t2.Add(i < m.uv2.Length ? m.uv2[i] : Vector2.zero);
                var src = m.subs[ci.subMeshIndex];
                var dst = new int[src.Length];
                for (int i = 0; i < src.Length; i++) dst[i] = src[i] + off;
                sm.Add(dst);
            }
            vertices = v.ToArray(); normals = nr.ToArray(); uv = t.ToArray(); uv2 = t2.ToArray();
            if (mergeSubMeshes) { var all = new List<int>(); foreach (var s in sm) all.AddRange(s); subs = new List<int[]> { all.ToArray() }; }
            else subs = sm.Count > 0 ? sm : new List<int[]> { new int[0] };
        }
    }
}
