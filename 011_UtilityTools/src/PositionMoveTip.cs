/*
 * Moves its GameObject's local position along one axis every frame and jumps it back to a start
 * value once it passes an end value, so the motion loops. Start caches the Transform. Update reads
 * localPosition, shifts the axis chosen by _direction by speed times frame time, resets that axis
 * when it passes the end bound, and writes the position back. Only the start and end fields for
 * the chosen axis are used.
 */
using UnityEngine;

namespace UtilityTools
{
    public class PositionMoveTip : MonoBehaviour
    {
        [Header("开始X")]public float _startX;   [Header("结束X")]public float _endX;
        [Header("开始Y")]public float _startY;   [Header("结束Y")]public float _endY;
        [Header("开始Z")]public float _startZ;   [Header("结束Z")]public float _endZ;
        
        [Header("移动方向")]public Direction _direction;
        [Header("移动速度")]public float _speed;
        
        
        private Vector3 _currentPosition;
        private Transform _transform;
        
        private void Start()
        {
            _transform = transform;
        }

        private void Update()
        {
            _currentPosition = _transform.localPosition;
            // The start value must lie on the far side of the motion. In the case that lowers y,
            // _startY should be above _endY; otherwise y drops below _endY again right after each
            // reset and stays pinned at _startY.
            switch (_direction)
            {
                case Direction.从上到下:
                    _currentPosition.y -= _speed * Time.deltaTime;
                    if (_currentPosition.y < _endY)
                    {
                        // Any overshoot is dropped. With _speed 2, deltaTime 0.5, y at 0.5 and
                        // _endY at 0, y becomes -0.5 and then jumps exactly to _startY.
                        _currentPosition.y = _startY;
                    }
                    break;
                case Direction.从下到上:
                    _currentPosition.y += _speed * Time.deltaTime;
                    if (_currentPosition.y > _endY)
                    {
                        _currentPosition.y = _startY;
                    }
                    break;
                case Direction.从左到右:
                    _currentPosition.x += _speed * Time.deltaTime;
                    if (_currentPosition.x > _endX)
                    {
                        _currentPosition.x = _startX;
                    }
                    break;
                case Direction.从右到左:
                    _currentPosition.x -= _speed * Time.deltaTime;
                    if (_currentPosition.x < _endX)
                    {
                        _currentPosition.x = _startX;
                    }
                    break;
                case Direction.从前到后:
                    _currentPosition.z -= _speed * Time.deltaTime;
                    if (_currentPosition.z < _endZ)
                    {
                        _currentPosition.z = _startZ;
                    }
                    break;
                case Direction.从后到前:
                    _currentPosition.z += _speed * Time.deltaTime;
                    if (_currentPosition.z > _endZ)
                    {
                        _currentPosition.z = _startZ;
                    }
                    break;
            }
            _transform.localPosition = _currentPosition;
        }
        
        public enum Direction
        {
            从下到上,从上到下,从右到左,从左到右,从前到后,从后到前
        }
    }
}
