using System;
using UnityEngine;

namespace UtilityTools
{
    /// <summary>
    /// Keeps the view width of a camera laid out for DesignWidth x DesignHeight on screens that are
    /// narrower than that: orthographic size and field of view grow with designAspect / screenAspect.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class CameraScreenAdapter : MonoBehaviour
    {
        public float DesignWidth = 1920;
        public float DesignHeight = 1080;

        private Camera _camera;
        private float _baseSize, _fitSize = float.NaN, _baseFieldOfView, _fitFieldOfView = float.NaN;

        private void Awake()
        {
            ReInit();
        }

        /// <summary>
        /// Fits the camera's current size and field of view again (values this adapter set itself
        /// are taken back to the values they were fitted from).
        /// </summary>
        public void ReInit()
        {
            var c = GetCamera();
            Fit(c.orthographicSize == _fitSize ? _baseSize : c.orthographicSize,
                c.fieldOfView == _fitFieldOfView ? _baseFieldOfView : c.fieldOfView);
        }

        public void ReInit(CameraInfo.Information information)
        {
            Fit(information.orthographicSize, information.fieldOfView);
        }

        private void Fit(float size, float fieldOfView)
        {
            var c = GetCamera();
            float scale = Math.Max(1f, DesignWidth / DesignHeight / ((float) Screen.width / Screen.height));
            _baseSize = size;
            _baseFieldOfView = fieldOfView;
            c.orthographicSize = _fitSize = size * scale;
            c.fieldOfView = _fitFieldOfView = (float) (Math.Atan(Math.Tan(fieldOfView * Math.PI / 360) * scale) * 360 / Math.PI);
        }

        private Camera GetCamera()
        {
            if (_camera == null) _camera = GetComponent<Camera>();
            return _camera;
        }
    }
}
