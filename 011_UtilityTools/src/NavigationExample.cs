using System;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;

namespace UtilityTools
{
    public class NavigationExample : MonoBehaviour
    {
        void Start()
        {
        }

        public Vector3 GetRandomLocation()
        {
            NavMeshTriangulation triangulation = NavMesh.CalculateTriangulation();

            // A whole triangle is picked: the index is a multiple of 3, so the three vertices below
            // belong to the same triangle.
            int randomIndex = Random.Range(0, triangulation.indices.Length / 3) * 3;

            Vector3 randomPos1 = Vector3.Lerp(triangulation.vertices[triangulation.indices[randomIndex]], triangulation.vertices[triangulation.indices[randomIndex + 1]], Random.value);
            // Blending toward the third vertex keeps the result inside the triangle spanned by
            // those three vertices.
            return Vector3.Lerp(randomPos1, triangulation.vertices[triangulation.indices[randomIndex + 2]], Random.value);
        }
    }
}
