/*
 * Casts physics rays from the main camera through the mouse position and reports whether a given
 * object or collider was hit. Each overload routes to one of two helpers: CastFirst returns only
 * the nearest hit, and CastAll returns every hit along the ray. The overloads without an out
 * parameter call the ones with it and discard the hits. With no camera tagged main, CastFirst
 * gives false and CastAll an empty array.
 */
using System.Linq;
using UnityEngine;

namespace Talmenix.Uno
{
    /// <summary>
    /// Physics rays from the main camera through the mouse. CastFromMouse is true when the target
    /// is the first thing hit, CastFromMouseAll when it is hit at all. No main camera: no hit.
    /// </summary>
    public static class RayUtil
    {
        public static bool CastFromMouse(GameObject target, out RaycastHit hit, float maxDistance, int layerMask)
        {
            // This compares hit.collider.gameObject, so a hit on any collider on target's own
            // object counts, but a hit on a child object's collider does not.
            return CastFirst(out hit, maxDistance, layerMask) && hit.collider.gameObject == target;
        }

        public static bool CastFromMouse(GameObject target, float maxDistance, int layerMask)
        {
            return CastFromMouse(target, out _, maxDistance, layerMask);
        }

        public static bool CastFromMouse(Collider target, out RaycastHit hit, float maxDistance, int layerMask)
        {
            return CastFirst(out hit, maxDistance, layerMask) && hit.collider == target;
        }

        public static bool CastFromMouse(Collider target, float maxDistance, int layerMask)
        {
            return CastFromMouse(target, out _, maxDistance, layerMask);
        }

        public static bool CastFromMouseAll(GameObject target, out RaycastHit[] hits, float maxDistance, int layerMask)
        {
            hits = CastAll(maxDistance, layerMask);
            // Any over an empty array is false, so having no camera or no hits both give false;
            // hits is still set for the caller in either case.
            return hits.Any(h => h.collider.gameObject == target);
        }

        public static bool CastFromMouseAll(GameObject target, float maxDistance, int layerMask)
        {
            return CastFromMouseAll(target, out _, maxDistance, layerMask);
        }

        public static bool CastFromMouseAll(Collider target, out RaycastHit[] hits, float maxDistance, int layerMask)
        {
            hits = CastAll(maxDistance, layerMask);
            return hits.Any(h => h.collider == target);
        }

        public static bool CastFromMouseAll(Collider target, float maxDistance, int layerMask)
        {
            return CastFromMouseAll(target, out _, maxDistance, layerMask);
        }

        private static bool CastFirst(out RaycastHit hit, float maxDistance, int layerMask)
        {
            // hit is assigned here because when cam is null Physics.Raycast never runs, and the
            // out parameter must still be set before returning.
            hit = default(RaycastHit);
            var cam = Camera.main;
            return cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, maxDistance, layerMask);
        }

        private static RaycastHit[] CastAll(float maxDistance, int layerMask)
        {
            var cam = Camera.main;
            return cam == null ? new RaycastHit[0] : Physics.RaycastAll(cam.ScreenPointToRay(Input.mousePosition), maxDistance, layerMask);
        }
    }
}
