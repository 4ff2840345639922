/*
 * Each LateUpdate, sets this object's x to the camera's x and puts its z on the straight line
 * between the two targetTrans waypoints whose x values bracket it, so it slides along a piecewise
 * path. Start and LateUpdate find that segment by scanning consecutive pairs with strict x
 * comparisons, then cache the segment index and its x and z spans. With fewer than two waypoints,
 * or no bracketing pair, only x is updated.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace UtilityTools.Project.Base
{
    public class BeDragedTarget : MonoBehaviour
    {
        
        /// <summary>
        /// 各个区间间隔点，长度至通道数量范围
        /// </summary>
        public List<Transform> targetTrans;

        private Transform _transform;
        /// <summary>
        /// Must be assigned in the Inspector, because LateUpdate reads it every frame.
        /// </summary>
        [SerializeField]
        private Transform _cameraTrans;
        /// <summary>
        /// The x and z spans of the current segment; the x span divides and the z span scales
        /// during interpolation.
        /// </summary>
        private float distanceX;
        private float distanceZ;
        /// <summary>
        /// Index i of the segment from targetTrans[i] to targetTrans[i+1], or -1 when none contains
        /// the object.
        /// </summary>
        private int _curIndex;

        private void Awake()
        {
            _transform = transform;
        }

        private void Start()
        {
            if (targetTrans == null)
            {
                targetTrans = new List<Transform>();
            }
            _curIndex = -1;
            // The scan expects waypoints ordered by rising x; an x exactly equal to a waypoint's x
            // matches no segment.
            for (int i = 0; i < targetTrans.Count - 1; i++)
            {
                if (_transform.position.x > targetTrans[i].position.x && _transform.position.x < targetTrans[i + 1].position.x)
                {
                    _curIndex = i;
                    distanceX = targetTrans[_curIndex + 1].position.x - targetTrans[_curIndex].position.x;
                    distanceZ = targetTrans[_curIndex + 1].position.z - targetTrans[_curIndex].position.z;
                    break;
                }
            }
        }

        /// <summary>
        /// 只根据定点，计算目标物的大概位置
        /// </summary>
        public void LateUpdate()
        {
            Vector3 targetPosition = _transform.position;
            targetPosition.x = _cameraTrans.position.x;
            // Rescans only when the cached segment no longer contains the object's x. The check
            // uses the position from before this frame's camera x is applied.
            if(_curIndex < 0 || _transform.position.x < targetTrans[_curIndex].position.x || _transform.position.x > targetTrans[_curIndex + 1].position.x)
            {
                for (int i = 0; i < targetTrans.Count - 1; i++)
                {
                    if (_transform.position.x > targetTrans[i].position.x && _transform.position.x < targetTrans[i + 1].position.x)
                    {
                        _curIndex = i;
                        distanceX = targetTrans[_curIndex + 1].position.x - targetTrans[_curIndex].position.x;
                        distanceZ = targetTrans[_curIndex + 1].position.z - targetTrans[_curIndex].position.z;
                        break;
                    }
                }
            }
            if (_curIndex < 0) { _transform.position = targetPosition; return; }
            //按照比值计算目标物Z轴的位置
            float zProportion = (targetPosition.x - targetTrans[_curIndex].position.x) / distanceX;
            // Example: waypoints at (x 0, z 0) and (x 10, z 5) with the camera at x 4 give a
            // proportion of 0.4, so z = 0 + 0.4 × 5 = 2.
            targetPosition.z = targetTrans[_curIndex].position.z + zProportion * distanceZ;
            _transform.position = targetPosition;
        }
    }
}
