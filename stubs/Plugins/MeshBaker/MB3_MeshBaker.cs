// Stand-in for Mesh Baker's MB3_MeshBaker and its single-mesh combiner: the renderers of the given objects
// are baked into one mesh (one sub-mesh per material) on a result object at the origin.
using System.Collections.Generic;
using UnityEngine;

namespace DigitalOpus.MB.Core
{
    public class MB3_MeshBaker : MonoBehaviour
    {
        public delegate void GenerateUV2Delegate(Mesh m, float hardAngle, float packMargin);

        public MB3_MeshCombinerSingle meshCombiner = new MB3_MeshCombinerSingle();

        public bool AddDeleteGameObjects(GameObject[] gos, GameObject[] deleteGOs, bool disableRendererInSource = true)
        {
            meshCombiner.name = name;
            return meshCombiner.AddDeleteGameObjects(gos, deleteGOs, disableRendererInSource);
        }

        /// <summary>
        /// The UV2 delegate is ignored here; Mesh Baker calls it on the combined mesh to make
        /// lightmap UVs when its lightmap option asks for them.
        /// </summary>
        public void Apply(GenerateUV2Delegate uv2GenerationMethod = null) => meshCombiner.Apply();
    }

    public class MB3_MeshCombinerSingle
    {
        internal string name;
        readonly List<GameObject> objs = new List<GameObject>();
        public GameObject resultSceneObject;

        public bool AddDeleteGameObjects(GameObject[] gos, GameObject[] deleteGOs, bool disableRendererInSource)
        {
            if (deleteGOs != null) foreach (var go in deleteGOs) objs.Remove(go);
            if (gos != null)
                foreach (var go in gos)
                {
                    if (go == null || objs.Contains(go)) continue;
                    objs.Add(go);
                    var r = go.GetComponent<Renderer>();
                    if (disableRendererInSource && r != null) r.enabled = false;
                }
            // This stub gives true whatever the input, where Mesh Baker gives false when it
            // rejects an object.
            return true;
        }

        public void Apply()
        {
            if (resultSceneObject == null)
            {
                resultSceneObject = new GameObject(name + "-mesh");
                resultSceneObject.AddComponent<MeshFilter>();
                resultSceneObject.AddComponent<MeshRenderer>();
            }
            var mats = new List<Material>();
            var parts = new List<List<CombineInstance>>();
            foreach (var go in objs)
            {
                if (go == null) continue;
                var mf = go.GetComponent<MeshFilter>();
                var r = go.GetComponent<Renderer>();
                if (mf == null || mf.sharedMesh == null || r == null) continue;
                var shared = r.sharedMaterials;
                for (int i = 0; i < mf.sharedMesh.subMeshCount; i++)
                {
                    var mat = shared.Length > 0 ? shared[System.Math.Min(i, shared.Length - 1)] : null;
                    int k = mats.IndexOf(mat);
                    if (k < 0) { k = mats.Count; mats.Add(mat); parts.Add(new List<CombineInstance>()); }
                    parts[k].Add(new CombineInstance { mesh = mf.sharedMesh, subMeshIndex = i, transform = go.transform.localToWorldMatrix });
                }
            }
            var perMaterial = new CombineInstance[parts.Count];
            for (int k = 0; k < parts.Count; k++)
            {
                var m = new Mesh();
                m.CombineMeshes(parts[k].ToArray(), true, true);
                perMaterial[k] = new CombineInstance { mesh = m };
            }
            var mesh = new Mesh { name = name + "-mesh" };
            mesh.CombineMeshes(perMaterial, false, false);
            resultSceneObject.GetComponent<MeshFilter>().sharedMesh = mesh;
            resultSceneObject.GetComponent<MeshRenderer>().sharedMaterials = mats.ToArray();
        }
    }
}
