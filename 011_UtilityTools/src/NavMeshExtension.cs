/*
 * Computes NavMesh path corners between two points and resamples them into evenly spaced points.
 * Both GetCorners overloads fill one static NavMeshPath that every call reuses. GetAveragePath
 * takes such a corner array and a spacing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;

namespace UtilityTools
{
    public static class NavMeshExtension
    {
        private static NavMeshPath _navMeshPath;

        public static Vector3[] GetCorners(this Transform transform, Vector3 targetPosition, int layer = -1)
        {
            // Fills the shared path, and the corners are then read from it.
            GetCorners(transform.position, targetPosition, layer);
            return _navMeshPath.corners;
        }

        public static Vector3[] GetCorners(this Vector3 currentPostion, Vector3 targetPosition, int layer = -1)
        {
            if (_navMeshPath == null)
            {
                _navMeshPath = new NavMeshPath();
            }

            // An areaMask of -1 allows every area. The bool result of CalculatePath is not
            // checked.
            NavMesh.CalculatePath(currentPostion, targetPosition, layer, _navMeshPath);
            return _navMeshPath.corners;
        }

        /// <summary>
        /// Points are placed every tileSpacing from each segment's start, and the last corner (the
        /// destination) ends the list. A 5-unit segment with spacing 1.5 gives points at 1.5, 3.0
        /// and 4.5, then the end corner. A segment shorter than the spacing adds none.
        /// </summary>
        public static Vector3[] GetAveragePath(this Vector3[] corners, float tileSpacing)
        {
            List<Vector3> tilesCorners = new List<Vector3>();

            // An empty array gives an empty result, and a single corner gives just that corner.
            // The first corner itself is never added.
            for (int i = 0; i < corners.Length; i++)
            {
                Vector3 direction = Vector3.zero;
                if (corners.Length - 1 > i)
                {
                    direction = corners[i + 1] - corners[i];
                    float distanceAB = Vector3.Distance(corners[i + 1], corners[i]);
                    if (!(distanceAB < tileSpacing))
                    {
                        float distanceTemp = 0;
                        float countTemp = distanceAB / tileSpacing;
                        // Stops one short of the end. A 4.5-unit segment with spacing 1.5 adds
                        // points at 1.5 and 3.0 only, and a segment equal to the spacing adds
                        // none.
                        for (int tilesCount = 0; tilesCount < countTemp - 1; tilesCount++)
                        {
                            distanceTemp += tileSpacing;
                            tilesCorners.Add(corners[i] + distanceTemp * direction.normalized);
                        }
                    }
                }
                else
                {
                    tilesCorners.Add(corners[i]);
                }
            }

            return tilesCorners.ToArray();
        }
    }
}
