/*
 * Paints brush stamps into a RenderTexture at the UV position under a screen point, through a
 * single lazily created instance. Init must run first: it sets the model name and camera, creates
 * and clears the texture, loads the stamp material and applies brush defaults. Each Painting call
 * raycasts through the base class and, on a hit, draws one textured quad at the hit UV in an
 * orthographic pass. Destroy releases the texture and material and drops the instance, so the next
 * Instance access starts fresh.
 */
using System;
using UnityEngine;

namespace UtilityTools
{
    public class PaintManager : PaintBase
    {

        private static PaintManager _instance;

        private RenderTexture _renderTexture;

        private Material _material;

        private int _renderTextureSize;

        private int _brushSize;

        public Action<Vector2> OnDrawEachCoordAction;

        public static PaintManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PaintManager();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Order matters here: the texture must exist before it is cleared, and the material must
        /// exist before SetBrushTexture writes to it. Brush scale becomes 0.1, and HSV counting at
        /// brightness 0.95 is switched on.
        /// </summary>
        public void Init(string modelName, Texture brushTexutre, Color color, int renderTextureSize = 256, Camera camera = null)
        {
            _modelName = modelName;
            _renderTextureSize = renderTextureSize;
            _camera = camera;
            if (_camera == null)
            {
                _camera = Camera.main;
            }
            _renderTexture = CreateRenderTexture(renderTextureSize);
            InitRenderTexture(color);

            _material = new Material(Resources.Load<Shader>("Shader/EasyPaint-Unlit-TransparentColorTexture"));
            SetBrushScale(0.1f);
            SetBrushTexture(brushTexutre);
            UseSHV();
        }

        public void InitRenderTexture(Color color)
        {
            // Clears both the depth and the color of the paint texture to the given color.
            Graphics.SetRenderTarget(_renderTexture);
            GL.PushMatrix();
            GL.Clear(true, true, color);
            GL.PopMatrix();
        }

        public void SetBrushTexture(Texture texture)
        {
            _material.mainTexture = texture;
            // Stamp size follows the brush texture's pixel width.
            _brushSize = texture.width;
        }

        public void SetBrushColor(Color color)
        {
            _material.color = color;
        }

        public RenderTexture GetRenderTexture()
        {
            return _renderTexture;
        }

        public override void Painting(Vector2 screenPosition)
        {
            base.Painting(screenPosition);
            if (HitUVPosition())
            {
                Graphics.SetRenderTarget(_renderTexture);
                GL.PushMatrix();
                // The orthographic projection maps 0..1 onto the render target, so UV coordinates
                // can be used directly as vertex positions.
                GL.LoadOrtho();
                _material.SetPass(0);
                GL.Begin(GL.QUADS);
                OnDrawEachCoord(_textureCoord.x, _textureCoord.y);
                GL.End();
                GL.PopMatrix();
            }
        }

        /// <summary>
        /// Emits one quad of four vertices inside the open GL.QUADS block, so overrides must emit
        /// vertices in groups of four. The half width in UV units is
        /// brushSize·brushScale·0.5/renderTextureSize: a 64-pixel brush at scale 0.1 on a 256
        /// texture gives 0.0125, so the stamp spans x±0.0125.
        /// </summary>
        protected virtual void OnDrawEachCoord(float x, float y)
        {
            OnDrawEachCoordAction?.Invoke(new Vector2(x, y));
            var left = x - _brushSize * _brushScale * 0.5f / _renderTextureSize;
            var right = x + _brushSize * _brushScale * 0.5f / _renderTextureSize;
            var top = y + _brushSize * _brushScale * 0.5f / _renderTextureSize;
            var bottom = y - _brushSize * _brushScale * 0.5f / _renderTextureSize;
            
            // Each texture coordinate pairs a quad corner with the matching corner of the brush
            // image.
            GL.TexCoord2(0, 0);
            GL.Vertex3(left, bottom, 0);
            
            GL.TexCoord2(0, 1);
            GL.Vertex3(left, top, 0);
            
            GL.TexCoord2(1, 1);
            GL.Vertex3(right, top, 0);
            
            GL.TexCoord2(1, 0);
            GL.Vertex3(right, bottom, 0);
        }

        public void Destroy()
        {
            UnityEngine.Object.Destroy(_renderTexture);
            UnityEngine.Object.Destroy(_material);
            // After this, painting needs a fresh Init on the new instance.
            _instance = null;
        }
    }
}
