/*
 * Shared state and helpers for painting onto a model's texture from screen input. A subclass
 * stores a screen point through Painting, then HitUVPosition raycasts that point from _camera. On
 * a hit whose object name contains _modelName, it fills _textureCoord with the mesh UV that the
 * subclass then draws at. Setters configure the UV channel, brush scale, progress and success
 * callbacks, and the HSV counting mode before painting. SaveTexture copies a RenderTexture into a
 * new readable Texture2D and can assign it to a material, report black and white fractions through
 * the progress callbacks, and write it as PNG.
 */
using System;
using System.IO;
using UnityEngine;

namespace UtilityTools
{
    public abstract class PaintBase
    {
        /// <summary>
        /// A value of 2 makes HitUVPosition read the hit's second UV set; any other value reads the
        /// first.
        /// </summary>
        protected int _uvIndex = 1;

        /// <summary>
        /// Fraction of the brush texture's pixel width that one stamp covers; subclasses combine it
        /// with texture sizes to get the stamp's extent.
        /// </summary>
        protected float _brushScale = 0.08f;
        
        protected Camera _camera;

        protected string _modelName;
        
        private Action<float> _whiteProgressAction, _blackProgressAction;

        private Action _paintSuccessAction;

        private bool _isShv;

        private float _brightness;

        private Shader _shader;

        public void SetUVIndex(int uvIndex)
        {
            _uvIndex = uvIndex;
        }

        public void SetBrushScale(float brushScale)
        {
            _brushScale = brushScale;
        }

        public void SetWhiteProgressAction(Action<float> action)
        {
            _whiteProgressAction = action;
        }

        public void SetBlackProgressAction(Action<float> action)
        {
            _blackProgressAction = action;
        }

        /// <summary>
        /// Switches SaveTexture's counting from the red channel to HSV value; with brightness 0.95
        /// a pixel counts as black below V 0.05 and as white above V 0.95.
        /// </summary>
        public void UseSHV(bool isShv = true,float brightness = 0.95f)
        {
            _isShv = isShv;
            _brightness = brightness;
        }

        public void SetPaintSuccessAction(Action paintSuccessAction)
        {
            _paintSuccessAction = paintSuccessAction;
        }

        /// <summary>
        /// Square texture with a 24-bit depth buffer; mips stay off so the painted level is the
        /// only one.
        /// </summary>
        public RenderTexture CreateRenderTexture(int renderTextureSize)
        {
            return new RenderTexture(renderTextureSize, renderTextureSize, 24)
            {
                autoGenerateMips = false
            };
        }
        
        /// <summary>
        /// Returns a new size×size texture filled with one color, so the default size of 2 writes 4
        /// pixels.
        /// </summary>
        public Texture2D GetMiniTexture(Color color,int size = 2)
        {
            Texture2D texture = new Texture2D(size, size);
            var count = size * size; 
            Color[] colors = new Color[count];
            for (int i = 0; i < count; i++)
            {
                colors[i] = color;
            }
            texture.SetPixels(colors);
            texture.Apply();
            return texture;
        }
        
        /// <summary>
        /// Only records the point; overrides call this first so that HitUVPosition reads the new
        /// position.
        /// </summary>
        public virtual void Painting(Vector2 screenPosition)
        {
            _screenPosition = screenPosition;
        }

        protected Vector3 _uvWorldPosition;

        protected Vector2 _screenPosition;

        protected Vector2 _textureCoord;

        private Ray _cursorRay;

        private RaycastHit[] _hits;

        private MeshCollider _meshCollider;

        /// <summary>
        /// Searches at most 1000 units along the camera ray and stops at the first hit, in array
        /// order, whose object name contains _modelName. If that hit has no MeshCollider with a
        /// mesh, it returns false without looking at later hits, because RaycastHit texture
        /// coordinates are only filled on MeshColliders. The success callback fires only on a true
        /// result.
        /// </summary>
        protected bool HitUVPosition()
        {
            _cursorRay = _camera.ScreenPointToRay(_screenPosition);

            _hits = Physics.RaycastAll(_cursorRay, 1000);

            for (int i = 0; i < _hits.Length; i++)
            {
                if (_hits[i].transform.name.Contains(_modelName))
                {
                    _meshCollider = _hits[i].collider as MeshCollider;
                    if (_meshCollider == null || _meshCollider.sharedMesh == null)
                    {
                        return false;
                    }
                    if (_uvIndex == 2)
                    {
                        _textureCoord = _hits[i].textureCoord2;
                    }
                    else
                    {
                        _textureCoord = _hits[i].textureCoord;
                    }

                    _paintSuccessAction?.Invoke();
                    return true;
                }
            }
            return false;
        }
        
        
        /// <summary>
        /// Allocates a new Texture2D on every call, which the caller then owns. ReadPixels reads
        /// from the active RenderTexture, so the texture is made active first and reset afterwards.
        /// </summary>
        public Texture2D SaveTexture(RenderTexture renderTexture,Material material = null,bool isProgress = false,bool isSave = false,string path = "")
        {
            RenderTexture.active = renderTexture;
            Texture2D readableText = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.ARGB32, false);
            readableText.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
            readableText.Apply();
            RenderTexture.active = null;
            if (material != null)
            {
                material.mainTexture = readableText;
            }

            // Counting walks every pixel, so it runs only when requested and at least one progress
            // callback is set.
            if (isProgress)
            {
                if (_blackProgressAction != null || _whiteProgressAction != null)
                {
                    _blackCount = 0;
                    _whiteCount = 0;
                    
                    _colors = readableText.GetPixels();
                    _length = _colors.Length;
                    for (int i = 0; i < _length; i++)
                    {
                        if (_isShv)
                        {
                            // The two tests are independent: with a brightness below 0.5, one
                            // pixel can count as both black and white.
                            Color.RGBToHSV(_colors[i], out _h, out _s, out _v);
                            if (_v < (1 - _brightness))
                            {
                                _blackCount++;
                            }
                            if (_v > _brightness)
                            {
                                _whiteCount++;
                            }
                        }
                        else
                        {
                            // Without HSV only the red channel is checked, within 0.001 of 0 or of
                            // 1.
                            if (Math.Abs(_colors[i].r) < 0.001f)
                            {
                                _blackCount++;
                            }
                            if (Math.Abs(_colors[i].r - 1) < 0.001f)
                            {
                                _whiteCount++;
                            }   
                        }
                    }   
                    
                    // The counts are floats, so these calls pass fractions: 16384 black pixels in
                    // a 256×256 texture report 0.25.
                    _blackProgressAction?.Invoke(_blackCount / _length);
                    _whiteProgressAction?.Invoke(_whiteCount / _length);
                }
            }

            if (isSave)
            {
                // Writes the PNG bytes to path, replacing any existing file.
                var bytes = readableText.EncodeToPNG();
                File.WriteAllBytes(path, bytes);
            }
            return readableText;
        }

        /// <summary>
        /// Scratch state reused across SaveTexture calls.
        /// </summary>
        private Color[] _colors;
        
        private float _blackCount, _whiteCount;

        private int _length;

        private float _s, _h, _v;
    }
}
