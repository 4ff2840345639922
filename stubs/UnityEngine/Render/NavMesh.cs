// Stand-in for UnityEngine.AI's NavMeshAgent, NavMeshPath, NavMesh and NavMeshTriangulation:
// the whole world is walkable, a path is the straight line, and an agent walks it on game time at its speed.
// The triangulation is the triangles of the active mesh colliders.
using System.Collections.Generic;
namespace UnityEngine.AI
{
    public sealed class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];
    }

    public struct NavMeshTriangulation
    {
        public Vector3[] vertices;
        public int[] indices;
    }

    public static class NavMesh
    {
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new[] { sourcePosition, targetPosition };
            return true;
        }

        public static NavMeshTriangulation CalculateTriangulation()
        {
            var v = new List<Vector3>(); var ix = new List<int>();
            foreach (var c in Collider.all)
                if (c is MeshCollider mc && mc != null && mc.enabled && mc.InScene() && mc.sharedMesh != null)
                {
                    int off = v.Count;
                    foreach (var p in mc.sharedMesh.vertices) v.Add(mc.transform.TransformPoint(p));
                    foreach (var i in mc.sharedMesh.triangles) ix.Add(i + off);
                }
            return new NavMeshTriangulation { vertices = v.ToArray(), indices = ix.ToArray() };
        }
    }

    public class NavMeshAgent : Behaviour
    {
        internal static readonly List<NavMeshAgent> all = new List<NavMeshAgent>();
        public NavMeshAgent() { all.Add(this); }

        public float speed = 3.5f, angularSpeed = 120f;
        [System.NonSerialized] bool hasPath;
        [System.NonSerialized] Vector3 dest;

        public Vector3 destination { get => hasPath ? dest : transform.position; set { dest = value; hasPath = true; } }
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, dest) : 0f;
        public bool pathPending => false;   // a path is made at once

        // Straight on at its speed, turning towards the way it goes at its angular speed.
        internal void Step(float dt)
        {
            var to = dest - transform.position;
            if (!hasPath || to.sqrMagnitude < 1e-8f) return;
            transform.position = Vector3.MoveTowards(transform.position, dest, speed * dt);
            var flat = new Vector3(to.x, 0, to.z);
            if (flat.sqrMagnitude > 1e-8f)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * dt);
        }

        internal static void StepAll(float dt)
        {
            all.RemoveAll(a => a == null);
            foreach (var a in all.ToArray())
                if (a.enabled && a.InScene()) a.Step(dt);
        }
    }
}
