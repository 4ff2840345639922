// Stand-in for UnityEngine's Camera and CameraClearFlags: nothing is drawn; the projections between world,
// viewport and screen (perspective and orthographic, on Screen.width/height or the target texture) are real.
using System.Collections.Generic;
namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3 }

    public class Camera : Behaviour
    {
        public delegate void CameraCallback(Camera cam);
        public static CameraCallback onPostRender;
        static readonly List<Camera> all = new List<Camera>();

        public Camera() { all.Add(this); }

        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c == null);
                return all.Find(c => c.enabled && c.InScene() && c.gameObject.tag == "MainCamera");
            }
        }

        // Inside the view of an enabled camera.
        internal static bool Sees(Vector3 p)
        {
            all.RemoveAll(c => c == null);
            return all.Exists(c =>
            {
                if (!c.enabled || !c.InScene()) return false;
                var v = c.WorldToViewportPoint(p);
                return v.z >= nearClipPlane && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
            });
        }

        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture;
        const float nearClipPlane = 0.3f;

        // The pixel size of the target: its texture, or the screen.
        float W => targetTexture != null ? targetTexture.width : Screen.width;
        float H => targetTexture != null ? targetTexture.height : Screen.height;
        float aspect => H > 0 ? W / H : 1f;

        // Half the visible height at distance z along the view axis.
        float HalfHeight(float z) => orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;

        Vector3 WorldToViewportPoint(Vector3 p)
        {
            var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float hh = HalfHeight(l.z);
            if (!orthographic && Mathf.Abs(hh) < 1e-7f) hh = 1e-7f;
            return new Vector3(0.5f + l.x / (2f * hh * aspect), 0.5f + l.y / (2f * hh), l.z);
        }

        Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float hh = HalfHeight(v.z);
            var l = new Vector3((v.x - 0.5f) * 2f * hh * aspect, (v.y - 0.5f) * 2f * hh, v.z);
            return transform.position + transform.rotation * l;
        }

        public Vector3 WorldToScreenPoint(Vector3 p) { var v = WorldToViewportPoint(p); return new Vector3(v.x * W, v.y * H, v.z); }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / W, s.y / H, s.z));

        // From the near plane through the screen point (along the view axis when orthographic).
        public Ray ScreenPointToRay(Vector3 s)
        {
            var near = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane));
            return new Ray(near, orthographic ? transform.rotation * Vector3.forward : near - transform.position);
        }

        // Nothing is drawn: a solid-colour clear fills the target texture with the background colour.
        public void Render()
        {
            if (clearFlags == CameraClearFlags.SolidColor && targetTexture != null) System.Array.Fill(targetTexture.Pixels, backgroundColor);
            onPostRender?.Invoke(this);
        }
    }
}
