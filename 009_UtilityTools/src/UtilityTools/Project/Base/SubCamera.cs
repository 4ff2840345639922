/*
 * Keeps this camera's projection mode, orthographic size and field of view equal to _mainCamera
 * every frame, in edit mode too. Unless _isSubTransform is set, it also copies the main camera's
 * world position and rotation. When it is set, Start calls Reset on this camera's transform once
 * and then leaves it alone.
 */
using UnityEngine;

namespace UtilityTools.Project.Base
{
    [RequireComponent(typeof(Camera)), ExecuteInEditMode]
    public class SubCamera : MonoBehaviour
    {
        [SerializeField]
        private Camera _mainCamera;

        private Transform _mainCameraTransform;
        
        [SerializeField]
        private bool _isSubTransform;

        private Camera _camera;

        void Awake()
        {
            _camera = GetComponent<Camera>();
        }

        void Start()
        {
            _mainCameraTransform = _mainCamera.GetComponent<Transform>();
            if (_isSubTransform)
            {
                transform.Reset();
            }
        }

        /// <summary>
        /// LateUpdate runs after all Update calls, so the main camera's movement from Update is
        /// already applied.
        /// </summary>
        void LateUpdate()
        {
            if (!_isSubTransform)
            {
                transform.position = _mainCameraTransform.position;
                transform.eulerAngles = _mainCameraTransform.eulerAngles;
            }

            _camera.orthographic = _mainCamera.orthographic;
            _camera.orthographicSize = _mainCamera.orthographicSize;
            _camera.fieldOfView = _mainCamera.fieldOfView;
        }
    }
}
