/*
 * Clamps this camera's local x between the x values of two CameraInfo presets, one for the left
 * limit and one for the right. OnEnable loads both presets from the serialized descriptions.
 * UpdateLimitCameraInfo can swap them later, falling back to those descriptions for null or empty
 * arguments. LateUpdate applies the clamp every frame, after all Update calls, and leaves y and z
 * as they are.
 */
using UnityEngine;

namespace UtilityTools.Project.Base
{
    /// <summary>
    /// Unity adds a CameraInfo if one is missing, so Awake's GetComponent finds one.
    /// </summary>
    [RequireComponent(typeof(CameraInfo))]
    /// <summary>
    /// 摄像机限位移动类
    /// </summary>
    public class LimitCamera : MonoBehaviour
    {
        /// <summary>
        /// 记录摄像机位置的跳转信息
        /// </summary>
        CameraInfo.Information _leftInformation;
        /// <summary>
        /// 记录摄像机右视口位置的跳转信息
        /// </summary>
        CameraInfo.Information _rightInformation;
        /// <summary>
        /// 记录摄像机视口跳转信息
        /// </summary>
        CameraInfo _cameraInfo;
        /// <summary>
        /// 摄像机脚本的目标组件
        /// </summary>
        Transform _transform;

        /// <summary>
        /// Descriptions used on enable, and as fallbacks whenever UpdateLimitCameraInfo receives
        /// null or empty text.
        /// </summary>
        [SerializeField]
        private string _initLeftLimitDesc;

        [SerializeField]
        private string _initRightLimitDesc;

        void Awake()
        {
            _transform = transform;
            _cameraInfo = GetComponent<CameraInfo>();
        }

        void OnEnable()
        {
            UpdateLimitCameraInfo(_initLeftLimitDesc, _initRightLimitDesc);
        }

        /// <summary>
        /// 更新摄像机输入状态的配置观察信息
        /// </summary>
        /// <param name="leftDesc">左视窗观察描述</param>
        /// <param name="rightDesc">右视窗观察描述</param>
        public void UpdateLimitCameraInfo(string leftDesc = null, string rightDesc = null)
        {
            if (string.IsNullOrEmpty(leftDesc))
            {
                leftDesc = _initLeftLimitDesc;
            }
            if (string.IsNullOrEmpty(rightDesc))
            {
                rightDesc = _initRightLimitDesc;
            }
            _leftInformation = _cameraInfo.GetCameraInformation(leftDesc);
            _rightInformation = _cameraInfo.GetCameraInformation(rightDesc);
        }

        /// <summary>
        /// 获取左边限制的位置信息
        /// </summary>
        /// <returns></returns>
        public Vector3 GetLeftLimitPos()
        {
            return _leftInformation.localPosition;
        }

        /// <summary>
        /// 获取右边限制的位置信息
        /// </summary>
        /// <returns></returns>
        public Vector3 GetRightLimitPos()
        {
            return _rightInformation.localPosition;
        }

        /// <summary>
        /// Scratch vector reused by LateUpdate to build the clamped position.
        /// </summary>
        Vector3 _tempPos = Vector3.zero;
        void LateUpdate()
        {
            _tempPos = _transform.localPosition;
            // Example: with limits at x -5 and 5 and the camera at local x 7, the second check
            // sets x to 5. If left is greater than right, the second check reads the x that was
            // just clamped, so the right limit wins.
            if (_transform.localPosition.x < _leftInformation.localPosition.x)
            {
                _tempPos.x = _leftInformation.localPosition.x;
                _transform.localPosition = _tempPos;
            }
            if (_transform.localPosition.x > _rightInformation.localPosition.x)
            {
                _tempPos.x = _rightInformation.localPosition.x;
                _transform.localPosition = _tempPos;
            }
        }
    }
}
