/*
 * Moves this transform smoothly toward a followed transform plus an offset, in Update, LateUpdate
 * or FixedUpdate as CurFollowType picks, and can turn it to look ahead of the target. UpdateTarget
 * runs on every enable. It can swap the target and, when _isUpdateOffset is set, recompute the
 * offset from the current positions; otherwise the serialized offset is kept. The two UpdateOffset
 * overloads set the offset without changing the target. _followTarget must be set before the
 * component is enabled.
 */
using UnityEngine;
using DG.Tweening;

namespace UtilityTools.Project.Base
{
    /// <summary>
    /// 摄像机进行平滑跟随镜头跟随功能拿点
    /// </summary>
    public class FollowCamera : MonoBehaviour
    {
        /// <summary>
        /// 平滑跟随的物体
        /// </summary>
        [SerializeField]
        private Transform _followTarget;

        /// <summary>
        /// 是否需要对目标物体进行镜头注视
        /// </summary>
        [SerializeField]
        private bool _isNeedLookAt;

        /// <summary>
        /// With this off, switching targets keeps the old offset, so the camera sits in the same
        /// relative place to the new target.
        /// </summary>
        [Header("是否需要更新目标物的同时,更新偏移量")]
        /// <summary>
        /// 是否需要在换挡的时候更新摄像机于目标物之间的偏移量
        /// </summary>
        [SerializeField]
        private bool _isUpdateOffset;

        /// <summary>
        /// 平滑跟随的物体的树形转换组件
        /// </summary>
        private Transform _transform;
        /// <summary>
        /// 摄像机期望将要到达的目标点
        /// </summary>
        private Vector3 _targetPosition;
        /// <summary>
        /// 摄像机的期望目标位置于跟随物体之间的偏移量
        /// </summary>
        [SerializeField]
        private Vector3 _offset;

        /// <summary>
        /// Per-second lerp factor: Smooth × deltaTime is the fraction of the remaining gap covered
        /// per step. Vector3.Lerp clamps it at 1, which snaps the camera onto the goal.
        /// </summary>
        public float Smooth = 1f;

        /// <summary>
        /// Only the matching Unity callback moves the camera; the other two callbacks return
        /// without doing anything.
        /// </summary>
        public FollowType CurFollowType = FollowType.LateUpdate;

        /// <summary>
        /// How far ahead of the target, along its forward axis, the look-at point lies.
        /// </summary>
        [SerializeField]
        private float _lookAtOffset = 10f;

        /// <summary>
        /// Together with _isUpdateOffset, the offset is computed from the camera's own x. This
        /// gives an x offset of 0, so the camera lines up with the target's x.
        /// </summary>
        [Header("是否需要居中跟随")]
        [SerializeField]
        private bool _isFollowCenter = true;

        void Awake()
        {
            _transform = transform;
        }

        void OnEnable()
        {
            UpdateTarget();
        }

        /// <summary>
        /// 主动进行物体更新，用于多跟随跳转
        /// </summary>
        public void UpdateTarget(Transform targetTransform = null)
        {
            if (targetTransform != null)
            {
                _followTarget = targetTransform;
            }
            Vector3 followPos = _followTarget.transform.position;
            if (_isFollowCenter)
            {
                // Example: with the camera at (3, 5, -10) and the target at (1, 0, 0), followPos
                // becomes (3, 0, 0) and the offset (0, 5, -10), so the camera then tracks the
                // target's x.
                followPos.x = this.transform.position.x;
            }
            if (_isUpdateOffset)
            {
                _offset = transform.position - followPos;//摄像机目标和当前对象的偏移量
            }
        }
        /// <summary>
        /// 获取当前摄像机跟随的目标物
        /// </summary>
        /// <returns></returns>
        public Transform GetTargetTrans()
        {
            return _followTarget;
        }

        /// <summary>
        /// 更新摄像机相对于追逐目标物的偏移量
        /// </summary>
        /// <param name="targetTransform"></param>
        public void UpdateOffset(Transform targetTransform)
        {
            // No centring here: the full difference, x included, becomes the offset.
            _offset = transform.position - targetTransform.transform.position;//摄像机目标和当前对象的偏移量
        }
        /// <summary>
        /// 更新摄像机相对于追踪目标物的偏移量
        /// </summary>
        /// <param name="offset"></param>
        public void UpdateOffset(Vector3 offset)
        {
            _offset = offset;
        }

        public enum FollowType
        {
            Update,
            LateUpdate,
            FixedUpdate
        }

        void FixedUpdate()
        {
            if (CurFollowType == FollowType.FixedUpdate)
            {
                UpdatePos(Time.fixedDeltaTime);
            }
        }

        void Update()
        {
            if (CurFollowType == FollowType.Update)
            {
                UpdatePos(Time.deltaTime);
            }
        }

        void LateUpdate()
        {
            if (CurFollowType == FollowType.LateUpdate)
            {
                UpdatePos(Time.deltaTime);
            }
        }

        /// <summary>
        /// 根据时间更新摄像机的位置
        /// </summary>
        /// <param name="deltaTime"> 时间值</param>
        void UpdatePos(float deltaTime)
        {
            // Example: with the target at the origin, offset (0, 5, -10), Smooth 1 and deltaTime
            // 0.02, each step covers 2% of the remaining gap to (0, 5, -10).
            _targetPosition = _followTarget.position + _offset;
            //摄像机平滑差值去计算下一个应该在的位置
            _transform.position = Vector3.Lerp(_transform.position, _targetPosition, Smooth * deltaTime);
            //如果需要看向目标物，则进行观察措施
            if (_isNeedLookAt)
            {
                _transform.LookAt(_followTarget.position + _followTarget.forward * _lookAtOffset);
            }
        }
    }
}
