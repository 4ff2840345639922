using System;
using UnityEngine;

namespace Puzzle
{
    /// <summary>
    /// Moves this object along x while the pointer is dragged across the screen; a drag to the left
    /// moves it right, pulling the scene along. DragingAction gets true when a drag starts and false
    /// when it ends.
    /// </summary>
    public class DragCamera : MonoBehaviour
    {
        [Header("每像素移动距离")]
        [SerializeField]
        private float _speed = 0.01f;

        [Header("开始拖拽的像素距离")]
        [SerializeField]
        private float _threshold = 10f;

        public Action<bool> DragingAction;

        private bool _canDrag = true;
        private bool _isDown;
        private bool _isDraging;
        private Vector3 _downPosition;
        private Vector3 _lastPosition;

        public void SetCanDrag(bool canDrag)
        {
            _canDrag = canDrag;
            if (!canDrag) EndDrag();
        }

        public bool IsDraging()
        {
            return _isDraging;
        }

        void Update()
        {
            if (!_canDrag) return;
            if (Input.GetMouseButtonDown(0))
            {
                _isDown = true;
                _downPosition = _lastPosition = Input.mousePosition;
            }
            if (!_isDown) return;
            if (!Input.GetMouseButton(0))
            {
                EndDrag();
                return;
            }

            var mouse = Input.mousePosition;
            if (!_isDraging && (mouse - _downPosition).magnitude >= _threshold)
            {
                _isDraging = true;
                DragingAction?.Invoke(true);
            }
            if (_isDraging)
            {
                transform.position -= new Vector3((mouse.x - _lastPosition.x) * _speed, 0, 0);
            }
            _lastPosition = mouse;
        }

        void OnDisable()
        {
            EndDrag();
        }

        private void EndDrag()
        {
            _isDown = false;
            if (!_isDraging) return;
            _isDraging = false;
            DragingAction?.Invoke(false);
        }
    }
}
