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

            int indexMax = triangulation.indices.Length - 3;
            // Integer Random.Range excludes the maximum, so randomIndex + 2 stays inside the index
            // array.
            int randomIndex = Random.Range(0, indexMax);

            Vector3 randomPos1 = Vector3.Lerp(triangulation.vertices[triangulation.indices[randomIndex]], triangulation.vertices[triangulation.indices[randomIndex + 1]], Random.value);
            // Blending toward the third vertex keeps the result inside the triangle spanned by
            // those three vertices.
            Vector3 randomPos2 = Vector3.Lerp(randomPos1, triangulation.vertices[triangulation.indices[randomIndex + 2]], Random.value);
            return randomPos2;
        }
    }
}
