/*
 * Samples a piecewise Bézier path through a serialized list of nodes, with each pair of
 * neighbouring nodes forming one segment of degree 1 to 3 depending on which nodes contribute
 * handles. Segment lengths are approximated by summing chords and cached, with their total in a
 * final slot. The property setters and node add/remove raise a dirty flag, and any read of
 * CurveLength rebuilds the cache first. GetVector turns a 0–1 parameter into a distance along that
 * total, picks the segment, evaluates it in Bernstein form and maps the local point through the
 * transform matrix. GetVectorLinearMode adds a bucket table so that equal parameter steps give
 * nearly equal arc steps; once that table exists, it is rebuilt together with the length cache.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SnakeUnity
{
    /// <summary>
    /// Unity calls Awake and the gizmo callbacks in the editor as well, so the cache is also built
    /// outside play mode.
    /// </summary>
    [ExecuteInEditMode]
    public class BezierCurve : MonoBehaviour
    {
        /// <summary>
        /// Node coordinates are local to the curve; each handle is stored relative to its own
        /// node's origin.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        private List<BezierCurveNode> nodes = new List<BezierCurveNode>();
        public Color debugColor = Color.white;

        [HideInInspector]
        [SerializeField]
        private ResFactor resolutionFactor = ResFactor.Normal;

        [HideInInspector]
        [SerializeField]
        private bool isClosedLoop = false;

        [HideInInspector]
        [SerializeField]
        private bool applyRootTransform = true;

        [HideInInspector]
        [SerializeField]
        private int customLinearModeRes = 0;


        public bool alwaysDrawCurve = true;

        /// <summary>
        /// Reusable scratch buffer for GetVector; GetVectorsBetweenNodes needs at least four slots.
        /// </summary>
        private Vector3[] cacheVectors = new Vector3[4];

        /// <summary>
        /// One entry per segment plus a final slot holding their sum, e.g. three open nodes give
        /// [len01, len12, total].
        /// </summary>
        private float[] cachedLengths;
        /// <summary>
        /// Buckets of equal arc length, each recording the GetVector parameter at which the curve
        /// first reaches it.
        /// </summary>
        private LinearModeData[] linearMappedPoints;
        /// <summary>
        /// Changing a node's fields through the indexer does not set this flag; only the setters
        /// and node add/remove do.
        /// </summary>
        private bool dirty;

        #region Properties
        public ResFactor ResolutionFactor
        {
            get => resolutionFactor;
            set
            {
                resolutionFactor = value;
                dirty = true;
            }
        }

        public bool IsClosedLoop
        {
            get => isClosedLoop;
            set
            {
                isClosedLoop = value;
                dirty = true;
            }
        }

        public bool ApplyRootTransform
        {
            get => applyRootTransform;
            set => applyRootTransform = value;
        }

        /// <summary>
        /// 0 or less: use the auto calc resolution technique <br/>
        /// [others number greater than 0] : use the custom amount.
        /// </summary>
        public int CustomLinearModeRes
        {
            get => customLinearModeRes;
            set
            {
                customLinearModeRes=value;
                dirty = true;
            }
        }
        #endregion


        /// <summary>
        /// Any read rebuilds stale lengths first, so callers never need to call UpdateCurveData
        /// themselves.
        /// </summary>
        public float CurveLength
        {
            get
            {
                UpdateCurveDataIfNecessary();
                return cachedLengths[cachedLengths.Length - 1];
            }
        }

        public int NodeCount => nodes.Count;
        public BezierCurveNode this[int n] => nodes[n];
        public int IndexOf(BezierCurveNode n) => nodes.IndexOf(n);

        #region Calculate Functions
        /// <summary>
        /// Each segment runs from node i to node i+1; in a closed loop the extra segment wraps from
        /// the last node back to node 0.
        /// </summary>
        public void UpdateCurveData()
        {
            // With fewer than two nodes there is no segment: the total stays 0 and dirty is not
            // cleared.
            if (nodes.Count < 2)
            {
                cachedLengths = new float[1];
                return;
            }
            int curveCount = GetCachedLength();
            cachedLengths = new float[curveCount];

            for (int i = 0; i < curveCount - 1; i++)
            {
                float len = 0;
                if (i == nodes.Count - 1)
                {
                    len = GetLengthBetweenNodes(nodes[i], nodes[0], resolutionFactor);
                }
                else
                {
                    len = GetLengthBetweenNodes(nodes[i], nodes[i + 1], resolutionFactor);
                }

                cachedLengths[i] = len;
                cachedLengths[cachedLengths.Length - 1] += len;
            }

            // Cleared before UpdateLinearData, because that method reads CurveLength; with the
            // flag still set, it would call back into this method without end.
            dirty = false;

            // The linear table is rebuilt only after it has been requested once, keeping it in
            // step with the new lengths.
            if (linearMappedPoints != null)
            {
                UpdateLinearData();
            }
        }
        public void UpdateLinearData()
        {
            // With CustomLinearModeRes at 0, a 5-unit curve at Normal (10) gets 50 buckets, each
            // 0.1 units long.
            int linearModeRes = customLinearModeRes <= 0 ? ((int)(CurveLength * (int)resolutionFactor))  : customLinearModeRes;
            linearMappedPoints = new LinearModeData[linearModeRes];
            /*
             *   ｜   50%  |    34%    | 16% | 
             *   0|.........................|1
             *   
             *   the distance/length between two points in linear space.
             *   地面的长度除以格子数就得到每个格子的长度
             */
            float preformedLinearModeBlockLen = CurveLength / linearModeRes;
            Vector3 lastVec = GetVector(0);
            // Four samples per bucket, so a bucket is normally hit at least once; 50 buckets give
            // 200 samples at t = 1/200 … 199/200.
            int percentCount = linearMappedPoints.Length * 4;
            float distanceRuned = 0;
            for (int i = 1; i < percentCount; i++)
            {
                float percentage = (float)i / percentCount;
                var vec = GetVector(percentage);
                float distance = Vector3.Distance(vec, lastVec);
                distanceRuned += distance;
                // The chord distance walked so far picks the bucket: 0.37 units with 0.1-unit
                // buckets lands in bucket 3.
                int b_index = Mathf.FloorToInt(distanceRuned / preformedLinearModeBlockLen);
                // Only the first sample entering a bucket is kept; overshoot past the last bucket
                // is ignored.
                if (b_index < linearModeRes && linearMappedPoints[b_index] == null)
                {
                    linearMappedPoints[b_index] = new LinearModeData()
                    {
                        time = distanceRuned / CurveLength,
                        mappedTime = percentage
                    };
                }
                lastVec = vec;
            }
            // A bucket that no sample hit takes the entry before it (the first one: the start).
            for (int i = 0; i < linearMappedPoints.Length; i++)
                linearMappedPoints[i] ??= i == 0 ? new LinearModeData() : linearMappedPoints[i - 1];
        }
        public void UpdateCurveDataIfNecessary()
        {
            if (cachedLengths == null || dirty)
            {
                UpdateCurveData();
            }
        }
        /// <summary>
        /// Computes the total afresh at the given resolution without touching the cache, mirroring
        /// the segment order of UpdateCurveData.
        /// </summary>
        public float CalculateCurveLength(ResFactor res)
        {
            float totalLength = 0;
            if (nodes != null && nodes.Count > 1)
            {
                BezierCurveNode start = nodes[0];
                for (int i = 1; i < nodes.Count; i++)
                {
                    BezierCurveNode end = nodes[i];
                    totalLength += GetLengthBetweenNodes(start, end, res);
                    start = end;
                }

                if (isClosedLoop)
                {
                    start = nodes[nodes.Count - 1];
                    BezierCurveNode end = nodes[0];
                    totalLength += GetLengthBetweenNodes(start, end, res);
                }
            }
            return totalLength;
        }
        /// <summary>
        /// For segments cached as [2, 3] (total 5), t = 0.6 targets 3 units, skips segment 0 and
        /// evaluates segment 1 at local t = (3 − 2) / 3 ≈ 0.33.
        /// </summary>
        public Vector3 GetVector(float t)
        {
            if (nodes.Count < 2 || CurveLength == 0)
                return transform.position;

            // Wrapping keeps a closed loop continuous, so t = 1.25 maps to 0.25; exactly 1 stays
            // 1.
            if (isClosedLoop)
            {
                while (t < 0 || t > 1)
                {
                    if (t < 0)
                    {
                        t += 1;
                    }
                    else if (t > 1)
                    {
                        t -= 1;
                    }
                }
            }
            else
            {
                t = Mathf.Clamp01(t);
            }



            Matrix4x4 matrix = GetCurveMatrix();

            float targetRunnedDistance = t * CurveLength;
            float len = 0;

            for (int i = 0; i <= cachedLengths.Length - 2; i++)
            {
                float curLen = cachedLengths[i];
                // The 0.005 tolerance lets a target at the very end, blurred by float rounding,
                // still match the last segment; any local t overshoot past 1 is clamped by
                // GetCurvedVector.
                if (len + curLen + 0.005f >= targetRunnedDistance)
                {
                    // A zero-length segment would divide by zero, so its start is used.
                    t = curLen > 0 ? (targetRunnedDistance - len) / curLen : 0;
                    BezierCurveNode n0 = nodes[i];
                    BezierCurveNode n1 = i == nodes.Count - 1 ? nodes[0] : nodes[i + 1];
                    int validLen = GetVectorsBetweenNodes(cacheVectors, n0, n1);
                    Vector4 v = GetCurvedVector(cacheVectors, validLen, t);
                    // A w of 1 makes the matrix apply its translation as well as rotation and
                    // scale.
                    v.w = 1;
                    return matrix * v;
                }
                len += curLen;
            }
            return transform.position;
        }

        /// <summary>
        /// Since GetVector spreads t over segments by length but not evenly within a segment, this
        /// looks up the parameter that reaches the same arc fraction.
        /// </summary>
        public Vector3 GetVectorLinearMode(float t)
        {
            // Built lazily before the node check; later rebuilds come from UpdateCurveData through
            // the CurveLength read.
            if (linearMappedPoints == null)
            {
                UpdateLinearData();
            }

            if (nodes.Count < 2 || CurveLength == 0)
                return transform.position;

            if (isClosedLoop)
            {
                while (t < 0 || t > 1)
                {
                    if (t < 0)
                    {
                        t += 1;
                    }
                    else if (t > 1)
                    {
                        t -= 1;
                    }
                }
            }
            else
            {
                t = Mathf.Clamp01(t);
            }

            if(t == 0)
            {
                return GetVector(0);
            }else if(t == 1)
            {
                return GetVector(1);
            }

            // Results step per bucket rather than interpolating; buckets copied from a neighbour
            // share a time and so never match.
            for (int i = 0; i < linearMappedPoints.Length - 1; i++)
            {
                var p0 = linearMappedPoints[i];
                var p1 = linearMappedPoints[i + 1];
                if (t >= p0.time && t < p1.time)
                {
                    return GetVector(p0.mappedTime);
                }
            }
            // Reached when t lies past the last bucket's time; the raw parameter is used
            // unchanged.
            return GetVector(t); 
        }
        #endregion

        #region Node Manipulation
        /// <summary>
        /// A default node has type None and its origin at zero, so it contributes no handles.
        /// </summary>
        public BezierCurveNode AddNode(BezierCurveNode node = null)
        {
            if (node == null)
            {
                node = new BezierCurveNode();
            }
            nodes.Add(node);
            dirty = true;
            return node;
        }

        public void RemoveNode(int index)
        {
            nodes.RemoveAt(index);
            dirty = true;
        }

        /// <summary>
        /// If the node is absent, IndexOf gives −1 and List.RemoveAt throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void RemoveNode(BezierCurveNode node)
        {
            int index = nodes.IndexOf(node);
            RemoveNode(index);
        }
        #endregion

        /// <summary>
        /// Without the root transform, only the position is applied: rotation and scale are
        /// ignored.
        /// </summary>
        public Matrix4x4 GetCurveMatrix()
        {
            if (ApplyRootTransform)
            {
                return Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
            }
            else
            {
                return Matrix4x4.TRS(transform.position, Quaternion.identity, Vector3.one);
            }
        }

        /// <summary>
        /// Maps one node-space point to world space with the same matrix that GetVector uses.
        /// </summary>
        public Vector3 ActualPositionByNodeOrigin(Vector3 origin)
        {
            Vector4 v = origin;
            v.w = 1;
            return GetCurveMatrix() * v;
        }

        /// <summary>
        /// Draws for every object when alwaysDrawCurve is set; otherwise OnDrawGizmosSelected draws
        /// it only while the object is selected.
        /// </summary>
        private void OnDrawGizmos()
        {
            if (!alwaysDrawCurve)
                return;
            DrawCurveLine();
        }
        
        private void OnDrawGizmosSelected()
        {
            if (alwaysDrawCurve)
                return;
            DrawCurveLine();
        }

        private void DrawCurveLine()
        {
            UpdateCurveDataIfNecessary();
            Gizmos.color = debugColor;
            Vector3 start = GetVector(0);
            // Uses the same per-unit sampling rate as the linear table; a curve shorter than one
            // step draws nothing.
            int resolution = (int)(CurveLength * (int)resolutionFactor);
            for (int i = 1; i <= resolution; i++)
            {
                Vector3 end = GetVector((float)i / resolution);
                Gizmos.DrawLine(start, end);
                start = end;
            }
        }

        /// <summary>
        /// Open: N nodes give N − 1 segments plus the total slot; closed: N segments plus the
        /// total.
        /// </summary>
        private int GetCachedLength()
        {
            int length = nodes.Count;
            if (isClosedLoop)
            {
                length += 1;
            }
            return length;
        }

        private void Awake()
        {
            UpdateCurveDataIfNecessary();
        }

        /// <summary>
        /// One Bernstein term: coordinate f weighted by C(n, i)·(1 − t)^(n − i)·t^i.
        /// </summary>
        public static float CalcBezier(float f, int n, int i, float t)
        {
            return Binominal(n, i) * f * Mathf.Pow(1 - t, n - i) * Mathf.Pow(t, i);
        }

        /// <summary>
        /// Approximates arc length with equal parameter steps; a control polygon 2.5 units long at
        /// Normal gives 25 chords.
        /// </summary>
        public static float GetLengthBetweenNodes(BezierCurveNode n0, BezierCurveNode n1, ResFactor resFactor)
        {
            float length = 0;
            Vector3[] vecs = new Vector3[4];
            int len = GetVectorsBetweenNodes(vecs, n0, n1);

            // A control polygon shorter than 1 / resFactor yields 0 steps, and the segment
            // measures 0.
            int res = GetResolution(vecs, len, (int)resFactor);

            Vector3 v0 = GetCurvedVector(vecs, len, 0f);
            for (int i = 1; i <= res; i++)
            {
                Vector3 v = GetCurvedVector(vecs, len, (float)i / res);
                length += (v - v0).magnitude;
                v0 = v;
            }

            return length;
        }

        private static int GetResolution(Vector3[] vecs, int len, int resFactor)
        {
            float totalLength = 0;
            for (int i = 0; i < len - 1; i++)
            {
                totalLength += (vecs[i + 1] - vecs[i]).magnitude;
            }
            return (int)(totalLength * resFactor);
        }

        /// <summary>
        /// Two to four points: start, the outgoing handle of n0, the incoming handle of n1 and the
        /// end; the count minus one is the Bézier degree.
        /// </summary>
        private static int GetVectorsBetweenNodes(Vector3[] vecs, BezierCurveNode n0, BezierCurveNode n1)
        {
            // Four slots are the most this method writes; longer arrays are accepted.
            if (vecs.Length < 4)
            {
                throw new System.ArgumentException("the vecs's length must exactly equals 4");
            }

            int i = 0;
            vecs[i++] = n0.origin;
            // Only None is treated specially here; Linked and UnLinked both contribute the handle.
            if (n0.type != ConnectionType.None)
            {
                vecs[i++] = n0.handle1 + n0.origin;
            }

            if (n1.type != ConnectionType.None)
            {
                vecs[i++] = n1.handle0 + n1.origin;
            }

            vecs[i++] = n1.origin;
            return i;
        }

        /// <summary>
        /// Clamps time into 0–1 and sums every Bernstein term, so two points interpolate linearly
        /// and four give a cubic.
        /// </summary>
        private static Vector3 GetCurvedVector(Vector3[] vecs, int len, float time)
        {
            if (time < 0)
            {
                time = 0;
            }
            else if (time > 1)
            {
                time = 1f;
            }

            float x = 0;
            float y = 0;
            float z = 0;
            for (int i = len - 1, j = 0; j <= i; j++)
            {
                var v = vecs[j];
                x += CalcBezier(v.x, i, j, time);
                y += CalcBezier(v.y, i, j, time);
                z += CalcBezier(v.z, i, j, time);
            }
            return new Vector3(x, y, z);
        }

        /// <summary>
        /// C(n, k) = n!/(larger! · smaller!), computed as the product n … larger+1 divided by
        /// smaller!; C(3, 1) = 3 / 1 = 3.
        /// </summary>
        private static int Binominal(int n, int k)
        {
            if (n < 0)
                throw new ArgumentException("n");
            if (n < k)
                throw new ArgumentException("k");

            var i = n - k;
            var larger = Math.Max(k, i);
            var smaller = Math.Min(k, i);
            return Factorial(n, larger) / Factorial(smaller, 1);
        }

        /// <summary>
        /// Returns n·(n − 1)·…·(cut + 1), with cut raised to at least 1, so Factorial(4) = 24 and
        /// Factorial(3, 2) = 3.
        /// </summary>
        private static int Factorial(int n, int cut = 1)
        {
            if (n == 0) return 1;
            if (cut < 1)
                cut = 1;
            if (cut > n)
                throw new ArgumentException("cut");
            if (n == cut) return 1;
            return n * Factorial(n - 1, cut);
        }

        public enum ConnectionType
        {
            None,
            Linked,
            UnLinked
        }

        /// <summary>
        /// Values act as samples per unit of length for length estimation, drawing and the linear
        /// table.
        /// </summary>
        public enum ResFactor
        {
            VeryPoor = 3,
            Poor = 5,
            Normal = 10,
            High = 20,
            VeryHigh = 30
        }

        [System.Serializable]
        public class BezierCurveNode
        {
            public ConnectionType type;
            public Vector3 origin;
            public Vector3 handle0;
            public Vector3 handle1;
        }

        public class LinearModeData
        {
            //time from [0 - 1]
            public float time;
            /// <summary>
            /// The GetVector parameter at which the curve's chord distance first reached this
            /// bucket.
            /// </summary>
            public float mappedTime;

        }

    }


}
