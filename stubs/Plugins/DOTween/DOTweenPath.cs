// Stand-in for DOTween Pro's DOTweenPath: a component that, from Awake, moves its transform along its
// waypoints (straight or Catmull-Rom) at even speed, reporting each waypoint reached to OnWaypointChange.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenPath : MonoBehaviour
    {
        public float duration = 1;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType;
        public PathType pathType;
        public bool isLocal;
        public List<Vector3> wps = new List<Vector3>();
        public Tween tween;

        void Awake()
        {
            tween = DOTween.Add(new PathTween(this) { target = transform, duration = duration, ease = easeType })
                .SetLoops(loops, loopType);
        }

        sealed class PathTween : Tweener
        {
            readonly DOTweenPath path;
            readonly List<Vector3> points = new List<Vector3>();
            readonly List<float> lengths = new List<float>();
            readonly List<float> waypointAt = new List<float>();
            int lastWaypoint = -1;

            internal PathTween(DOTweenPath path) { this.path = path; }

            Transform T => path.transform;

            protected override void Startup()
            {
                var wps = new List<Vector3> { path.isLocal ? T.localPosition : T.position };
                wps.AddRange(path.wps);
                int steps = path.pathType == PathType.CatmullRom ? 10 : 1;
                float length = 0;
                for (int i = 0; i < wps.Count; i++)
                {
                    if (i > 0)
                    {
                        Vector3 p0 = wps[Math.Max(i - 2, 0)], p1 = wps[i - 1], p2 = wps[i], p3 = wps[Math.Min(i + 1, wps.Count - 1)];
                        for (int s = 1; s <= steps; s++)
                        {
                            Vector3 p = steps == 1 ? p2 : CatmullRom(p0, p1, p2, p3, s / (float)steps);
                            length += (p - points[points.Count - 1]).magnitude;
                            points.Add(p);
                            lengths.Add(length);
                        }
                    }
                    else { points.Add(wps[0]); lengths.Add(0); }
                    waypointAt.Add(length);
                }
            }

            static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t) =>
                0.5f * (2 * p1 + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (t * t) + (3 * p1 - p0 - 3 * p2 + p3) * (t * t * t));

            protected override void Apply(float eased, int loop, bool backwards)
            {
                float total = lengths[lengths.Count - 1], d = Mathf.Clamp01(eased) * total;
                int i = 1;
                while (i < points.Count - 1 && lengths[i] < d) i++;
                Vector3 pos = points[0];
                if (points.Count > 1)
                {
                    float seg = lengths[i] - lengths[i - 1];
                    pos = Vector3.Lerp(points[i - 1], points[i], seg > 0 ? (d - lengths[i - 1]) / seg : 1);
                }
                if (path.isLocal) T.localPosition = pos; else T.position = pos;
                int wp = 0;
                while (wp < waypointAt.Count - 1 && waypointAt[wp + 1] <= d) wp++;
                if (wp != lastWaypoint) { lastWaypoint = wp; onWaypointChange?.Invoke(wp); }
            }
        }
    }
}
