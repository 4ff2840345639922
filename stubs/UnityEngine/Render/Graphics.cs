// Stand-in for UnityEngine's Graphics and GL: work on the pixels the texture stand-ins keep in memory.
// Blit copies (scaled) pixels, SetRenderTarget makes a texture active, GL.Clear fills it, and GL quads in
// LoadOrtho space (0..1) are filled with the bound material's main texture times its colour, alpha-blended.
using System.Collections.Generic;
namespace UnityEngine
{
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest)
        {
            // A null destination does nothing here, while Unity then draws to the screen; copying
            // is nearest-neighbour and uses no material.
            if (source?.pixels == null || dest == null) return;
            var s = source.pixels; var d = dest.Pixels;
            for (int y = 0; y < dest.height; y++)
                for (int x = 0; x < dest.width; x++)
                    d[y * dest.width + x] = s[y * source.height / dest.height * source.width + x * source.width / dest.width];
        }

        public static void SetRenderTarget(RenderTexture rt) => RenderTexture.active = rt;
    }

    public static class GL
    {
        public const int QUADS = 7;
        internal static Material material;
        static readonly List<Vector3> verts = new List<Vector3>();
        static readonly List<Vector2> uvs = new List<Vector2>();
        static Vector2 uv;

        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        /// <summary>
        /// clearDepth has no effect, because no depth buffer is kept.
        /// </summary>
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
        {
            if (clearColor && RenderTexture.active != null) System.Array.Fill(RenderTexture.active.Pixels, backgroundColor);
        }
        /// <summary>
        /// The mode is ignored: every four vertices make a quad, while Unity also draws lines and
        /// triangles.
        /// </summary>
        public static void Begin(int mode) { verts.Clear(); uvs.Clear(); }
        public static void TexCoord2(float x, float y) => uv = new Vector2(x, y);
        public static void Vertex3(float x, float y, float z) { verts.Add(new Vector3(x, y, z)); uvs.Add(uv); }

        // Each quad is filled over its bounding box, with texture coordinates interpolated across it.
        public static void End()
        {
            var rt = RenderTexture.active;
            if (rt == null || material == null) return;
            var tex = material.mainTexture; var tint = material.color; var d = rt.Pixels;
            for (int q = 0; q + 3 < verts.Count; q += 4)
            {
                Vector3 lo = verts[q], hi = verts[q]; Vector2 uvLo = uvs[q], uvHi = uvs[q];
                for (int i = q + 1; i < q + 4; i++)
                {
                    lo = Vector3.Min(lo, verts[i]); hi = Vector3.Max(hi, verts[i]);
                    uvLo = Vector2.Min(uvLo, uvs[i]); uvHi = Vector2.Max(uvHi, uvs[i]);
                }
                for (int y = Mathf.Max(0, Mathf.CeilToInt(lo.y * rt.height - 0.5f)); y < rt.height && y + 0.5f <= hi.y * rt.height; y++)
                    for (int x = Mathf.Max(0, Mathf.CeilToInt(lo.x * rt.width - 0.5f)); x < rt.width && x + 0.5f <= hi.x * rt.width; x++)
                    {
                        float u = Mathf.InverseLerp(lo.x, hi.x, (x + 0.5f) / rt.width), v = Mathf.InverseLerp(lo.y, hi.y, (y + 0.5f) / rt.height);
                        var c = tint;
                        if (tex?.pixels != null)
                        {
                            int tx = Mathf.Clamp((int)(Mathf.Lerp(uvLo.x, uvHi.x, u) * tex.width), 0, tex.width - 1);
                            int ty = Mathf.Clamp((int)(Mathf.Lerp(uvLo.y, uvHi.y, v) * tex.height), 0, tex.height - 1);
                            c *= tex.pixels[ty * tex.width + tx];
                        }
                        var o = d[y * rt.width + x];
                        d[y * rt.width + x] = new Color(c.r * c.a + o.r * (1 - c.a), c.g * c.a + o.g * (1 - c.a), c.b * c.a + o.b * (1 - c.a), c.a + o.a * (1 - c.a));
                    }
            }
        }
    }
}
