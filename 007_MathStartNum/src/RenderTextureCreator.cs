/*
 * Renders a camera into a new RenderTexture and shows it on a renderer through a material built
 * from the given shader. Init must run before Create, because Create writes to the material that
 * Init makes. InitRenderTexture can override the inspector width, height and depth.
 */
using UnityEngine;

namespace MathStartNum
{
    public class RenderTextureCreator : MonoBehaviour
    {
        [SerializeField] private Camera curCamera;
        [SerializeField] private Renderer curRenderer;
        [SerializeField] private Shader shader;
        [SerializeField] private int height;
        [SerializeField] private int width;
        [SerializeField] private int depth;
        [SerializeField] private int antiAliasing;
        private Material _material;
        private RenderTexture _renderTexture;

        public void Init(Camera camera = null, Renderer renderer = null)
        {
            if (camera != null)
            {
                curCamera = camera;
            }

            if (renderer != null)
            {
                curRenderer = renderer;
            }
            _material = new Material(shader);
            curRenderer.material = _material;
        }

        public void InitRenderTexture(int targetWidth, int targetHeight, int targetDepth)
        {
            width = targetWidth;
            height = targetHeight;
            depth = targetDepth;
        }

        public void Create()
        {
            // Each call makes a new texture from the current size and depth and points both the
            // material and the camera at it. The camera is enabled only after its target is set.
            _renderTexture = new RenderTexture(width, height, depth);
            _renderTexture.antiAliasing = antiAliasing;
            _material.mainTexture = _renderTexture;
            curCamera.targetTexture = _renderTexture;
            curCamera.enabled = true;
        }
    }
}
