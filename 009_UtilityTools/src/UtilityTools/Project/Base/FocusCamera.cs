/*
 * Moves a camera, through its CameraInfo component, into a named preset while keeping a fixed
 * world offset to a target transform. UpdateFocusDesc loads the preset for a description string.
 * SetFocusTarget with isInit records the offset between the preset position and the target, and
 * FocusTarget tweens the camera to the target's position plus that offset. FocusTarget needs
 * SetFocusTarget to have run first, and the camera needs a parent, since positions are converted
 * through transform.parent.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace UtilityTools.Project.Base
{
    /// <summary>
    /// Unity adds a CameraInfo if one is missing, so the GetComponent call in Awake finds one.
    /// </summary>
    [RequireComponent(typeof(CameraInfo))]
    /// <summary>
    /// 镜头特写使用的摄像机，默认摄像机配置到指定的特写状态
    /// </summary>
    public class FocusCamera : MonoBehaviour
    {
        /// <summary>
        /// 特写星象描述
        /// </summary>
        [SerializeField]
        private string _forcusDesc = "特写";

        /// <summary>
        /// 记录开始的时候是否需要将摄像机设否到特写星想
        /// </summary>
        [SerializeField]
        private bool _isFocusOnEnable;

        /// <summary>
        /// 记录特写配置的数据信息
        /// </summary>
        private CameraInfo.Information _focusInfo;
        /// <summary>
        /// 对焦目标的相对偏移位置
        /// </summary>
        private Vector3 _focusInfoOffset;
        /// <summary>
        /// 对焦目标
        /// </summary>
        private Transform _focusTarget;
        /// <summary>
        /// 获取摄像机配置数据脚本
        /// </summary>
        private CameraInfo _cameraInfo;

        void Awake()
        {
            _cameraInfo = GetComponent<CameraInfo>();
        }

        void OnEnable()
        {
            // The preset is reloaded on every enable, so a description set earlier through
            // UpdateFocusDesc carries over across disable and enable.
            UpdateFocusDesc();
            if (_isFocusOnEnable)
            {
                FocusTarget();
            }
        }

        /// <summary>
        /// 设置镜头特写的目标（物）
        /// </summary>
        /// <param name="focusTarget">目标（物）</param>
        /// <param name="isInit">是否是第一次对焦，第一次对焦会记录摄像机与物体的位置信息</param>
        internal void SetFocusTarget(Transform focusTarget, bool isInit)
        {
            if (isInit)
            {
                // SetFocusTarget may run before the preset is loaded, so it is loaded here if
                // needed.
                if (_focusInfo == null)
                {
                    UpdateFocusDesc();
                }
                // Example: a preset localPosition of (0, 2, -5) under a parent at the origin with
                // no rotation or scale is world (0, 2, -5). A target at (1, 0, 0) then gives an
                // offset of (-1, 2, -5).
                _focusInfoOffset = transform.parent.TransformPoint(_focusInfo.localPosition) - focusTarget.position;
            }
            _focusTarget = focusTarget;
        }

        /// <summary>
        /// 更新特写观察数据，默认是特写观测数据，通过传入新的数据来改变
        /// </summary>
        /// <param name="desc"></param>
        public void UpdateFocusDesc(string desc = null)
        {
            if (desc != null)
            {
                _forcusDesc = desc;
            }
            _focusInfo = _cameraInfo.GetCameraInformation(_forcusDesc);
        }

        /// <summary>
        /// 平滑过渡到，已经确定的特写状态
        /// </summary>
        /// <param name="fieldOfView">特写的视角大小</param>
        /// <param name="time">特写的过渡时间</param>
        /// <param name="completeAction">过渡完成时候的功能</param>
        public void FocusTarget(float fieldOfView = -1f,float time = 0.75f, Action completeAction = null)
        {
            // Stops tweens already running on the camera transform and on the camera, without
            // completing them, so a new focus does not compete with an old one.
            DOTween.Kill(_cameraInfo.transform, false);
            DOTween.Kill(_cameraInfo.GetCamera(), false);

            // Continuing the example, a target now at (3, 0, 0) gives world (2, 2, -5), which is
            // converted back into parent-local space.
            Vector3 localPosition = transform.parent.InverseTransformPoint(_focusTarget.position + _focusInfoOffset);
            // A new Information object receives the overrides, so the assignments below leave
            // _focusInfo's own fields untouched.
            CameraInfo.Information information = new CameraInfo.Information();
            information.SetInformation(_focusInfo);
            information.localPosition = localPosition;
            // -1 is the "no override" value, matched within 0.01: passing 40 replaces the preset's
            // field of view, while -1.005 keeps it.
            if (Math.Abs(fieldOfView - (-1f)) > 0.01f)
            {
                information.fieldOfView = fieldOfView;
            }
            _cameraInfo.TweenTargetInformation(information,time,completeAction);
        }
    }
}
